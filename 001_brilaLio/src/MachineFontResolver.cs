using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using PdfSharp.Fonts;

namespace brilaLio
{
	/// <summary>
	/// Resolves PDFsharp typefaces to the TrueType/OpenType files installed on this machine, so a
	/// family the machine has shows in the PDF. Families it lacks fall back to a sans-serif face.
	/// MigraDocCore renders through PdfSharpCore, whose own resolver reads only .ttf files and falls
	/// back to whichever face it found first, so it is served by this resolver too.
	/// </summary>
	internal class MachineFontResolver : IFontResolver, PdfSharpCore.Fonts.IFontResolver
	{
		private static readonly string[] FallbackFamilies = { "Arial", "Liberation Sans", "DejaVu Sans" };

		// family name (lower case) -> style (0 regular, 1 bold, 2 italic, 3 both) -> font file;
		// the machine's fonts are read when the first typeface is asked for, not at start.
		private readonly Lazy<Dictionary<string, string[]>> families = new Lazy<Dictionary<string, string[]>>(FindFonts);

		/// <summary>
		/// Installs the resolver once for the whole process.
		/// </summary>
		public static void Install()
		{
			if(GlobalFontSettings.FontResolver == null)
				PdfSharpCore.Fonts.GlobalFontSettings.FontResolver = (MachineFontResolver)(GlobalFontSettings.FontResolver = new MachineFontResolver());
		}

		private static Dictionary<string, string[]> FindFonts()
		{
			var families = new Dictionary<string, string[]>();
			string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
			string[] folders = { Environment.GetFolderPath(Environment.SpecialFolder.Fonts), "/usr/share/fonts", "/usr/local/share/fonts",
				Path.Combine(home, ".fonts"), Path.Combine(home, ".local/share/fonts") };

			foreach(string folder in folders)
			{
				if(string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
					continue;
				foreach(string file in Directory.GetFiles(folder, "*.*", SearchOption.AllDirectories))
				{
					string ext = Path.GetExtension(file).ToLowerInvariant();
					if(ext == ".ttf" || ext == ".otf")
						AddFontFile(file, families);
				}
			}
			return families;
		}

		public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
		{
			string[] faces;
			if(!families.Value.TryGetValue(familyName.ToLowerInvariant(), out faces))
			{
				foreach(string fallback in FallbackFamilies)
					if(families.Value.TryGetValue(fallback.ToLowerInvariant(), out faces))
						break;
			}
			if(faces == null)
				return null;

			int style = (isBold ? 1 : 0) + (isItalic ? 2 : 0);
			if(faces[style] != null)
				return new FontResolverInfo(faces[style]);
			// Take the regular face and let PDFsharp simulate what the family lacks.
			string face = faces[0] ?? faces[1] ?? faces[2] ?? faces[3];
			return new FontResolverInfo(face, isBold, isItalic);
		}

		public byte[] GetFont(string faceName)
		{
			return File.ReadAllBytes(faceName);
		}

		string PdfSharpCore.Fonts.IFontResolver.DefaultFontName
		{
			get { return FallbackFamilies[0]; }
		}

		PdfSharpCore.Fonts.FontResolverInfo PdfSharpCore.Fonts.IFontResolver.ResolveTypeface(string familyName, bool isBold, bool isItalic)
		{
			FontResolverInfo info = ResolveTypeface(familyName, isBold, isItalic);
			return info == null ? null : new PdfSharpCore.Fonts.FontResolverInfo(info.FaceName, info.MustSimulateBold, info.MustSimulateItalic);
		}

		/// <summary>
		/// Reads the family name ('name' table) and the bold/italic bits ('head' macStyle) of one
		/// font file; files that can't be read are skipped.
		/// </summary>
		private static void AddFontFile(string file, Dictionary<string, string[]> families)
		{
			try
			{
				byte[] data = File.ReadAllBytes(file);
				int tables = ReadUInt16(data, 4);
				int nameOffset = -1, headOffset = -1;
				for(int i = 0; i < tables; i++)
				{
					int record = 12 + 16 * i;
					string tag = Encoding.ASCII.GetString(data, record, 4);
					if(tag == "name")
						nameOffset = (int)ReadUInt32(data, record + 8);
					else if(tag == "head")
						headOffset = (int)ReadUInt32(data, record + 8);
				}
				if(nameOffset < 0 || headOffset < 0)
					return;

				string family = ReadFamilyName(data, nameOffset);
				if(string.IsNullOrEmpty(family))
					return;

				int style = ReadUInt16(data, headOffset + 44) & 3;
				string[] faces;
				if(!families.TryGetValue(family.ToLowerInvariant(), out faces))
					families[family.ToLowerInvariant()] = faces = new string[4];
				if(faces[style] == null)
					faces[style] = file;
			}
			catch
			{
			}
		}

		private static string ReadFamilyName(byte[] data, int nameOffset)
		{
			int count = ReadUInt16(data, nameOffset + 2);
			int strings = nameOffset + ReadUInt16(data, nameOffset + 4);
			string family = null;
			for(int i = 0; i < count; i++)
			{
				int record = nameOffset + 6 + 12 * i;
				int platform = ReadUInt16(data, record);
				int nameId = ReadUInt16(data, record + 6);
				if(nameId != 1)
					continue;
				int length = ReadUInt16(data, record + 8);
				int offset = strings + ReadUInt16(data, record + 10);
				// Windows names are UTF-16 big endian; Macintosh names are single-byte Roman.
				if(platform == 3 || platform == 0)
					return Encoding.BigEndianUnicode.GetString(data, offset, length);
				if(platform == 1 && family == null)
					family = Encoding.ASCII.GetString(data, offset, length);
			}
			return family;
		}

		private static int ReadUInt16(byte[] data, int offset)
		{
			return (data[offset] << 8) | data[offset + 1];
		}

		private static uint ReadUInt32(byte[] data, int offset)
		{
			return (uint)((data[offset] << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3]);
		}
	}
}
