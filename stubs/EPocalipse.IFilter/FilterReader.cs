// Stand-in for the EPocalipse.IFilter library (a TextReader over Windows IFilter text extraction):
// PDF text is extracted with PdfPig, page after page; other files are read as plain text.
using System;
using System.IO;
using System.Text;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.DocumentLayoutAnalysis.TextExtractor;

namespace EPocalipse.IFilter
{
    public class FilterReader : TextReader
    {
        private readonly StringReader text;

        public FilterReader(string fileName)
        {
            bool isPdf = string.Equals(Path.GetExtension(fileName), ".pdf", StringComparison.OrdinalIgnoreCase);
            text = new StringReader(isPdf ? PdfText(fileName) : File.ReadAllText(fileName));
        }

        private static string PdfText(string fileName)
        {
            var builder = new StringBuilder();
            using (PdfDocument document = PdfDocument.Open(fileName))
            {
                foreach (Page page in document.GetPages())
                {
                    // Keeps the page's lines and the spaces between words.
                    builder.Append(ContentOrderTextExtractor.GetText(page, true));
                    builder.Append(Environment.NewLine);
                }
            }
            return builder.ToString();
        }

        public override int Peek()
        {
            return text.Peek();
        }

        public override int Read()
        {
            return text.Read();
        }

        public override string ReadToEnd()
        {
            return text.ReadToEnd();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                text.Dispose();
            base.Dispose(disposing);
        }
    }
}
