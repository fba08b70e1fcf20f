// Stand-in for the Elegant.Ui ribbon library: buttons (plain, toggle, drop-down, split), check
// boxes, radio buttons, labels and separators. A button draws itself large or small in a ribbon
// group, as a menu item in a popup and as a push button elsewhere, and raises its Command.
using System;
using System.Drawing;
using System.Windows.Forms;
using WinControl = System.Windows.Forms.Control;

namespace Elegant.Ui
{
    internal enum ButtonStyle { Standalone, Large, Small, ImageOnly, Menu, AppMenu }

    public class Button : Control, IButtonControl
    {
        string commandName, description;
        Command command;
        readonly ButtonSkin skin;
        DialogResult dialogResult;
        internal ButtonStyle Style;
        internal bool Hot, Down;

        public Button()
        {
            SetStyle(ControlStyles.Selectable | ControlStyles.StandardDoubleClick, false);
            LargeImages = new ControlImageSet(this);
            SmallImages = new ControlImageSet(this);
            skin = SkinManager.CreateButtonSkin(ContextId);
            OnSkinChanged(EventArgs.Empty);
        }

        public ControlImageSet LargeImages { get; }
        public ControlImageSet SmallImages { get; }

        // Names the skin registered with SkinManager.AddNewSkin that this button uses.
        public virtual string ContextId => "Button";

        public ButtonSkin Skin => skin;

        protected virtual void OnSkinChanged(EventArgs e) => Invalidate();

        public string DescriptionText { get => description; set { description = value; Invalidate(); } }

        public Command Command
        {
            get => command ?? Command.Find(commandName);
            set { command = value; commandName = value?.Name; }
        }

        public string CommandName
        {
            get => commandName;
            set { commandName = value; command = null; }
        }

        DialogResult IButtonControl.DialogResult { get => dialogResult; set => dialogResult = value; }

        void IButtonControl.NotifyDefault(bool value) { }

        public void PerformClick()
        {
            if (Enabled)
                OnClick(EventArgs.Empty);
        }

        protected override void OnClick(EventArgs e)
        {
            Popup.CloseAround(this);
            base.OnClick(e);
            Command?.Execute(this);
        }

        internal virtual bool IsChecked => false;
        internal virtual bool HasArrow => false;

        internal ButtonState State =>
            !Enabled ? (IsChecked ? ButtonState.CheckedDisabled : ButtonState.Disabled)
            : Down ? (IsChecked ? ButtonState.CheckedPressed : ButtonState.Pressed)
            : Hot ? (IsChecked ? ButtonState.CheckedHovered : ButtonState.Hovered)
            : IsChecked ? ButtonState.CheckedNormal : ButtonState.Normal;

        // How the informativeness levels and images make the button show in a ribbon group.
        internal ButtonStyle RibbonStyle()
        {
            string level = LevelName(InformativenessFixedLevel);
            if (level == null)
            {
                string max = LevelName(InformativenessMaximumLevel), min = LevelName(InformativenessMinimumLevel);
                level = max != null && max.StartsWith("Small") ? max
                      : min != null && min.StartsWith("Large") || LargeImages.Normal != null ? "Large" : "SmallImageWithText";
            }
            if (level.StartsWith("Large"))
                return ButtonStyle.Large;
            return level == "SmallImage" && (SmallImages.Normal ?? LargeImages.Normal) != null ? ButtonStyle.ImageOnly : ButtonStyle.Small;
        }

        internal override bool FillsColumn => RibbonStyle() == ButtonStyle.Large;

        internal override Size GetRibbonSize(int rowHeight, int columnHeight)
        {
            Style = RibbonStyle();
            return Measure(Style, columnHeight);
        }

        internal Size Measure(ButtonStyle style, int columnHeight)
        {
            int arrow = HasArrow ? 12 : 0;
            int text = Theme.Measure(Text, Font).Width;
            bool image = (SmallImages.Normal ?? LargeImages.Normal) != null;
            switch (style)
            {
                case ButtonStyle.Large:
                    var lines = Lines();
                    int width = 0;
                    foreach (var line in lines)
                        width = Math.Max(width, Theme.Measure(line, Font).Width);
                    return new Size(Math.Max(40, width + 10 + (lines.Length > 1 ? arrow : 0)), columnHeight);
                case ButtonStyle.ImageOnly:
                    return new Size(24 + arrow, 22);
                case ButtonStyle.Menu:
                    return new Size(34 + text + 14 + arrow, 24);
                case ButtonStyle.AppMenu:
                    int desc = Theme.Measure(description, Font).Width;
                    return new Size(56 + Math.Max(text, Math.Min(desc, 220)), description == null ? 38 : 48);
                default:
                    return new Size(8 + (image ? 19 : 0) + text + arrow, 22);
            }
        }

        // The text of a large button on one or two lines.
        string[] Lines()
        {
            string text = Text ?? "";
            if (text.IndexOf(' ') < 0 || Theme.Measure(text, Font).Width <= 44)
                return new[] { text };
            string[] best = null;
            int bestWidth = int.MaxValue;
            for (int i = text.IndexOf(' '); i >= 0; i = text.IndexOf(' ', i + 1))
            {
                var pair = new[] { text.Substring(0, i), text.Substring(i + 1) };
                int w = Math.Max(Theme.Measure(pair[0], Font).Width, Theme.Measure(pair[1], Font).Width);
                if (w < bestWidth)
                {
                    bestWidth = w;
                    best = pair;
                }
            }
            return best;
        }

        protected override void OnMouseEnter(EventArgs e) { base.OnMouseEnter(e); Hot = true; Invalidate(); }
        protected override void OnMouseLeave(EventArgs e) { base.OnMouseLeave(e); Hot = Down = false; Invalidate(); }
        protected override void OnVisibleChanged(EventArgs e) { base.OnVisibleChanged(e); Hot = Down = false; }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left)
            {
                Down = true;
                Invalidate();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            Down = false;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var g = e.Graphics;
            var r = ClientRectangle;
            var glyph = SkinManager.GetGlyph(skin.GlyphName(State) ?? "") as TextureGlyph;
            if (glyph?.Texture != null)
                glyph.Render(this, g, r);
            else if (Style == ButtonStyle.Standalone)
                Theme.PushButton(g, r, Hot && Enabled, Down, Enabled);
            else
                Theme.Highlight(g, r, Hot && Enabled, Down, IsChecked);
            PaintContent(g, r);
        }

        internal virtual void PaintContent(Graphics g, Rectangle r)
        {
            Color fore = Enabled ? ForeColor : SystemColors.GrayText;
            Image large = LargeImages.Normal ?? SmallImages.Normal, small = SmallImages.Normal ?? LargeImages.Normal;
            int arrow = HasArrow ? 12 : 0;
            switch (Style)
            {
                case ButtonStyle.Large:
                    if (large != null)
                        Theme.Image(g, large, Theme.Fit(large, new Rectangle(r.X + (r.Width - 32) / 2, r.Y + 3, 32, 32)), Enabled);
                    var lines = Lines();
                    int y = r.Y + 38;
                    for (int i = 0; i < lines.Length; i++, y += 15)
                        Theme.Text(g, lines[i], Font, new Rectangle(r.X, y, r.Width - (i == 1 ? arrow : 0), 15), fore, TextFormatFlags.HorizontalCenter);
                    if (HasArrow)
                        Theme.Arrow(g, lines.Length == 1 ? new Point(r.X + r.Width / 2, y + 4)
                                                         : new Point(r.X + (r.Width + Theme.Measure(lines[1], Font).Width) / 2, y - 8), fore);
                    return;
                case ButtonStyle.AppMenu:
                    if (large != null)
                        Theme.Image(g, large, Theme.Fit(large, new Rectangle(r.X + 6, r.Y + (r.Height - 32) / 2, 32, 32)), Enabled);
                    using (var bold = new Font(Font, FontStyle.Bold))
                        Theme.Text(g, Text, bold, new Rectangle(r.X + 46, r.Y + 5, r.Width - 50, 16), fore, TextFormatFlags.Left);
                    Theme.Text(g, description, Font, new Rectangle(r.X + 46, r.Y + 22, r.Width - 50, r.Height - 24), SystemColors.GrayText,
                               TextFormatFlags.Left | TextFormatFlags.WordBreak);
                    return;
                case ButtonStyle.ImageOnly:
                    if (small != null)
                        Theme.Image(g, small, new Rectangle(r.X + (r.Width - arrow - 16) / 2, r.Y + (r.Height - 16) / 2, 16, 16), Enabled);
                    break;
                default:
                    int textWidth = Theme.Measure(Text, Font).Width;
                    int x = Style == ButtonStyle.Menu ? r.X + 6
                          : Style == ButtonStyle.Standalone ? r.X + Math.Max(3, (r.Width - arrow - textWidth - (small != null ? 19 : 0)) / 2)
                          : r.X + 4;
                    if (small != null)
                    {
                        Theme.Image(g, small, new Rectangle(x, r.Y + (r.Height - 16) / 2, 16, 16), Enabled);
                        x += Style == ButtonStyle.Menu ? 28 : 19;
                    }
                    else if (Style == ButtonStyle.Menu)
                        x += 28;
                    Theme.Text(g, Text, Font, new Rectangle(x, r.Y, r.Right - x - arrow, r.Height), fore,
                               TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
                    break;
            }
            if (HasArrow)
                Theme.Arrow(g, new Point(r.Right - 7, r.Y + r.Height / 2), fore);
        }
    }

    public class ToggleButton : Button
    {
        bool pressed;

        public bool Pressed
        {
            get => pressed;
            set
            {
                if (pressed == value)
                    return;
                pressed = value;
                Invalidate();
                PressedChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler PressedChanged;

        internal override bool IsChecked => pressed;

        protected override void OnClick(EventArgs e)
        {
            Pressed = !Pressed;
            base.OnClick(e);
        }

        internal override string SaveState() => pressed.ToString();
        internal override void LoadState(string state) => Pressed = state == bool.TrueString;
    }

    public class IsPopupOpenChangingEventArgs : EventArgs
    {
        internal IsPopupOpenChangingEventArgs(bool newValue) { NewIsPopupOpenValue = newValue; }

        public bool NewIsPopupOpenValue { get; }
    }

    // A button that opens its Popup.
    public class DropDown : Button
    {
        Popup popup;

        public Popup Popup
        {
            get => popup;
            set
            {
                if (popup != null)
                    popup.Owner = null;
                popup = value;
                if (value != null)
                    value.Owner = this;
            }
        }

        public bool IsPopupOpen
        {
            get => popup != null && popup.IsOpen;
            set
            {
                if (popup == null || value == IsPopupOpen)
                    return;
                if (value)
                    popup.Show();
                else
                    popup.Hide();
            }
        }

        public event EventHandler<IsPopupOpenChangingEventArgs> IsPopupOpenChanging;
        public event EventHandler IsPopupOpenChanged;

        internal override bool HasArrow => true;
        internal override bool IsChecked => IsPopupOpen;

        internal void RaiseOpenChanging(bool value) => IsPopupOpenChanging?.Invoke(this, new IsPopupOpenChangingEventArgs(value));

        internal void RaiseOpenChanged()
        {
            Invalidate();
            IsPopupOpenChanged?.Invoke(this, EventArgs.Empty);
        }

        // A click that has just closed the popup (a click outside it) does not open it again.
        protected override void OnClick(EventArgs e)
        {
            if (popup != null && !popup.JustClosed)
                IsPopupOpen = !IsPopupOpen;
        }
    }

    // A button part that raises ButtonClick (and its command) beside a part that opens the popup.
    public class SplitButton : DropDown
    {
        bool downOnArrow;

        public event EventHandler ButtonClick;

        public ContentAlignment ImageAlign { get; set; } = ContentAlignment.MiddleCenter;
        public TextImageRelation TextImageRelation { get; set; }

        bool OnArrow(Point p) => Style == ButtonStyle.Large ? p.Y > 38 : p.X > Width - 14;

        protected override void OnMouseDown(MouseEventArgs e)
        {
            downOnArrow = OnArrow(e.Location);
            base.OnMouseDown(e);
        }

        protected override void OnClick(EventArgs e)
        {
            if (downOnArrow)
            {
                base.OnClick(e);
                return;
            }
            Popup.CloseAround(this);
            ButtonClick?.Invoke(this, e);
            Command?.Execute(this);
        }

        internal override void PaintContent(Graphics g, Rectangle r)
        {
            base.PaintContent(g, r);
            if (!Hot)
                return;
            using (var pen = new Pen(Theme.HotBorder))
                if (Style == ButtonStyle.Large)
                    g.DrawLine(pen, r.X + 1, 37, r.Right - 2, 37);
                else
                    g.DrawLine(pen, r.Right - 14, r.Y + 1, r.Right - 14, r.Bottom - 2);
        }
    }

    public class CheckBox : Control
    {
        bool isChecked;
        bool hot;

        public CheckBox()
        {
            SetStyle(ControlStyles.StandardDoubleClick, false);
        }

        public bool Checked
        {
            get => isChecked;
            set
            {
                if (isChecked == value)
                    return;
                isChecked = value;
                Invalidate();
                CheckedChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler CheckedChanged;

        protected override void OnClick(EventArgs e)
        {
            Checked = !Checked;
            base.OnClick(e);
        }

        protected override void OnMouseEnter(EventArgs e) { base.OnMouseEnter(e); hot = true; Invalidate(); }
        protected override void OnMouseLeave(EventArgs e) { base.OnMouseLeave(e); hot = false; Invalidate(); }

        internal override bool FillsColumn => false;
        internal override Size GetRibbonSize(int rowHeight, int columnHeight) => new Size(Theme.Measure(Text, Font).Width + 24, 22);

        protected override void OnPaint(PaintEventArgs e) => Mark.Paint(e.Graphics, this, hot, isChecked, false);

        internal override string SaveState() => isChecked.ToString();
        internal override void LoadState(string state) => Checked = state == bool.TrueString;
    }

    // Radio buttons with the same RadioGroupName exclude each other across the containers of one
    // ribbon page (or form); without a group name, among their siblings.
    public class RadioButton : Control
    {
        bool isChecked;
        bool hot;

        public RadioButton()
        {
            SetStyle(ControlStyles.StandardDoubleClick, false);
        }

        public string RadioGroupName { get; set; }
        public ContentAlignment ImageAlign { get; set; } = ContentAlignment.MiddleCenter;
        public TextImageRelation TextImageRelation { get; set; }

        public bool Checked
        {
            get => isChecked;
            set
            {
                if (isChecked == value)
                    return;
                isChecked = value;
                if (value)
                    UncheckOthers();
                Invalidate();
            }
        }

        void UncheckOthers()
        {
            if (string.IsNullOrEmpty(RadioGroupName))
            {
                if (Parent != null)
                    foreach (WinControl c in Parent.Controls)
                        if (c is RadioButton r && r != this && string.IsNullOrEmpty(r.RadioGroupName))
                            r.Checked = false;
                return;
            }
            WinControl scope = null;
            for (var p = Parent; p != null && !(scope is RibbonTabPage); p = p.Parent)
                scope = p;
            if (scope != null)
                Uncheck(scope);
        }

        void Uncheck(WinControl container)
        {
            foreach (WinControl c in container.Controls)
            {
                if (c is RadioButton r && r != this && r.RadioGroupName == RadioGroupName)
                    r.Checked = false;
                Uncheck(c);
            }
        }

        protected override void OnClick(EventArgs e)
        {
            Checked = true;
            base.OnClick(e);
        }

        protected override void OnMouseEnter(EventArgs e) { base.OnMouseEnter(e); hot = true; Invalidate(); }
        protected override void OnMouseLeave(EventArgs e) { base.OnMouseLeave(e); hot = false; Invalidate(); }

        internal override bool FillsColumn => false;
        internal override Size GetRibbonSize(int rowHeight, int columnHeight) => new Size(Theme.Measure(Text, Font).Width + 24, 22);

        protected override void OnPaint(PaintEventArgs e) => Mark.Paint(e.Graphics, this, hot, isChecked, true);

        internal override string SaveState() => isChecked.ToString();
        internal override void LoadState(string state) => Checked = state == bool.TrueString;
    }

    // The box or circle of a check box or radio button, with its text.
    internal static class Mark
    {
        public static void Paint(Graphics g, WinControl c, bool hot, bool on, bool round)
        {
            var box = new Rectangle(3, (c.Height - 13) / 2, 12, 12);
            var mode = g.SmoothingMode;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            using (var fill = new SolidBrush(hot && c.Enabled ? Theme.HotFill : SystemColors.Window))
            using (var pen = new Pen(hot && c.Enabled ? Theme.HotBorder : Color.FromArgb(130, 135, 144)))
            using (var ink = new Pen(c.Enabled ? Theme.Accent : SystemColors.GrayText, 2f))
            {
                if (round)
                {
                    g.FillEllipse(fill, box);
                    g.DrawEllipse(pen, box);
                    if (on)
                        using (var dot = new SolidBrush(ink.Color))
                            g.FillEllipse(dot, box.X + 3, box.Y + 3, 6, 6);
                }
                else
                {
                    g.FillRectangle(fill, box);
                    g.DrawRectangle(pen, box);
                    if (on)
                        g.DrawLines(ink, new[] { new Point(box.X + 2, box.Y + 6), new Point(box.X + 5, box.Y + 9), new Point(box.X + 10, box.Y + 3) });
                }
            }
            g.SmoothingMode = mode;
            Theme.Text(g, c.Text, c.Font, new Rectangle(20, 0, c.Width - 20, c.Height), c.Enabled ? c.ForeColor : SystemColors.GrayText,
                       TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
        }
    }

    public class Label : Control
    {
        ContentAlignment alignment = ContentAlignment.MiddleLeft;

        public Label()
        {
            SetStyle(ControlStyles.Selectable, false);
        }

        public ContentAlignment TextAlignment { get => alignment; set { alignment = value; Invalidate(); } }

        // A label is as wide as its text.
        protected override void OnTextChanged(EventArgs e)
        {
            Width = Theme.Measure(Text, Font).Width + 4;
            base.OnTextChanged(e);
        }

        internal override bool FillsColumn => false;
        internal override Size GetRibbonSize(int rowHeight, int columnHeight) => new Size(Theme.Measure(Text, Font).Width + 4, 22);

        protected override void OnPaint(PaintEventArgs e)
        {
            var flags = TextFormatFlags.SingleLine;
            string name = alignment.ToString();
            flags |= name.StartsWith("Top") ? TextFormatFlags.Top : name.StartsWith("Bottom") ? TextFormatFlags.Bottom : TextFormatFlags.VerticalCenter;
            flags |= name.EndsWith("Center") ? TextFormatFlags.HorizontalCenter : name.EndsWith("Right") ? TextFormatFlags.Right : TextFormatFlags.Left;
            Theme.Text(e.Graphics, Text, Font, ClientRectangle, Enabled ? ForeColor : SystemColors.GrayText, flags);
        }
    }

    public enum SeparatorOrientation { Vertical, Horizontal }

    public class Separator : Control
    {
        SeparatorOrientation orientation;

        public Separator()
        {
            SetStyle(ControlStyles.Selectable, false);
        }

        public SeparatorOrientation Orientation
        {
            get => orientation;
            set { orientation = value; Invalidate(); RelayoutParent(); }
        }

        internal override bool FillsColumn => orientation == SeparatorOrientation.Vertical;
        internal override Size GetRibbonSize(int rowHeight, int columnHeight) =>
            orientation == SeparatorOrientation.Vertical ? new Size(7, columnHeight) : new Size(Width, 7);

        // The line is drawn in the border colour on the parent's background.
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            using (var brush = new SolidBrush(Parent?.BackColor ?? SystemColors.Control))
                e.Graphics.FillRectangle(brush, ClientRectangle);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            using (var pen = new Pen(Theme.Border))
                if (orientation == SeparatorOrientation.Vertical)
                    e.Graphics.DrawLine(pen, Width / 2, 2, Width / 2, Height - 3);
                else
                    e.Graphics.DrawLine(pen, 2, Height / 2, Width - 3, Height / 2);
        }
    }
}
