// Stand-in for PDFsharp's WinForms PagePreview (PDFsharp 6 has no GDI build): a scrollable panel
// that draws a plain page rectangle of PageSize (points), in PageColor on DesktopColor, scaled by
// the zoom. On every paint it also creates a one-page PDFsharp document of PageSize and calls the
// render function set with SetRenderEvent on XGraphics.FromPdfPage, so the caller's drawing code
// runs; that drawing is not shown on screen.
using System;
using System.Drawing;
using System.Windows.Forms;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace PdfSharp.Forms
{
    /// <summary>
    /// This stub has only these two members, numbered 0 and 1 by default, while PDFsharp's Zoom
    /// also holds BestFit, TextFit and percent steps and gives OriginalSize and FullPage negative
    /// values, so a number cast to Zoom means something else here.
    /// </summary>
    public enum Zoom
    {
        OriginalSize,
        FullPage
    }

    public class PagePreview : Panel
    {
        public delegate void RenderEvent(XGraphics gfx);

        private const int PageMargin = 10;
        private const float PixelsPerPoint = 96f / 72f;   // screen pixels per point at 100%
        private RenderEvent renderEvent;
        private XSize pageSize = new XSize(595, 842);
        private Zoom zoom = Zoom.FullPage;
        private int zoomPercent = 100;
        private bool byPercent;
        private Color desktopColor = SystemColors.ControlDark;
        private Color pageColor = Color.White;

        public PagePreview()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
                     | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            AutoScroll = true;
        }

        public void SetRenderEvent(RenderEvent renderEvent)
        {
            this.renderEvent = renderEvent;
            Invalidate();
        }

        public XSize PageSize
        {
            get { return pageSize; }
            set { pageSize = value; UpdateLayout(); }
        }

        public Zoom Zoom
        {
            get { return zoom; }
            set { zoom = value; byPercent = false; UpdateLayout(); }
        }

        // With Zoom.FullPage (and no percent set since) this is the percent that fits the page.
        public int ZoomPercent
        {
            get
            {
                if (byPercent) return zoomPercent;
                return zoom == Zoom.OriginalSize ? 100 : FullPagePercent();
            }
            set { zoomPercent = value; byPercent = true; UpdateLayout(); }
        }

        public Color DesktopColor
        {
            get { return desktopColor; }
            set { desktopColor = value; Invalidate(); }
        }

        public Color PageColor
        {
            get { return pageColor; }
            set { pageColor = value; Invalidate(); }
        }

        private int FullPagePercent()
        {
            if (pageSize.Width <= 0 || pageSize.Height <= 0) return 100;
            double fitX = (ClientSize.Width - 2 * PageMargin) / (pageSize.Width * PixelsPerPoint);
            double fitY = (ClientSize.Height - 2 * PageMargin) / (pageSize.Height * PixelsPerPoint);
            return Math.Max(1, (int)(Math.Min(fitX, fitY) * 100));
        }

        private Size PagePixels
        {
            get
            {
                float scale = ZoomPercent / 100f * PixelsPerPoint;
                return new Size((int)(pageSize.Width * scale), (int)(pageSize.Height * scale));
            }
        }

        private void UpdateLayout()
        {
            Size page = PagePixels;
            AutoScrollMinSize = byPercent || zoom == Zoom.OriginalSize
                ? new Size(page.Width + 2 * PageMargin, page.Height + 2 * PageMargin)
                : Size.Empty;
            Invalidate();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (!byPercent && zoom == Zoom.FullPage) Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(desktopColor);
            Size page = PagePixels;
            int x = Math.Max(PageMargin, (ClientSize.Width - page.Width) / 2) + AutoScrollPosition.X;
            int y = Math.Max(PageMargin, (ClientSize.Height - page.Height) / 2) + AutoScrollPosition.Y;
            using (var brush = new SolidBrush(pageColor))
                g.FillRectangle(brush, x, y, page.Width, page.Height);
            g.DrawRectangle(Pens.Gray, x, y, page.Width, page.Height);
            base.OnPaint(e);

            if (renderEvent != null)
            {
                using (var document = new PdfDocument())
                {
                    PdfPage pdfPage = document.AddPage();
                    pdfPage.Width = XUnit.FromPoint(pageSize.Width);
                    pdfPage.Height = XUnit.FromPoint(pageSize.Height);
                    using (XGraphics gfx = XGraphics.FromPdfPage(pdfPage))
                        renderEvent(gfx);
                }
            }
        }
    }
}
