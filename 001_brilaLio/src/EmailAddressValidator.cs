using System.Text.RegularExpressions; //Regex

namespace brilaLio
{
	/// <summary>
	/// Accepts one e-mail address such as "name.surname@mail.example.com": a local part of the
	/// usual address characters (dots only between them), "@", then dot-separated domain labels
	/// ending with a top-level label of two or more letters. Surrounding spaces are not allowed.
	/// </summary>
	public class EmailAddressValidator : IValidator
	{
		static readonly Regex Pattern = new Regex(
			@"^[A-Za-z0-9!#$%&'*+/=?^_`{|}~-]+(\.[A-Za-z0-9!#$%&'*+/=?^_`{|}~-]+)*" +
			@"@([A-Za-z0-9]([A-Za-z0-9-]*[A-Za-z0-9])?\.)+[A-Za-z]{2,}$");

		public bool IsValid(string text)
		{
			return text != null && Pattern.IsMatch(text);
		}
	}
}
