namespace Jalletra.UI
{
	/// <summary>
	/// Whether an ExtendedPanel shows its content or only its caption bar.
	/// </summary>
	public enum ExtendedPanelState
	{
		Expanded,
		Collapsed
	}

	/// <summary>
	/// The side of an ExtendedPanel that holds the caption bar. Collapsing keeps that side in
	/// place and shrinks the panel toward it, down to the caption bar.
	/// </summary>
	public enum DirectionStyle
	{
		Up,
		Down,
		Left,
		Right
	}

	/// <summary>
	/// How an ExtendedPanel changes size: No = at once.
	/// </summary>
	public enum Animation
	{
		No
	}

	/// <summary>
	/// Corners of an ExtendedPanel's border: Normal = square.
	/// </summary>
	public enum CornerStyle
	{
		Normal
	}
}
