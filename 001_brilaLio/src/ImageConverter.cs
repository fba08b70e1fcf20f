using System;
using System.IO;

namespace brilaLio
{
    /// <summary>
    /// Convert image to pdf.
    /// </summary>
    class ImageConverter : Actor<DestinationItem, object>
    {
        /// <summary>
        /// do the work
        /// </summary>
        protected override void Work()
        {
            // Checks source and destination before the destination file is opened for writing.
            Helper.VerifyItem(workItem.Source, workItem.Destination);

            // create the document controller
            iTextSharp.text.Document doc = new iTextSharp.text.Document();

            // open the underlying file stream
            FileStream outFile = File.OpenWrite(workItem.Destination);

            // get the writer
            iTextSharp.text.pdf.PdfWriter writer
                = iTextSharp.text.pdf.PdfWriter.GetInstance(doc, outFile);

            try
            {
                // open document
                doc.Open();

                // just convert
                ImageToPdfConverter.ImageToPdfPage(doc, writer, workItem.Source);
            }
            catch
            {
                // A failed conversion closes the output file before the error goes on.
                outFile.Close();
                throw;
            }

            // Closes the document, writer and output stream together; the PDF is complete only
            // after this.
            SharpHelper.ClosePdf(doc, writer, outFile);
        }
    }
}
