/*
 * Stamps a watermark onto a range of pages in one PDF. A subclass draws the watermark with
 * PdfSharp onto a one-page document sized to ElementSize. That document is saved to memory, read
 * back with iTextSharp and imported as a template. Each page from From to To then gets the
 * template, placed by the layout's matrix and drawn over or under the page content.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

using iTextSharp.text.pdf;
using iTextSharp.text;

using PdfSharp.Pdf;
using PdfSharp.Drawing;
using PdfSharp.Drawing.Layout;

namespace brilaLio
{
    abstract class Watermarker : SinglePdfManipulator<WatermarkOption>
	{
        /// <summary>
        /// This is only the starting capacity; the stream grows if the page needs more.
        /// </summary>
        protected const int MemoryStreamCapacity = 10240;

        protected SellanexLayout Layout
        {
            get
            {
                return pageOption.Layout;
            }
        }

        protected abstract XSize ElementSize { get; }

        protected abstract void AddWatermark(XGraphics gfx);

        protected override void Manipulate()
        {
            // The work item must be a WatermarkItem, since From and To are read from it.
            WatermarkItem watermarkItem = workItem as WatermarkItem;

            PdfSharp.Pdf.PdfDocument watermarkDocument = new PdfSharp.Pdf.PdfDocument();
            PdfSharp.Pdf.PdfPage watermarkPage = watermarkDocument.AddPage();
            watermarkPage.Width = ElementSize.Width;
            watermarkPage.Height = ElementSize.Height;

            XGraphics xgraphics = XGraphics.FromPdfPage(watermarkPage, XGraphicsPdfPageOptions.Prepend);

            AddWatermark(xgraphics);

            MemoryStream watermarkStream = new MemoryStream(MemoryStreamCapacity);
            watermarkDocument.Save(watermarkStream);
            PdfReader stampReader = new PdfReader(watermarkStream.ToArray());

            // Page 1 is the only page of the watermark document.
            PdfImportedPage importedPage = stamper.GetImportedPage(stampReader, 1);

            int from = watermarkItem.From;
            int to = watermarkItem.To;
            int step = (from <= to) ? 1 : -1;

            try
            {
                // The counter starts one step before From and the page used is pageBefore +
                // step, so From and To are both stamped. For example, From 5 and To 3 give pages
                // 5, 4 and 3.
                for (int pageBefore = from - step; pageBefore != to; pageBefore += step)
                {
                    // The Overlay level draws above the page content; any other level draws
                    // beneath it.
                    PdfContentByte cb = ((Layout.EmbeddingLevel == WatermarkEmbeddingLevel.Overlay) ? stamper.GetOverContent(pageBefore + step) : stamper.GetUnderContent(pageBefore + step));

                    iTextSharp.text.Rectangle actualPageSize = SharpHelper.GetActualPageSize(stamper.Reader, pageBefore + step);

                    // The layout turns the page's actual size and the element size into this
                    // transform.
                    Matrix transform = Layout.PerformLayoutOnPdfPage(actualPageSize, SharpHelper.ToSizeF(ElementSize));

                    float[] m = transform.Elements;
                    cb.ConcatCtm(m[0], m[1], m[2], m[3], m[4], m[5]);
                    cb.AddTemplate(importedPage, 0, 0);
                }
            }
            finally
            {
                // Runs even when stamping fails, so the stamp reader and its stream are closed
                // either way.
                SharpHelper.ClosePdf(stampReader, watermarkStream);
            }
        }
	}
}
