using System.Text.RegularExpressions; //Regex

namespace brilaLio
{
	public class GeneralValidation
	{
		public static bool IsUrl(string Url)
		{
			// Only the listed schemes count, followed by "//" or two backslashes.
			string Pattern = "((https?|ftp|gopher|telnet|file|notes|ms-help):((//)|(\\\\\\\\))+[\\w\\d:#@%/;$()~_?\\+-=\\\\\\.&]*)";
			Regex Ree = new Regex(Pattern);
      
			// The pattern is not anchored, so this is true if a matching address appears anywhere
			// in the string.
			if (Ree.IsMatch(Url))
				return true;
			else
				return false;
		}
	}
}
