namespace NorroRel.Windows.Forms
{
	/// <summary>
	/// A control that can show a balloon tip with a message, an optional title and an icon.
	/// </summary>
	public interface IShowBalloon
	{
		void ShowBalloon(string message);
		void ShowBalloon(string message, string title);
		void ShowBalloon(string message, string title, BalloonIcon balloonIcon);
	}
}
