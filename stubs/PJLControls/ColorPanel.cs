// Stand-in for the PJLControls colour picker: ColorPanel shows the 216 web-safe colours as a grid
// of swatches (36 columns by 6 rows, sized to the control). Moving the mouse over a swatch sets
// HoveredColor and raises HoveredColorChanged (leaving the panel or hiding it clears it); a click
// on a swatch sets SelectedColor and raises SelectedColorChanged. Events fire only on a change.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PJLControls
{
    public enum ColorSortOrder
    {
        Grid
    }

    public delegate void ColorChangedEventHandler(object sender, ColorChangedEventArgs e);

    public class ColorChangedEventArgs : EventArgs
    {
        internal ColorChangedEventArgs()
        {
        }
    }

    public class ColorPanel : Control
    {
        private const int Columns = 36;
        private const int Rows = 6;
        private static readonly int[] Levels = { 0x00, 0x33, 0x66, 0x99, 0xCC, 0xFF };

        private readonly Color[] colors = new Color[Columns * Rows];
        private Color selectedColor = Color.Empty;
        private Color hoveredColor = Color.Empty;

        public event ColorChangedEventHandler SelectedColorChanged;
        public event ColorChangedEventHandler HoveredColorChanged;

        public ColorPanel()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
                     | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            BackColor = SystemColors.Control;
            ColorSortOrder = ColorSortOrder.Grid;
        }

        // Grid order: six blocks of 6x6 (one per red level), blue across a block, green down it.
        public ColorSortOrder ColorSortOrder
        {
            get { return ColorSortOrder.Grid; }
            // The value is ignored and the getter always gives Grid, so the swatches always keep
            // this one layout; in the PJLControls panel the property keeps the sort order it is
            // set to and the colours are arranged by it.
            set
            {
                for (int row = 0; row < Rows; row++)
                    for (int col = 0; col < Columns; col++)
                        colors[row * Columns + col] = Color.FromArgb(Levels[col / 6], Levels[row], Levels[col % 6]);
                Invalidate();
            }
        }

        public Color SelectedColor
        {
            get { return selectedColor; }
        }

        public Color HoveredColor
        {
            get { return hoveredColor; }
        }

        public void ResetSelectedColor()
        {
            selectedColor = Color.Empty;
            Invalidate();
        }

        private Rectangle CellBounds(int index)
        {
            int w = (ClientSize.Width - 4) / Columns, h = (ClientSize.Height - 4) / Rows;
            return new Rectangle(2 + (index % Columns) * w, 2 + (index / Columns) * h, w, h);
        }

        private Color ColorAt(Point p)
        {
            for (int i = 0; i < colors.Length; i++)
                if (CellBounds(i).Contains(p))
                    return colors[i];
            return Color.Empty;
        }

        private void SetHoveredColor(Color color)
        {
            if (color == hoveredColor) return;
            hoveredColor = color;
            Invalidate();
            if (HoveredColorChanged != null) HoveredColorChanged(this, new ColorChangedEventArgs());
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            SetHoveredColor(ColorAt(e.Location));
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            SetHoveredColor(Color.Empty);
            base.OnMouseLeave(e);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            if (!Visible) SetHoveredColor(Color.Empty);
            base.OnVisibleChanged(e);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            Color color = ColorAt(e.Location);
            if (e.Button != MouseButtons.Left || color.IsEmpty || color == selectedColor) return;
            selectedColor = color;
            Invalidate();
            if (SelectedColorChanged != null) SelectedColorChanged(this, new ColorChangedEventArgs());
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            for (int i = 0; i < colors.Length; i++)
            {
                Rectangle r = CellBounds(i);
                r.Inflate(-1, -1);
                using (var brush = new SolidBrush(colors[i]))
                    g.FillRectangle(brush, r);
                if (colors[i] == selectedColor || colors[i] == hoveredColor)
                {
                    g.DrawRectangle(Pens.Black, r.X - 1, r.Y - 1, r.Width + 1, r.Height + 1);
                    g.DrawRectangle(Pens.White, r.X, r.Y, r.Width - 1, r.Height - 1);
                }
            }
            g.DrawRectangle(SystemPens.ControlDark, 0, 0, Width - 1, Height - 1);
        }
    }
}
