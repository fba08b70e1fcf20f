// Stand-in for the OfficePanel control (an Office-style captioned panel; the program finds it
// through its "using System.Windows.Forms;"): a Panel with a caption bar at the top showing
// Caption. The bar is a gradient of BaseColor, which blends to BaseColorOn while the mouse is over
// the panel, Speed percent per tick; Opacity (0-255) is the alpha of the bar's colours.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace System.Windows.Forms
{
    public class OfficePanel : Panel
    {
        private const int CaptionHeight = 22;
        private readonly Timer timer = new Timer { Interval = 20 };
        private string caption = string.Empty;
        private Color baseColor = Color.FromArgb(215, 227, 242);
        private Color baseColorOn = Color.FromArgb(255, 213, 140);
        private int opacity = 255;
        private int blend;   // 0 = BaseColor, 100 = BaseColorOn
        private bool mouseOver;

        public OfficePanel()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
                     | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            Padding = new Padding(0, CaptionHeight, 0, 0);
            Speed = 10;
            timer.Tick += Timer_Tick;
        }

        public string Caption
        {
            get { return caption; }
            set { caption = value; Invalidate(); }
        }

        public Color BaseColor
        {
            get { return baseColor; }
            set { baseColor = value; Invalidate(); }
        }

        public Color BaseColorOn
        {
            get { return baseColorOn; }
            set { baseColorOn = value; Invalidate(); }
        }

        public int Opacity
        {
            get { return opacity; }
            set { opacity = Math.Max(0, Math.Min(255, value)); Invalidate(); }
        }

        public int Speed { get; set; }

        private void Timer_Tick(object sender, EventArgs e)
        {
            int step = Math.Max(1, Speed);
            blend = mouseOver ? Math.Min(100, blend + step) : Math.Max(0, blend - step);
            if (blend == 0 || blend == 100)
                timer.Stop();
            Invalidate(new Rectangle(0, 0, Width, CaptionHeight));
        }

        // Mouse enter/leave of child controls count too: the panel is "on" while the cursor is
        // anywhere inside it.
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            SetMouseOver();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            SetMouseOver();
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            e.Control.MouseEnter += (s, a) => SetMouseOver();
            e.Control.MouseLeave += (s, a) => SetMouseOver();
        }

        private void SetMouseOver()
        {
            mouseOver = ClientRectangle.Contains(PointToClient(Cursor.Position));
            timer.Start();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Color color = Mix(baseColor, baseColorOn, blend);
            Rectangle bar = new Rectangle(0, 0, Width, CaptionHeight);
            using (var brush = new LinearGradientBrush(bar, Color.FromArgb(opacity, ControlPaint.LightLight(color)),
                                                       Color.FromArgb(opacity, color), LinearGradientMode.Vertical))
                e.Graphics.FillRectangle(brush, bar);
            TextRenderer.DrawText(e.Graphics, caption, Font, new Rectangle(6, 0, Width - 12, CaptionHeight), ForeColor,
                                  TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            using (var pen = new Pen(ControlPaint.Dark(color)))
                e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
        }

        private static Color Mix(Color a, Color b, int percent)
        {
            return Color.FromArgb(a.R + (b.R - a.R) * percent / 100, a.G + (b.G - a.G) * percent / 100,
                                  a.B + (b.B - a.B) * percent / 100);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                timer.Dispose();
            base.Dispose(disposing);
        }
    }
}
