// Stand-in for the CNPOPSOFT.Controls busy indicator: LoadingCircle draws NumberSpoke spokes
// between InnerCircleRadius and OuterCircleRadius in Color, the leading spoke solid and the tail
// fading out; while Active a timer (RotationSpeed ms per tick) moves the leading spoke round.
// StylePreset IE7 sets the small Internet Explorer 7 style (24 thin short spokes).
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CNPOPSOFT.Controls
{
    public class LoadingCircle : Control
    {
        public enum StylePresets
        {
            IE7
        }

        private readonly Timer timer = new Timer();
        private Color color = Color.DarkGray;
        private int innerCircleRadius = 8;
        private int outerCircleRadius = 9;
        private int numberSpoke = 24;
        private int spokeThickness = 4;
        private int position;
        private StylePresets stylePreset;

        public LoadingCircle()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint
                     | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
            timer.Interval = 80;
            timer.Tick += (s, e) =>
            {
                position = (position + 1) % numberSpoke;
                Invalidate();
            };
        }

        public bool Active
        {
            get { return timer.Enabled; }
            set
            {
                timer.Enabled = value;
                Invalidate();
            }
        }

        public Color Color
        {
            get { return color; }
            set { color = value; Invalidate(); }
        }

        public int InnerCircleRadius
        {
            get { return innerCircleRadius; }
            set { innerCircleRadius = value; Invalidate(); }
        }

        public int OuterCircleRadius
        {
            get { return outerCircleRadius; }
            set { outerCircleRadius = value; Invalidate(); }
        }

        public int NumberSpoke
        {
            get { return numberSpoke; }
            set
            {
                numberSpoke = Math.Max(1, value);
                position %= numberSpoke;
                Invalidate();
            }
        }

        public int SpokeThickness
        {
            get { return spokeThickness; }
            set { spokeThickness = value; Invalidate(); }
        }

        public int RotationSpeed
        {
            get { return timer.Interval; }
            set { timer.Interval = Math.Max(1, value); }
        }

        public StylePresets StylePreset
        {
            get { return stylePreset; }
            set
            {
                // In this stub any preset value gives the IE7 sizes, unlike the CNPOPSOFT control,
                // whose presets (MacOSX, Firefox, IE7 and Custom) each set their own spoke count,
                // thickness and radii.
                stylePreset = value;
                // IE7 is the only style.
                NumberSpoke = 24;
                SpokeThickness = 4;
                InnerCircleRadius = 8;
                OuterCircleRadius = 9;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            PointF center = new PointF(Width / 2f, Height / 2f);
            for (int i = 0; i < numberSpoke; i++)
            {
                // Spoke i steps behind the leading one fades from full to a quarter of the colour.
                int behind = (position - i + numberSpoke) % numberSpoke;
                int alpha = Active ? 255 - behind * 192 / numberSpoke : 96;
                double angle = 2 * Math.PI * i / numberSpoke - Math.PI / 2;
                float cos = (float)Math.Cos(angle), sin = (float)Math.Sin(angle);
                using (var pen = new Pen(Color.FromArgb(alpha * color.A / 255, color), spokeThickness))
                {
                    pen.StartCap = pen.EndCap = LineCap.Round;
                    g.DrawLine(pen, center.X + cos * innerCircleRadius, center.Y + sin * innerCircleRadius,
                               center.X + cos * outerCircleRadius, center.Y + sin * outerCircleRadius);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                timer.Dispose();
            base.Dispose(disposing);
        }
    }
}
