namespace brilaLio
{
	/// <summary>
	/// A rule a text box's text must pass, e.g. a cloud service's user name or password.
	/// </summary>
	public interface IValidator
	{
		bool IsValid(string text);
	}
}
