namespace brilaLio
{
	/// <summary>
	/// The state of one row of the file grid. The grid's status column shows the member name.
	/// </summary>
	public enum ItemStatus
	{
		Idle,
		Done,
		Error
	}
}
