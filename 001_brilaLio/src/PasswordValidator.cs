namespace brilaLio
{
	/// <summary>
	/// A password is only required to be present: any non-empty text passes, since the service
	/// itself decides at sign-in whether it is right.
	/// </summary>
	public class PasswordValidator : IValidator
	{
		public bool IsValid(string text)
		{
			return !string.IsNullOrEmpty(text);
		}
	}
}
