/*
 * Reports whether a string contains a URL-like part: a scheme from a fixed list, then slashes or
 * backslashes.
 */
using System.Text.RegularExpressions; //Regex

namespace brilaLio
{
	public class GeneralValidation
	{
		public static bool IsUrl(string Url)
		{
			string pattern = "((https?|ftp|gopher|telnet|file|notes|ms-help):((//)|(\\\\\\\\))+[\\w\\d:#@%/;$()~_?\\+-=\\\\\\.&]*)";
			Regex regex = new Regex(pattern);
      
			if (regex.IsMatch(Url))
				return true;
			else
				return false;
		}
	}
}
