namespace brilaLio
{
	/// <summary>
	/// Counts of a finished run: items done, items that failed, and items never processed
	/// (for example after a cancel).
	/// </summary>
	public class ActionReport
	{
		public int DoneItemsCount;
		public int ErrorItemsCount;
		public int UndoneItemsCount;
	}
}
