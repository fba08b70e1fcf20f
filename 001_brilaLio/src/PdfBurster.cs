/*
 * Writes each page of the source PDF to its own file in the default output folder. For every page
 * a new file, Document and PdfCopy are created, the single page is copied with
 * PdfPageRearranger.AddPages, and all three are closed before the next page starts.
 */
using System.IO;
using iTextSharp.text.pdf;

namespace brilaLio
{
    /// <summary>
    /// pdf burster, splits a pdf into single pages
    /// </summary>
    class PdfBurster : SimpleActor<ActionItem, object>
    {
        // suffix added to input file name
        const string pageSuffix = ".Page";

        /// <summary>
        /// write every page to its own pdf
        /// </summary>
        protected override void Manipulate()
        {
            PdfCopy writer = null;
            iTextSharp.text.Document document = null;
            FileStream outputFile = null;
            FileStream inputFile = null;
            string newName = Path.GetFileNameWithoutExtension(workItem.Source) + pageSuffix;

            try
            {
                for (int i = 1; i <= reader.NumberOfPages; i++)
                {
                    // For a source named Report.pdf, page 3 becomes Report.Page3 followed by
                    // Global.PdfExt.
                    string fileName = newName + i.ToString() + Global.PdfExt;
                    string fullName = Path.Combine(Global.MainWindow.DefaultOutputFolder, fileName);

                    outputFile = File.Create(fullName);
                    document = new iTextSharp.text.Document(reader.GetPageSizeWithRotation(1));
                    writer = new PdfCopy(document, outputFile);

                    document.Open();
                    PdfPageRearranger.AddPages(reader, writer, i, i);

                    SharpHelper.ClosePdf(document, writer, outputFile);
                }
            }
            finally
            {
                // The finally closes whatever the last iteration left open, together with the
                // reader, even when a page fails partway through.
                SharpHelper.ClosePdf(document, writer, outputFile, reader, inputFile, true);
            }
        }
    }
}
