namespace brilaLio
{
	/// <summary>
	/// The button last pressed on a choice bar; None until the user picks one.
	/// </summary>
	public enum UserChoice
	{
		None,
		Select,
		Cancel
	}
}
