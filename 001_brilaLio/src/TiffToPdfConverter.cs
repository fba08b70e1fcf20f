using iTextSharp.text;
using iTextSharp.text.pdf;
using iTextSharp.text.pdf.codec;

namespace brilaLio
{
    /// <summary>
    /// tiff to pdf converter class, for support more than one page
    /// </summary>
    class TiffToPdfConverter
    {
        /// <summary>
        /// check the file
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static bool IsTiffFile(string fileName)
        {
            // The check is delegated to FileFormat.TiffImage.
            return FileFormat.TiffImage.IsOneOf(fileName);
        }

        /// <summary>
        /// convert tiff file to pdf
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="writer"></param>
        /// <param name="imageFileName"></param>
        public static void ImageToPdfPage(
            Document doc,
            PdfWriter writer,
            string imageFileName)
        {
            RandomAccessFileOrArray ra = new RandomAccessFileOrArray(imageFileName);

            try
            {
                int pageCount = TiffImage.GetNumberOfPages(ra);

                PdfContentByte cb = writer.DirectContent;

                for (int i = 0; i < pageCount; i++)
                {
                    // TiffImage page numbers are 1-based while the loop counts from 0.
                    Image image = TiffImage.GetTiffImage(ra, i + 1);

                    image.SetAbsolutePosition(0, 0);

                    // Each page gets its own size, so pages of different sizes keep their
                    // dimensions.
                    doc.SetPageSize(new Rectangle(image.Width, image.Height));

                    doc.NewPage();
                    cb.AddImage(image);
                }
            }
            finally
            {
                // The file is closed whether the conversion succeeds or fails.
                ra.Close();
            }
        }
    }
}
