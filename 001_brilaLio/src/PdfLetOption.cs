/*
 * Holds three on/off flags. The parameterless constructor and the shared NoPdfLets instance have
 * all three off.
 */
namespace brilaLio
{
	public class PdfLetOption
	{
		public bool Bookmark;
		public bool Hyperlink;
		public bool Navigator;

		public PdfLetOption()
		{
			Bookmark = Hyperlink = Navigator = false;
		}

		public PdfLetOption(bool bookmark, bool hyperlink, bool navigator)
		{
			Bookmark = bookmark;
			Hyperlink = hyperlink;
			Navigator = navigator;
		}

		public static readonly PdfLetOption NoPdfLets = new PdfLetOption();
	}
}
