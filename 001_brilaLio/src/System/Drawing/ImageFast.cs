using System;
using System.IO;

namespace System.Drawing
{
	/// <summary>
	/// Loads images without keeping their files locked: Image.FromFile holds the file open until
	/// the image is disposed, so gallery and conversion images would block moving or deleting
	/// their sources.
	/// </summary>
	public static class ImageFast
	{
		public static Image FromFile(string filename)
		{
			// The whole file is read at once and the file closed. GDI+ needs the stream for the
			// image's lifetime, so the memory stream is left open and goes with the image. The
			// image keeps its own format (RawFormat) and frames, so Save(path) writes the same
			// kind of file.
			MemoryStream stream = new MemoryStream(File.ReadAllBytes(filename));
			return Image.FromStream(stream);
		}
	}
}
