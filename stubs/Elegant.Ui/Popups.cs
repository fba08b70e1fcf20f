// Stand-in for the Elegant.Ui ribbon library: popups (shown in a Windows Forms drop-down that
// closes on an outside click), popup menus, context menus, the application menu and its recent
// documents list.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WinControl = System.Windows.Forms.Control;

namespace Elegant.Ui
{
    public enum PopupPlacementMode { Center, Left, MiddleRightOfMouseCursor, BelowAlignedLeft, BelowItem, MouseRelativeWithAlignment }

    public class Popup : WinControl, ISupportInitialize
    {
        readonly PopupPanel child;
        ToolStripDropDown host;
        ToolStripControlHost hostItem;
        DateTime closedAt;
        internal DropDown Owner;
        internal Func<Rectangle> AnchorBounds;

        public Popup()
        {
            child = new PopupPanel(this);
            BackColor = SystemColors.Window;
            Font = DefaultFont; // not the menu font of the drop-down that hosts it
            Controls.Add(child);
        }

        // The panel that holds the popup's content.
        public WinControl Child => child;

        public PopupPlacementMode PlacementMode { get; set; } = PopupPlacementMode.BelowAlignedLeft;

        public void BeginInit() { }
        public void EndInit() { }

        internal bool IsOpen => host != null && host.Visible;
        internal bool JustClosed => (DateTime.Now - closedAt).TotalMilliseconds < 300;

        public new void Show() => ShowAt(null);

        public new void Hide()
        {
            if (IsOpen)
                host.Close(ToolStripDropDownCloseReason.CloseCalled);
        }

        internal void ShowAt(Point? location)
        {
            if (IsOpen)
                return;
            Owner?.RaiseOpenChanging(true);
            OnOpening();
            var size = Arrange();
            child.Bounds = new Rectangle(Point.Empty, size);
            Size = size;
            EnsureHost();
            hostItem.Size = size;
            host.Show(location ?? Place(size));
            Owner?.RaiseOpenChanged();
        }

        // Refits an open popup after its content changed.
        internal void Refit()
        {
            if (!IsOpen)
                return;
            var size = Arrange();
            child.Bounds = new Rectangle(Point.Empty, size);
            Size = hostItem.Size = size;
        }

        internal virtual void OnOpening() { }

        // Lays out the content and gives the popup's size.
        internal virtual Size Arrange() => Size;

        internal virtual void PaintContent(Graphics g) { }

        internal virtual bool HandleKey(Keys keyData)
        {
            if (keyData != Keys.Escape)
                return false;
            Hide();
            return true;
        }

        Point Place(Size size)
        {
            var mouse = Cursor.Position;
            var anchor = AnchorBounds?.Invoke()
                         ?? (Owner != null ? Owner.RectangleToScreen(Owner.ClientRectangle) : new Rectangle(mouse, Size.Empty));
            switch (PlacementMode)
            {
                case PopupPlacementMode.MiddleRightOfMouseCursor:
                    return new Point(mouse.X + 8, mouse.Y - size.Height / 2);
                case PopupPlacementMode.MouseRelativeWithAlignment:
                    return mouse;
                case PopupPlacementMode.Center:
                    var area = Screen.FromPoint(anchor.Location).WorkingArea;
                    return new Point(area.X + (area.Width - size.Width) / 2, area.Y + (area.Height - size.Height) / 2);
                default:
                    return new Point(anchor.Left, anchor.Bottom);
            }
        }

        void EnsureHost()
        {
            if (host != null)
                return;
            hostItem = new ToolStripControlHost(this) { Margin = Padding.Empty, Padding = Padding.Empty, AutoSize = false };
            host = new PopupHost(this) { Padding = Padding.Empty };
            host.Items.Add(hostItem);
            host.Closing += (s, e) => Owner?.RaiseOpenChanging(false);
            host.Closed += (s, e) =>
            {
                closedAt = DateTime.Now;
                Owner?.RaiseOpenChanged();
            };
        }

        // Closes the popups around a control whose item was used.
        internal static void CloseAround(WinControl control)
        {
            for (var p = control.Parent; p != null; p = p.Parent)
                if (p is Popup popup)
                    popup.Hide();
        }

        sealed class PopupHost : ToolStripDropDown
        {
            readonly Popup popup;

            public PopupHost(Popup popup)
            {
                this.popup = popup;
                SetStyle(ControlStyles.OptimizedDoubleBuffer, false); // see Control()
            }

            protected override bool ProcessDialogKey(Keys keyData) => popup.HandleKey(keyData) || base.ProcessDialogKey(keyData);

        }

        sealed class PopupPanel : Panel
        {
            readonly Popup popup;

            public PopupPanel(Popup popup)
            {
                this.popup = popup;
                SetStyle(ControlStyles.ResizeRedraw, true);
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                using (var pen = new Pen(Theme.Border))
                    e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
                popup.PaintContent(e.Graphics);
            }
        }
    }

    // A popup listing its Items (buttons, toggle buttons, separators...) one under another.
    public class PopupMenu : Popup
    {
        readonly List<WinControl> shown = new List<WinControl>();
        WinControl header;

        public PopupMenu()
        {
            Items = new ListWithEvents<WinControl>();
            Items.Changed += (s, e) => Sync();
        }

        public ListWithEvents<WinControl> Items { get; }

        // A control shown above the items (a gallery's full item view).
        internal WinControl Header
        {
            get => header;
            set
            {
                header = value;
                Child.Controls.Add(value);
            }
        }

        void Sync()
        {
            foreach (var c in shown.ToArray())
                if (!Items.Contains(c))
                {
                    Child.Controls.Remove(c);
                    shown.Remove(c);
                }
            foreach (var c in Items)
                if (c.Parent != Child)
                {
                    Child.Controls.Add(c);
                    shown.Add(c);
                }
            Refit();
        }

        internal static Size ItemSize(WinControl item)
        {
            if (item is Button button)
            {
                button.Style = ButtonStyle.Menu;
                return button.Measure(ButtonStyle.Menu, 0);
            }
            return item is Separator ? new Size(20, 7) : item.Size;
        }

        internal override Size Arrange()
        {
            int width = 140, y = 2;
            foreach (var item in Items)
                width = Math.Max(width, ItemSize(item).Width + 4);
            if (header != null)
            {
                width = Math.Max(width, header.Width + 4);
                header.Location = new Point(2, y);
                y += header.Height + 2;
            }
            foreach (var item in Items)
            {
                int h = ItemSize(item).Height;
                item.SetBounds(2, y, width - 4, h);
                y += h;
            }
            return new Size(width, y + 2);
        }
    }

    public class ContextMenu : PopupMenu
    {
        public Size PlacementOffset { get; set; }

        public static void ShowContextMenu(Popup popup, Point screenLocation) => popup.ShowAt(screenLocation);
    }

    // The menu of the ribbon's application button: large items on the left, RightPaneControl on
    // the right and an exit button that runs the command named ExitButtonCommandName.
    public class ApplicationMenu : PopupMenu
    {
        const int PaneWidth = 300;
        readonly Button exitButton = new Button();
        WinControl rightPane;

        public ApplicationMenu()
        {
            exitButton.Click += (s, e) => Command.Execute(ExitButtonCommandName, this);
            Child.Controls.Add(exitButton);
            Child.BackColor = Color.FromArgb(250, 251, 252);
        }

        public string ExitButtonText { get => exitButton.Text; set => exitButton.Text = value; }
        public string ExitButtonCommandName { get; set; }
        /// <summary>
        /// Only stored in this stub; no options button is ever drawn. In Elegant.Ui, setting this
        /// to true shows an options button beside the exit button.
        /// </summary>
        public bool OptionsButtonVisible { get; set; }

        public WinControl RightPaneControl
        {
            get => rightPane;
            set
            {
                if (rightPane != null)
                    Child.Controls.Remove(rightPane);
                rightPane = value;
                if (value != null)
                    Child.Controls.Add(value);
            }
        }

        public event EventHandler Showing;

        // Keys pressed while the menu is open.
        public new event KeyEventHandler ProcessDialogKey;

        internal override void OnOpening() => Showing?.Invoke(this, EventArgs.Empty);

        internal override bool HandleKey(Keys keyData)
        {
            var args = new KeyEventArgs(keyData);
            ProcessDialogKey?.Invoke(this, args);
            return args.Handled || base.HandleKey(keyData);
        }

        internal override Size Arrange()
        {
            int left = 210, y = 6;
            foreach (var item in Items)
                if (item is Button b)
                    left = Math.Max(left, b.Measure(ButtonStyle.AppMenu, 0).Width);
            foreach (var item in Items)
            {
                int h = item.Height;
                if (item is Button b)
                {
                    b.Style = ButtonStyle.AppMenu;
                    h = b.Measure(ButtonStyle.AppMenu, 0).Height;
                }
                item.SetBounds(6, y, left, h);
                y += h + 2;
            }
            int height = Math.Max(y, 240);
            rightPane?.SetBounds(left + 14, 6, PaneWidth, height - 6);
            var exit = exitButton.Measure(ButtonStyle.Small, 0);
            int width = left + PaneWidth + 20;
            exitButton.SetBounds(width - exit.Width - 16, height + 6, exit.Width + 10, 24);
            return new Size(width, height + 36);
        }

        internal override void PaintContent(Graphics g)
        {
            var size = Child.ClientSize;
            int left = rightPane != null ? rightPane.Left - 7 : size.Width;
            using (var pen = new Pen(Theme.Border))
            {
                g.DrawLine(pen, left, 6, left, exitButton.Top - 6);
                g.DrawLine(pen, 1, exitButton.Top - 5, size.Width - 2, exitButton.Top - 5);
            }
        }
    }

    public class RecentDocumentsControlItemClickEventArgs : EventArgs
    {
        public RecentDocumentsControlItemClickEventArgs(object item) { Item = item; }

        public object Item { get; }
    }

    // A titled list with one button for each item; clicking one raises ItemClick.
    public class RecentDocumentsControl : Control
    {
        readonly List<RecentDocumentsControlItemButton> buttons = new List<RecentDocumentsControlItemButton>();

        public RecentDocumentsControl()
        {
            Items = new ListWithEvents<object>();
            Items.Changed += (s, e) => Rebuild();
        }

        public ListWithEvents<object> Items { get; }

        public event EventHandler<RecentDocumentsControlItemClickEventArgs> ItemClick;

        public Control GetItemControl(int index) => buttons[index];

        // The old buttons are only taken out: one of them may be raising the click that changed the list.
        void Rebuild()
        {
            SuspendLayout();
            foreach (var b in buttons)
            {
                Controls.Remove(b);
                ScreenTip.Tips.SetToolTip(b, null);
            }
            buttons.Clear();
            foreach (var item in Items)
            {
                var b = new RecentDocumentsControlItemButton { Text = item.ToString(), Tag = item, Style = ButtonStyle.Menu };
                b.Click += (s, e) => ItemClick?.Invoke(this, new RecentDocumentsControlItemClickEventArgs(((WinControl)s).Tag));
                buttons.Add(b);
                Controls.Add(b);
            }
            ResumeLayout(true);
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            int y = 26;
            foreach (var b in buttons)
            {
                b.SetBounds(0, y, Width, 24);
                y += 24;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            using (var bold = new Font(Font, FontStyle.Bold))
                Theme.Text(e.Graphics, "Recent Documents", bold, new Rectangle(4, 2, Width - 8, 20), ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
            using (var pen = new Pen(Theme.Border))
                e.Graphics.DrawLine(pen, 2, 23, Width - 3, 23);
        }
    }

    internal class RecentDocumentsControlItemButton : Button
    {
    }
}
