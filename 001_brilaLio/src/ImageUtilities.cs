using System; //Math
using System.Drawing; //Image, Bitmap, Graphics
using System.Drawing.Drawing2D; //InterpolationMode
using System.Drawing.Imaging; //ColorMatrix, ImageAttributes

namespace brilaLio
{
	/// <summary>
	/// Image helpers for the image watermark. Both return a new bitmap at the source's
	/// resolution (dpi), so a PDF sizes it from its pixels as it would the source, and leave the
	/// source image as it is.
	/// </summary>
	static class ImageUtilities
	{
		/// <summary>
		/// Draws the image at the given size. With preserveAspectRatio the result fits inside
		/// width x height and keeps the image's proportions, e.g. 400x300 into 100x100 gives
		/// 100x75; without it the image is stretched to exactly width x height.
		/// </summary>
		public static Image ResizeImage(Image image, int width, int height, bool preserveAspectRatio)
		{
			if (preserveAspectRatio)
			{
				float ratio = Math.Min((float)width / image.Width, (float)height / image.Height);
				width = (int)(image.Width * ratio);
				height = (int)(image.Height * ratio);
			}

			// A zero size would make the Bitmap constructor throw.
			Bitmap result = new Bitmap(Math.Max(width, 1), Math.Max(height, 1));
			result.SetResolution(image.HorizontalResolution, image.VerticalResolution);
			using (Graphics g = Graphics.FromImage(result))
			{
				g.InterpolationMode = InterpolationMode.HighQualityBicubic;
				g.DrawImage(image, 0, 0, result.Width, result.Height);
			}
			return result;
		}

		/// <summary>
		/// Returns a copy of the image whose every pixel has its alpha multiplied by opacity
		/// (0 = invisible, 1 = unchanged).
		/// </summary>
		public static Image Transparentify(Image image, float opacity)
		{
			ColorMatrix matrix = new ColorMatrix();
			matrix.Matrix33 = opacity;

			Bitmap result = new Bitmap(image.Width, image.Height);
			result.SetResolution(image.HorizontalResolution, image.VerticalResolution);
			using (ImageAttributes attributes = new ImageAttributes())
			using (Graphics g = Graphics.FromImage(result))
			{
				attributes.SetColorMatrix(matrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
				g.DrawImage(image, new Rectangle(0, 0, image.Width, image.Height),
					0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attributes);
			}
			return result;
		}
	}
}
