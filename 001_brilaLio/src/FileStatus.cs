namespace brilaLio
{
	/// <summary>
	/// What Helper.CheckFileStatus finds for a path: missing, opened by another process, or usable.
	/// </summary>
	public enum FileStatus
	{
		NotExist,
		InUse,
		Normal
	}
}
