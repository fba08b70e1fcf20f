namespace brilaLio
{
	/// <summary>
	/// Editing permission of an encrypted PDF. The order is the order in which EncryptPage
	/// creates its EditingPermission entries, which take their ids from a counter.
	/// </summary>
	public enum EditingPermissionId
	{
		None,
		ManipulatePages,
		FillingInFormFieldsAndSigning,
		FillingInFormFieldsAndSigningAndCommenting,
		AllExceptPageExtraction
	}
}
