namespace Jalletra.UI
{
	/// <summary>
	/// Raised by AutoHideControlHandler when the pointer has stayed outside its control for the
	/// delay; sender is the handler.
	/// </summary>
	public delegate void AutoHideHandler(object sender);
}
