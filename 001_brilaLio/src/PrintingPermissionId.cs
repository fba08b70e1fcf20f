namespace brilaLio
{
	/// <summary>
	/// Printing permission of an encrypted PDF. The order is the order in which EncryptPage
	/// creates its PrintingPermission entries, which take their ids from a counter.
	/// </summary>
	public enum PrintingPermissionId
	{
		None,
		LowResolution,
		HighResolution
	}
}
