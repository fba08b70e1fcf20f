namespace brilaLio
{
	/// <summary>
	/// Which shell icon ShellUtilities.GetFileIcon returns: 16x16 or 32x32.
	/// </summary>
	public enum IconSize
	{
		Small,
		Large
	}
}
