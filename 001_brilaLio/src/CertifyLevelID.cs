namespace brilaLio
{
	/// <summary>
	/// Certification level of a signature. The values are iText's certification levels
	/// (PdfSignatureAppearance.NOT_CERTIFIED ... CERTIFIED_FORM_FILLING_AND_ANNOTATIONS), because
	/// PdfSigner casts the id to int for CertificationLevel.
	/// </summary>
	public enum CertifyLevelID
	{
		None = 0,
		NoChangesAllowed = 1,
		FormFilling = 2,
		FormFillingAndAnnotations = 3
	}
}
