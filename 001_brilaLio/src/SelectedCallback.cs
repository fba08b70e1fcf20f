namespace brilaLio
{
	/// <summary>
	/// Receives the paths chosen in a files or folder selector, like ItemRetrievor.FindingComplete.
	/// </summary>
	public delegate void SelectedCallback(string[] items);
}
