namespace brilaLio
{
	/// <summary>
	/// Direction of a navigator's jump-over link. The name is printed on the link, e.g. "Next 10 Page".
	/// </summary>
	public enum JumpDirection
	{
		Previous,
		Next
	}
}
