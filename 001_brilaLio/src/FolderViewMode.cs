namespace brilaLio
{
	/// <summary>
	/// Where a folder browser is shown: as the main view of a folder selector, or as the side
	/// pane of the file explorer.
	/// </summary>
	public enum FolderViewMode
	{
		MainView,
		SideView
	}
}
