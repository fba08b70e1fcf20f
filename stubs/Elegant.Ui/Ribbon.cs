// Stand-in for the Elegant.Ui ribbon library: the ribbon (quick-access toolbar, application
// button and a tab for each RibbonTabPage), its tab pages, which line up their groups, and the
// ribbon groups, which lay out their controls in columns of up to three rows under a caption.
// Groups that don't fit the page's width collapse, widest first, into a button that shows the
// group in a popup.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WinControl = System.Windows.Forms.Control;

namespace Elegant.Ui
{
    public static class RibbonLicenser
    {
        public static string LicenseKey { get; set; }
    }

    public class RibbonTabPageCollection : ListWithEvents<RibbonTabPage>
    {
        internal RibbonTabPageCollection() { }
    }

    public class Ribbon : Control
    {
        const int QatHeight = 26, TabHeight = 24, HeaderHeight = QatHeight + TabHeight;
        RibbonTabPage current;
        Popup applicationPopup;
        string applicationText = "File";
        int hotTab = -1, hotQat = -1;
        bool hotApp;

        public Ribbon()
        {
            SetStyle(ControlStyles.Selectable, false);
            BackColor = Theme.Strip;
            TabPages = new RibbonTabPageCollection();
            TabPages.Changed += (s, e) => SyncPages();
            QuickAccessToolbarControls = new ListWithEvents<WinControl>();
            QuickAccessToolbarControls.Changed += (s, e) => Invalidate();
        }

        public RibbonTabPageCollection TabPages { get; }

        // Controls (buttons) that get a small button above the tabs; a click there clicks them.
        public ListWithEvents<WinControl> QuickAccessToolbarControls { get; }

        public string ApplicationButtonText { get => applicationText; set { applicationText = value; Invalidate(); } }
        /// <summary>
        /// Only stored in this stub; no help button is drawn on the ribbon. In Elegant.Ui, setting
        /// this to true shows a help button in the ribbon's header.
        /// </summary>
        public bool HelpButtonVisible { get; set; }

        // Shown when the application button is clicked.
        public Popup ApplicationButtonPopup
        {
            get => applicationPopup;
            set
            {
                applicationPopup = value;
                if (value != null)
                    value.AnchorBounds = () => RectangleToScreen(AppBounds);
            }
        }

        public event EventHandler ApplicationButtonClick;
        public event CancelEventHandler CurrentTabPageChanging;
        public event EventHandler CurrentTabPageChanged;

        public RibbonTabPage CurrentTabPage
        {
            get => current;
            set
            {
                if (value == current)
                    return;
                var args = new CancelEventArgs();
                CurrentTabPageChanging?.Invoke(this, args);
                if (args.Cancel)
                    return;
                current = value;
                ShowCurrent();
                CurrentTabPageChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public override Rectangle DisplayRectangle => new Rectangle(0, HeaderHeight, Width, Math.Max(0, Height - HeaderHeight));

        void SyncPages()
        {
            SuspendLayout();
            foreach (var page in TabPages)
                if (page.Parent != this)
                    Controls.Add(page);
            for (int i = Controls.Count - 1; i >= 0; i--)
                if (Controls[i] is RibbonTabPage page && !TabPages.Contains(page))
                    Controls.RemoveAt(i);
            if (current == null && TabPages.Count > 0)
                current = TabPages[0];
            ShowCurrent();
            ResumeLayout(true);
        }

        void ShowCurrent()
        {
            foreach (var page in TabPages)
                page.Visible = page == current;
            current?.PerformLayout();
            Invalidate();
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            foreach (WinControl c in Controls)
                c.Bounds = DisplayRectangle;
        }

        Rectangle AppBounds => new Rectangle(2, QatHeight, Math.Max(56, Theme.Measure(applicationText, Font).Width + 26), TabHeight);

        // A tab is its text plus a padding, which shrinks when all the tabs don't fit the width.
        Rectangle TabBounds(int index)
        {
            int x = AppBounds.Right + 6, text = 0;
            foreach (var page in TabPages)
                text += Theme.Measure(page.Text, Font).Width;
            int padding = Math.Max(4, Math.Min(22, (Width - x - text) / TabPages.Count));
            for (int i = 0; i < index; i++)
                x += Theme.Measure(TabPages[i].Text, Font).Width + padding;
            return new Rectangle(x, QatHeight + 2, Theme.Measure(TabPages[index].Text, Font).Width + padding - 2, TabHeight - 2);
        }

        static Rectangle QatBounds(int index) => new Rectangle(4 + index * 24, 2, 22, 22);

        static Image QatImage(WinControl c) => c is Button b ? b.SmallImages.Normal ?? b.LargeImages.Normal : null;

        protected override void OnPaint(PaintEventArgs e)
        {
            var g = e.Graphics;
            for (int i = 0; i < QuickAccessToolbarControls.Count; i++)
            {
                var c = QuickAccessToolbarControls[i];
                var r = QatBounds(i);
                Theme.Highlight(g, r, i == hotQat && c.Enabled, false, false);
                var image = QatImage(c);
                if (image != null)
                    Theme.Image(g, image, new Rectangle(r.X + 3, r.Y + 3, 16, 16), c.Enabled);
                else
                    Theme.Text(g, c.Text, Font, r, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }

            var app = AppBounds;
            using (var brush = new SolidBrush(hotApp ? ControlPaint.Light(Theme.Accent) : Theme.Accent))
                g.FillRectangle(brush, app);
            Theme.Text(g, applicationText, Font, app, Color.White, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);

            using (var pen = new Pen(Theme.Border))
            {
                g.DrawLine(pen, 0, HeaderHeight - 1, Width, HeaderHeight - 1);
                for (int i = 0; i < TabPages.Count; i++)
                {
                    var r = TabBounds(i);
                    if (TabPages[i] == current)
                    {
                        using (var page = new SolidBrush(current.BackColor))
                            g.FillRectangle(page, r.X, r.Y, r.Width, r.Height + 1);
                        g.DrawLines(pen, new[] { new Point(r.X, r.Bottom), new Point(r.X, r.Y), new Point(r.Right, r.Y), new Point(r.Right, r.Bottom) });
                    }
                    else if (i == hotTab)
                        Theme.FillRounded(g, r, Color.FromArgb(245, 247, 249), Theme.Border);
                    Theme.Text(g, TabPages[i].Text, Font, r, TabPages[i].Enabled && Enabled ? ForeColor : SystemColors.GrayText,
                               TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                }
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            int tab = -1, qat = -1;
            for (int i = 0; i < TabPages.Count; i++)
                if (TabBounds(i).Contains(e.Location))
                    tab = i;
            for (int i = 0; i < QuickAccessToolbarControls.Count; i++)
                if (QatBounds(i).Contains(e.Location))
                    qat = i;
            bool app = AppBounds.Contains(e.Location);
            if (tab == hotTab && qat == hotQat && app == hotApp)
                return;
            if (qat != hotQat)
                ScreenTip.Tips.SetToolTip(this, qat >= 0 && QuickAccessToolbarControls[qat] is Control c ? c.ScreenTip.Composed : null);
            hotTab = tab;
            hotQat = qat;
            hotApp = app;
            Invalidate(new Rectangle(0, 0, Width, HeaderHeight));
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            hotTab = hotQat = -1;
            hotApp = false;
            Invalidate(new Rectangle(0, 0, Width, HeaderHeight));
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left || !Enabled)
                return;
            if (AppBounds.Contains(e.Location))
            {
                var popup = applicationPopup;
                if (popup != null && popup.JustClosed)
                    return;
                ApplicationButtonClick?.Invoke(this, EventArgs.Empty);
                popup?.Show();
                return;
            }
            for (int i = 0; i < TabPages.Count; i++)
                if (TabBounds(i).Contains(e.Location))
                    CurrentTabPage = TabPages[i];
            for (int i = 0; i < QuickAccessToolbarControls.Count; i++)
                if (QatBounds(i).Contains(e.Location) && QuickAccessToolbarControls[i] is Button button)
                    button.PerformClick();
        }
    }

    // A page of the ribbon: its groups stand side by side, in the order of Controls.
    public class RibbonTabPage : Control
    {
        public RibbonTabPage()
        {
            SetStyle(ControlStyles.Selectable, false);
            BackColor = Color.FromArgb(248, 249, 250);
            SmallImages = new ControlImageSet(this);
        }

        public ControlImageSet SmallImages { get; }

        protected override void OnLayout(LayoutEventArgs e)
        {
            // Each group's full width is measured once per layout.
            var widths = new Dictionary<RibbonGroup, int>();
            int total = 3;
            foreach (WinControl c in Controls)
            {
                if (c is RibbonGroup g)
                {
                    g.collapsed = false;
                    widths[g] = g.MeasureWidth();
                    total += widths[g] + 2;
                }
                else
                    total += c.Width + 2;
            }
            var groups = new List<RibbonGroup>(widths.Keys);
            groups.Sort((a, b) => widths[b].CompareTo(widths[a]));
            foreach (RibbonGroup g in groups)
            {
                if (total <= Width)
                    break;
                total -= widths[g] - g.CollapsedWidth;
                g.collapsed = true;
            }
            int x = 3;
            foreach (WinControl c in Controls)
            {
                int width = c is RibbonGroup group ? (group.collapsed ? group.CollapsedWidth : widths[group]) : c.Width;
                c.SetBounds(x, 2, width, Math.Max(40, Height - 5));
                c.PerformLayout();
                c.Invalidate();
                x += width + 2;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            using (var pen = new Pen(Theme.Border))
                e.Graphics.DrawLine(pen, 0, Height - 1, Width, Height - 1);
        }
    }

    // A captioned group of ribbon controls. Large controls (large buttons, galleries, vertical
    // separators) take a column each; the others stack three to a column. SetFlowBreak starts a
    // new column after a control; SetVerticallyDistributed spreads a column over the height.
    public class RibbonGroup : Control
    {
        const int CaptionHeight = 17, Pad = 4, Gap = 3;
        readonly HashSet<WinControl> flowBreaks = new HashSet<WinControl>();
        readonly HashSet<WinControl> distributed = new HashSet<WinControl>();
        bool arranging;

        public RibbonGroup()
        {
            SetStyle(ControlStyles.Selectable, false);
            SmallImages = new ControlImageSet(this);
        }

        public ControlImageSet SmallImages { get; }
        /// <summary>
        /// Only stored in this stub; the group draws no dialog launcher button and raises no event
        /// for one. In Elegant.Ui, setting this to true shows a launcher button in the group's
        /// caption.
        /// </summary>
        public bool DialogLauncherButtonVisible { get; set; }

        public void SetFlowBreak(WinControl control, bool value)
        {
            if (value)
                flowBreaks.Add(control);
            else
                flowBreaks.Remove(control);
            PerformLayout();
        }

        public void SetVerticallyDistributed(WinControl control, bool value)
        {
            if (value)
                distributed.Add(control);
            else
                distributed.Remove(control);
            PerformLayout();
        }

        internal bool collapsed;

        internal int MeasureWidth() => Arrange(false);

        internal int CollapsedWidth => Theme.Measure(Text, Font).Width + 2 * Pad + 12;

        // A collapsed group shows in a popup, laid out in full, and comes back to its page when
        // the popup closes.
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (!collapsed || e.Button != MouseButtons.Left)
                return;
            WinControl page = Parent;
            int index = page.Controls.GetChildIndex(this);
            Point at = PointToScreen(new Point(0, Height));
            collapsed = false;
            page.Controls.Remove(this);
            Bounds = new Rectangle(0, 0, MeasureWidth(), Height);
            var popup = new ToolStripDropDown { Padding = Padding.Empty };
            popup.Items.Add(new ToolStripControlHost(this) { AutoSize = false, Size = Size, Margin = Padding.Empty, Padding = Padding.Empty });
            popup.Closed += (s, a) =>
            {
                popup.Items.Clear();
                page.Controls.Add(this);
                page.Controls.SetChildIndex(this, index);
                page.PerformLayout();
            };
            popup.Show(new Point(Math.Max(0, Math.Min(at.X, Screen.FromPoint(at).Bounds.Right - Width - 4)), at.Y));
        }

        // Places the controls (when apply) and gives the width the group needs.
        int Arrange(bool apply)
        {
            int columnHeight = Math.Max(60, Height - CaptionHeight - 5), rowHeight = columnHeight / 3, x = Pad;
            var column = new List<KeyValuePair<WinControl, Size>>();

            void Close()
            {
                if (column.Count == 0)
                    return;
                int width = 0;
                bool spread = false;
                foreach (var item in column)
                {
                    width = Math.Max(width, item.Value.Width);
                    spread |= distributed.Contains(item.Key);
                }
                int slot = spread ? columnHeight / column.Count : column.Count == 1 && column[0].Value.Height == columnHeight ? columnHeight : rowHeight;
                for (int i = 0; i < column.Count; i++)
                {
                    var size = column[i].Value;
                    if (apply)
                        column[i].Key.SetBounds(x, 2 + i * slot + (slot - size.Height) / 2, size.Width, size.Height);
                }
                x += width + Gap;
                column.Clear();
            }

            foreach (WinControl c in Controls)
            {
                bool full = c is Control ec ? ec.FillsColumn : c.Height > 44;
                var size = c is Control e ? e.GetRibbonSize(rowHeight, columnHeight)
                                          : new Size(c.Width, full ? columnHeight : Math.Min(c.Height, rowHeight));
                if (full || column.Count == 3)
                    Close();
                column.Add(new KeyValuePair<WinControl, Size>(c, size));
                if (full || flowBreaks.Contains(c))
                    Close();
            }
            Close();
            return Math.Max(x - Gap + Pad, Theme.Measure(Text, Font).Width + 2 * Pad + 8);
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            if (arranging)
                return;
            arranging = true;
            int width = Arrange(true);
            arranging = false;
            if (collapsed)
            {
                // The controls wait out of sight until the group is shown in its popup.
                foreach (WinControl c in Controls)
                    c.Left = -10000;
                return;
            }
            if (width != Width && Parent is RibbonTabPage)
                RelayoutParent();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var g = e.Graphics;
            if (collapsed)
            {
                Theme.FillRounded(g, new Rectangle(2, 2, Width - 5, Height - 5), Color.FromArgb(245, 247, 249), Theme.Border);
                Theme.Text(g, Text + "\n\u25BE", Font, new Rectangle(0, 0, Width, Height), Enabled ? ForeColor : SystemColors.GrayText,
                           TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                return;
            }
            Theme.Text(g, Text, Font, new Rectangle(0, Height - CaptionHeight - 1, Width, CaptionHeight), Enabled ? Theme.Caption : SystemColors.GrayText,
                       TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
            using (var pen = new Pen(Theme.Border))
                g.DrawLine(pen, Width - 1, 4, Width - 1, Height - 4);
        }
    }
}
