namespace brilaLio
{
	/// <summary>
	/// Upload PDF files to cloud services
	/// </summary>
	class Uploader : Actor<ActionItem, UploaderOption>
	{
        protected override void Prepare()
        {
            // The credential is copied once before the work items are processed, and every upload
            // then logs in with it.
            pageOption.Service.Credential = pageOption.Crendential;
        }
        protected override void Work()
		{
			Helper.VerifyFile(workItem.Source);

			pageOption.Service.Upload(workItem.Source);
		}
	}
}
