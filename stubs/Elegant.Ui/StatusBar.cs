// Stand-in for the Elegant.Ui ribbon library: the status bar, with a notifications area on the
// left and a controls area on the right, each showing its panes side by side.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using WinControl = System.Windows.Forms.Control;

namespace Elegant.Ui
{
    public class StatusBar : Control
    {
        public StatusBar()
        {
            SetStyle(ControlStyles.Selectable, false);
            BackColor = Color.FromArgb(233, 236, 239);
        }

        public StatusBarControlsArea ControlsArea { get; set; }
        public StatusBarNotificationsArea NotificationsArea { get; set; }

        protected override void OnLayout(LayoutEventArgs e)
        {
            int right = Width;
            if (ControlsArea != null)
            {
                int w = ControlsArea.GetPreferredSize(Size.Empty).Width;
                right -= w;
                ControlsArea.SetBounds(right, 0, w, Height);
            }
            NotificationsArea?.SetBounds(0, 0, Math.Max(0, right), Height);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            using (var brush = new LinearGradientBrush(ClientRectangle, Color.FromArgb(245, 247, 249), BackColor, 90f))
                e.Graphics.FillRectangle(brush, ClientRectangle);
            using (var pen = new Pen(Theme.Border))
                e.Graphics.DrawLine(pen, 0, 0, Width, 0);
        }
    }

    // Lines up its panes from the left, each as wide as its content.
    public class StatusBarNotificationsArea : Control
    {
        public StatusBarNotificationsArea() { SetStyle(ControlStyles.Selectable, false); }

        public override Size GetPreferredSize(Size proposedSize) => StatusBarPane.Row(this, false);

        protected override void OnLayout(LayoutEventArgs e) => StatusBarPane.Row(this, true);
    }

    public class StatusBarControlsArea : Control
    {
        public StatusBarControlsArea() { SetStyle(ControlStyles.Selectable, false); }

        public override Size GetPreferredSize(Size proposedSize) => StatusBarPane.Row(this, false);

        protected override void OnLayout(LayoutEventArgs e)
        {
            var before = Width;
            StatusBarPane.Row(this, true);
            if (GetPreferredSize(Size.Empty).Width != before)
                RelayoutParent();
        }
    }

    // Holds controls at their places; as wide as they need.
    public class StatusBarPane : Control
    {
        public StatusBarPane() { SetStyle(ControlStyles.Selectable, false); }

        public override Size GetPreferredSize(Size proposedSize)
        {
            int right = 0;
            foreach (WinControl c in Controls)
                right = Math.Max(right, c.Right);
            return new Size(right + 5, 22);
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            if (GetPreferredSize(Size.Empty).Width != Width)
                RelayoutParent();
        }

        // Places the panes of an area side by side (when apply); gives the area's size.
        internal static Size Row(WinControl area, bool apply)
        {
            int x = 0;
            foreach (WinControl pane in area.Controls)
            {
                int w = pane.GetPreferredSize(Size.Empty).Width;
                if (apply)
                    pane.SetBounds(x, 0, w, area.Height);
                x += w;
            }
            return new Size(x, 22);
        }
    }
}
