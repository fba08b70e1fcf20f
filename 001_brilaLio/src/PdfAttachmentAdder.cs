using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using iTextSharp.text.pdf;

namespace brilaLio
{
    /// <summary>
    /// pdf attachment adder
    /// </summary>
    class PdfAttachmentAdder : SinglePdfManipulator<List<string>>
    {
        /// <summary>
        /// attach the files to the pdf
        /// </summary>
        protected override void Manipulate()
        {
            // add the files
            foreach (string file in pageOption)
            {
                // Paths that no longer exist are skipped without an error.
                if (File.Exists(file))
                {
                    string fileName = Path.GetFileName(file);

                    // Only the file name is kept, so two files with the same name from different
                    // folders are both attached under that name.
                    stamper.AddFileAttachment(fileName, null, file, fileName);
                }
            }
            
            // otherwise the attachments are not visible
            PdfWriter writer = stamper.Writer;
            // Sets PDF 1.6 together with a page mode that opens the attachments panel.
            writer.PdfVersion = PdfWriter.VERSION_1_6;
            stamper.ViewerPreferences = PdfWriter.PageModeUseAttachments;
        }
    }
}
