namespace brilaLio
{
	/// <summary>
	/// Whether the main window is running an action. The field starts at 0, which is Idle.
	/// </summary>
	public enum WorkStatus
	{
		Idle = 0,
		Busy
	}

	/// <summary>
	/// What the Act button does when clicked: start a run, or stop the one in progress.
	/// </summary>
	public enum ActionType
	{
		Start,
		Stop
	}
}
