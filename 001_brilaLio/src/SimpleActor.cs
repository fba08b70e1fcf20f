using iTextSharp.text.pdf;

namespace brilaLio
{
    /// <summary>
    /// a simple actor with pdf reader
    /// </summary>
    /// <typeparam name="ItemType">the work item type</typeparam>
    /// <typeparam name="OptionType">the page option type</typeparam>
    class SimpleActor<ItemType, OptionType> : Actor<ItemType, OptionType>
        where ItemType : ActionItem
    {
        /// <summary>
        /// the pdf reader of the source file
        /// </summary>
        protected PdfReader reader;

        /// <summary>
        /// nullfy all objects
        /// </summary>
        protected virtual void NullfyObjects()
        {
            reader = null;
        }

        /// <summary>
        /// create the pdf reader
        /// </summary>
        /// <param name="fileName">the pdf file name</param>
        protected virtual void ReadPdf(string fileName)
        {
            reader = new PdfReader(fileName);
        }

        /// <summary>
        /// create the pdf reader
        /// </summary>
        protected void ReadPdf()
        {
            // Derived actors change how the file is opened by overriding ReadPdf(string), not this
            // overload.
            ReadPdf(workItem.Source);
        }

        /// <summary>
        /// do the actions before manipulating the pdf
        /// </summary>
        protected virtual void PreProcess()
        {
        }

        /// <summary>
        /// the action of pdf manipulation
        /// </summary>
        protected virtual void Manipulate()
        {
        }

        /// <summary>
        /// do the actions after manipulating the pdf
        /// </summary>
        protected virtual void PostProcess()
        {
        }

        /// <summary>
        /// close all objects
        /// </summary>
        protected virtual void ClosePdf()
        {
            SharpHelper.ClosePdf(reader, null);
        }

        /// <summary>
        /// Fixed order: read, prepare, manipulate, then close and clear before PostProcess, so
        /// PostProcess sees finished output and no open reader.
        /// </summary>
        protected override void Work()
        {
            Helper.VerifyFile(workItem.Source);

            // Clears objects left from the previous item, so the finally below never closes
            // another item's reader.
            NullfyObjects();
            
            try
            {
                ReadPdf();

                PreProcess();

                Manipulate();

                ClosePdf();

                NullfyObjects();
                
                PostProcess();
            }
            finally
            {
                // Runs after every step; on success the fields are already cleared, on failure it
                // closes whatever was opened.
                ClosePdf();
            }
        }
    }
}
