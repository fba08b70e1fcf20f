namespace NorroRel.Windows.Forms
{
	/// <summary>
	/// Icon of an edit-control balloon tip. The values are the native TTI_ values, because
	/// TextBox passes the value as EDITBALLOONTIP.Icon.
	/// </summary>
	public enum BalloonIcon
	{
		None = 0,		// TTI_NONE
		Exclamation = 2	// TTI_WARNING
	}
}
