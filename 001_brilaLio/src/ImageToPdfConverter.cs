using System;
using System.Linq;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.Drawing.Imaging;

namespace brilaLio
{
    /// <summary>
    /// Converter of image to pdf
    /// </summary>
    class ImageToPdfConverter
    {
        /// <summary>
        /// convert image to pdf via document and writer objects
        /// </summary>
        /// <param name="doc">the document controller</param>
        /// <param name="writer">the writer</param>
        /// <param name="imageFileName">the image file name</param>
        public static void ImageToPdfPage(
            Document doc,
            PdfWriter writer,
            string imageFileName)
        {
            // just a special case and tiff image works only with this way
            if (TiffToPdfConverter.IsTiffFile(imageFileName))
            {
                // TIFF takes its own route so that every page of a multi-page file becomes a PDF
                // page.
                TiffToPdfConverter.ImageToPdfPage(doc, writer, imageFileName);
                return;
            }

            // Every other format is re-encoded to PNG in memory before iText reads it.
            MemoryStream ms = GetImage(imageFileName);

            iTextSharp.text.Image image
                = iTextSharp.text.Image.GetInstance(ms.ToArray());

            // Anchored at the bottom-left corner, so the image fills the page exactly.
            image.SetAbsolutePosition(0, 0);
            // The page size applies to the next page, so it is set before NewPage; each page
            // matches its image's width and height.
            doc.SetPageSize(new Rectangle(image.Width, image.Height));
            doc.NewPage();

            PdfContentByte cb = writer.DirectContent;
            cb.AddImage(image);

            ms.Close();
        }

        /// <summary>
        /// get image out of image file for iTextSharp.text.Image
        /// </summary>
        /// <param name="imageFileName"></param>
        /// <returns></returns>
        public static MemoryStream GetImage(string imageFileName)
        {
            // for image support, just transform all images to png for iTextSharp.text.Image
            MemoryStream ms = new MemoryStream();

            using (System.Drawing.Image image = System.Drawing.ImageFast.FromFile(imageFileName))
                image.Save(ms, ImageFormat.Png);

            // The stream position is left at the end; callers reading it with ToArray are not
            // affected.
            return ms;
        }
    }
}
