// Stand-in for the Elegant.Ui ribbon library: the combo box. It is a Windows Forms text editor
// (TextEditor) with a caption and a DropDown child whose Popup lists one ComboBoxDropDownListItem
// control per item; items come from Items or DataSource and can be owner-drawn.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using WinControl = System.Windows.Forms.Control;

namespace Elegant.Ui
{
    public class ComboBoxItemCollection : ListWithEvents<object>
    {
        internal ComboBoxItemCollection() { }
    }

    public class DrawComboBoxItemEventArgs : EventArgs
    {
        internal DrawComboBoxItemEventArgs(Graphics graphics, int index, Rectangle bounds, bool selected)
        {
            Graphics = graphics;
            ItemIndex = index;
            BoundsRelativeToPopup = bounds;
            IsSelected = selected;
        }

        public Graphics Graphics { get; }
        public int ItemIndex { get; }
        public Rectangle BoundsRelativeToPopup { get; }
        public bool IsSelected { get; }
        public Color TextColor => IsSelected ? SystemColors.HighlightText : SystemColors.ControlText;

        public void PaintNormalBackground() => Graphics.FillRectangle(SystemBrushes.Window, BoundsRelativeToPopup);
        public void PaintSelectedBackground() => Graphics.FillRectangle(SystemBrushes.Highlight, BoundsRelativeToPopup);
    }

    public class ComboBox : Control
    {
        readonly System.Windows.Forms.TextBox editor = new System.Windows.Forms.TextBox { BorderStyle = BorderStyle.FixedSingle };
        readonly DropDown arrow = new DropDown { TabStop = false };
        readonly ListPopup list;
        object dataSource;
        string displayMember, labelText, labelTemplate;
        int selectedIndex = -1, editorWidth, itemHeight, hotIndex = -1;
        bool editable = true, listDirty = true;

        public ComboBox()
        {
            TabStop = false;
            list = new ListPopup(this);
            itemHeight = Font.Height + 6;
            Items = new ComboBoxItemCollection();
            Items.Changed += (s, e) =>
            {
                listDirty = true;
                if (selectedIndex >= Items.Count)
                    SelectedIndex = -1;
            };
            editor.TextChanged += (s, e) =>
            {
                // Text typed or set into an editable box that doesn't name the selected item
                // leaves nothing selected.
                if (editable && selectedIndex >= 0 && editor.Text != GetItemText(Items[selectedIndex]))
                {
                    selectedIndex = -1;
                    OnSelectedIndexChanged();
                }
                OnTextChanged(e);
            };
            editor.KeyDown += Editor_KeyDown;
            editor.BackColor = SystemColors.Window;
            editor.MouseDown += (s, e) => { if (!editable && !list.JustClosed) DroppedDown = !DroppedDown; };
            Forward(editor);
            arrow.Popup = list;
            list.AnchorBounds = () => RectangleToScreen(new Rectangle(editor.Left, editor.Top, arrow.Right - editor.Left, editor.Height));
            ((Panel)list.Child).AutoScroll = true;
            arrow.IsPopupOpenChanging += (s, e) => { if (e.NewIsPopupOpenValue) PrepareList(); };
            arrow.IsPopupOpenChanged += (s, e) => { if (arrow.IsPopupOpen) OnDropDown(); };
            Controls.Add(editor);
            Controls.Add(arrow);
        }

        public ComboBoxItemCollection Items { get; }

        // The text box of the combo box.
        public System.Windows.Forms.TextBox TextEditor => editor;

        public override string Text
        {
            get => editor.Text;
            set
            {
                int index = editable ? -1 : FindStringExact(value);
                if (index >= 0)
                    SelectedIndex = index;
                else
                    editor.Text = value;
            }
        }

        public bool Editable
        {
            get => editable;
            set { editable = value; editor.ReadOnly = !value; }
        }

        public string LabelText { get => labelText; set { labelText = value; Relayout(); } }
        public string LabelAreaWidthTemplate { get => labelTemplate; set { labelTemplate = value; Relayout(); } }
        public int TextEditorWidth { get => editorWidth; set { editorWidth = value; Relayout(); } }

        public string CommandName { get; set; }
        public DrawMode DrawMode { get; set; }
        public int ItemHeight { get => itemHeight; set { itemHeight = value; listDirty = true; } }
        public int DropDownHeight { get; set; } = 200;
        public int DropDownWidth { get; set; }
        public IFormatProvider FormatInfo { get; set; }
        public string FormatString { get; set; }
        public bool FormattingEnabled { get; set; }
        public bool Sorted { get; set; }

        // The item property whose value becomes the tooltip of the item in the list.
        public string ItemScreentipTextPropertyName { get; set; }

        public AutoCompleteMode AutoCompleteMode { get => editor.AutoCompleteMode; set => editor.AutoCompleteMode = value; }
        public AutoCompleteSource AutoCompleteSource { get => editor.AutoCompleteSource; set => editor.AutoCompleteSource = value; }
        public AutoCompleteStringCollection AutoCompleteCustomSource { get => editor.AutoCompleteCustomSource; set => editor.AutoCompleteCustomSource = value; }

        public bool DroppedDown { get => arrow.IsPopupOpen; set => arrow.IsPopupOpen = value; }

        public object DataSource
        {
            get => dataSource;
            set
            {
                dataSource = value;
                Items.Replace(value is IEnumerable items ? items.Cast<object>() : new object[0]);
                selectedIndex = -1;
                if (Items.Count > 0)
                    SelectedIndex = 0;
            }
        }

        public string DisplayMember { get => displayMember; set { displayMember = value; listDirty = true; } }

        public int SelectedIndex
        {
            get => selectedIndex;
            set
            {
                if (value < -1 || value >= Items.Count)
                    throw new ArgumentOutOfRangeException(nameof(value));
                if (value == selectedIndex)
                    return;
                selectedIndex = value;
                editor.Text = value >= 0 ? GetItemText(Items[value]) : "";
                foreach (WinControl item in list.Child.Controls)
                    item.Invalidate();
                OnSelectedIndexChanged();
            }
        }

        public object SelectedItem
        {
            get => selectedIndex >= 0 ? Items[selectedIndex] : null;
            set => SelectedIndex = Items.IndexOf(value);
        }

        public object SelectedValue { get => SelectedItem; set => SelectedItem = value; }

        public event EventHandler SelectedIndexChanged;

        protected virtual void OnSelectedIndexChanged()
        {
            SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
            Command.Execute(CommandName, this);
        }

        // Called once the list has opened.
        protected virtual void OnDropDown() { }

        // Draws an item of the list when DrawMode is not Normal.
        protected virtual void OnDrawItem(DrawComboBoxItemEventArgs e)
        {
            if (e.IsSelected)
                e.PaintSelectedBackground();
            else
                e.PaintNormalBackground();
            Theme.Text(e.Graphics, GetItemText(Items[e.ItemIndex]), Font, e.BoundsRelativeToPopup, e.TextColor,
                       TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
        }

        public int FindString(string text) => Find(text, false);
        public int FindStringExact(string text) => Find(text, true);

        int Find(string text, bool exact)
        {
            if (text == null)
                return -1;
            for (int i = 0; i < Items.Count; i++)
            {
                string itemText = GetItemText(Items[i]);
                if (exact ? string.Equals(itemText, text, StringComparison.OrdinalIgnoreCase)
                          : itemText.StartsWith(text, StringComparison.OrdinalIgnoreCase))
                    return i;
            }
            return -1;
        }

        public void EnsureItemIsVisibleInDropDown(int index)
        {
            if (index >= 0 && index < list.Child.Controls.Count)
                ((Panel)list.Child).ScrollControlIntoView(list.Child.Controls[index]);
        }

        internal string GetItemText(object item)
        {
            if (item == null)
                return "";
            if (!string.IsNullOrEmpty(displayMember))
                item = TypeDescriptor.GetProperties(item)[displayMember]?.GetValue(item) ?? item;
            if (FormattingEnabled && !string.IsNullOrEmpty(FormatString) && item is IFormattable formattable)
                return formattable.ToString(FormatString, FormatInfo);
            return Convert.ToString(item, FormatInfo ?? System.Globalization.CultureInfo.CurrentCulture);
        }

        // Builds one list item control per item when the items changed, and sizes the list.
        void PrepareList()
        {
            var child = (Panel)list.Child;
            if (listDirty)
            {
                child.SuspendLayout();
                child.Controls.Clear();
                for (int i = 0; i < Items.Count; i++)
                {
                    var item = new ComboBoxDropDownListItem(this, i);
                    if (!string.IsNullOrEmpty(ItemScreentipTextPropertyName) && Items[i] != null)
                        item.ScreenTip.Text = Convert.ToString(TypeDescriptor.GetProperties(Items[i])[ItemScreentipTextPropertyName]?.GetValue(Items[i]));
                    child.Controls.Add(item);
                }
                child.ResumeLayout(false);
                listDirty = false;
            }
            hotIndex = selectedIndex;
            int width = Math.Max(DropDownWidth, arrow.Right - editor.Left);
            int height = Math.Max(itemHeight, Math.Min(DropDownHeight, Items.Count * itemHeight)) + 2;
            bool scroll = Items.Count * itemHeight + 2 > height;
            for (int i = 0; i < child.Controls.Count; i++)
                child.Controls[i].SetBounds(1, 1 + i * itemHeight, width - 2 - (scroll ? SystemInformation.VerticalScrollBarWidth : 0), itemHeight);
            list.Size = new Size(width, height);
            if (selectedIndex >= 0 && selectedIndex < child.Controls.Count)
                child.ScrollControlIntoView(child.Controls[selectedIndex]);
        }

        internal int HotIndex
        {
            get => hotIndex;
            set
            {
                if (hotIndex == value)
                    return;
                var controls = list.Child.Controls;
                if (hotIndex >= 0 && hotIndex < controls.Count)
                    controls[hotIndex].Invalidate();
                hotIndex = value;
                if (value >= 0 && value < controls.Count)
                    controls[value].Invalidate();
            }
        }

        internal void PaintItem(Graphics g, int index, Rectangle bounds)
        {
            var args = new DrawComboBoxItemEventArgs(g, index, bounds, index == hotIndex);
            if (DrawMode == DrawMode.Normal)
                ComboBox_DrawDefault(args);
            else
                OnDrawItem(args);
        }

        void ComboBox_DrawDefault(DrawComboBoxItemEventArgs e)
        {
            if (e.IsSelected)
                e.PaintSelectedBackground();
            else
                e.PaintNormalBackground();
            Theme.Text(e.Graphics, GetItemText(Items[e.ItemIndex]), Font, Rectangle.Inflate(e.BoundsRelativeToPopup, -3, 0), e.TextColor,
                       TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
        }

        internal void Choose(int index)
        {
            DroppedDown = false;
            SelectedIndex = index;
            editor.Focus();
        }

        // While the list is open the drop-down has the keyboard (only key codes, no characters);
        // typing still edits the text.
        internal bool ListKey(Keys keyData)
        {
            var args = new KeyEventArgs(keyData);
            if (args.KeyCode == Keys.Back && editable)
            {
                if (editor.SelectionLength == 0 && editor.SelectionStart > 0)
                    editor.Select(editor.SelectionStart - 1, 1);
                editor.SelectedText = "";
                return true;
            }
            char c = KeyChar(args);
            if (c == '\0')
            {
                Editor_KeyDown(editor, args);
                return args.Handled;
            }
            var press = new KeyPressEventArgs(c);
            OnKeyPress(press);
            if (!press.Handled && editable)
                editor.SelectedText = c.ToString();
            return true;
        }

        static char KeyChar(KeyEventArgs e)
        {
            var k = e.KeyCode;
            if (e.Control || e.Alt)
                return '\0';
            if (k >= Keys.A && k <= Keys.Z)
                return (char)((e.Shift ? 'A' : 'a') + (k - Keys.A));
            if (k >= Keys.D0 && k <= Keys.D9 && !e.Shift)
                return (char)('0' + (k - Keys.D0));
            if (k >= Keys.NumPad0 && k <= Keys.NumPad9)
                return (char)('0' + (k - Keys.NumPad0));
            switch (k)
            {
                case Keys.Space: return ' ';
                case Keys.OemPeriod: case Keys.Decimal: return '.';
                case Keys.Oemcomma: return ',';
                case Keys.OemMinus: case Keys.Subtract: return '-';
                default: return '\0';
            }
        }

        void Editor_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F4 || e.Alt && e.KeyCode == Keys.Down)
                DroppedDown = !DroppedDown;
            else if (DroppedDown && e.KeyCode == Keys.Return && hotIndex >= 0)
                Choose(hotIndex);
            else if (DroppedDown && (e.KeyCode == Keys.Down || e.KeyCode == Keys.Up))
            {
                HotIndex = Math.Max(0, Math.Min(Items.Count - 1, hotIndex + (e.KeyCode == Keys.Down ? 1 : -1)));
                EnsureItemIsVisibleInDropDown(hotIndex);
            }
            else if (!DroppedDown && (e.KeyCode == Keys.Down || e.KeyCode == Keys.Up) && Items.Count > 0)
                SelectedIndex = Math.Max(0, Math.Min(Items.Count - 1, selectedIndex + (e.KeyCode == Keys.Down ? 1 : -1)));
            else
                return;
            e.Handled = true;
        }

        int LabelWidth => Theme.LabelWidth(Font, labelText, labelTemplate);

        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); editor.Focus(); }

        // A BackColor set on the combo box is the editor's (while enabled).
        Color editorColor = SystemColors.Window;

        public override Color BackColor
        {
            get => base.BackColor;
            set { base.BackColor = value; editor.BackColor = editorColor = value; }
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            editor.BackColor = Enabled ? editorColor : SystemColors.Control;
        }

        // The caption area shows the parent's background; BackColor is the editor's.
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            using (var brush = new SolidBrush(Parent?.BackColor ?? SystemColors.Control))
                e.Graphics.FillRectangle(brush, ClientRectangle);
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            int label = LabelWidth, h = editor.Height, top = Math.Max(0, (Height - h) / 2);
            editor.SetBounds(label, top, Math.Max(16, Width - label - 16), h);
            arrow.SetBounds(editor.Right, top, 16, h);
        }

        protected override void OnPaint(PaintEventArgs e) => Theme.Label(e.Graphics, this, labelText, LabelWidth);

        internal override bool TextSetsSize => false;
        internal override bool FillsColumn => false;
        internal override Size GetRibbonSize(int rowHeight, int columnHeight) =>
            new Size(LabelWidth + (editorWidth > 0 ? editorWidth + 16 : Math.Max(60, Width - LabelWidth)), Math.Min(rowHeight, Math.Max(22, editor.Height)));

        internal override string SaveState() => editable ? "T:" + Text : "I:" + selectedIndex;

        internal override void LoadState(string state)
        {
            if (state.StartsWith("T:") && editable)
                Text = state.Substring(2);
            else if (state.StartsWith("I:") && int.TryParse(state.Substring(2), out int index) && index >= 0 && index < Items.Count)
                SelectedIndex = index;
        }
    }

    sealed class ListPopup : Popup
    {
        readonly ComboBox combo;

        public ListPopup(ComboBox combo) { this.combo = combo; }

        internal override bool HandleKey(Keys keyData) => keyData != Keys.Escape && combo.ListKey(keyData) || base.HandleKey(keyData);
    }

    // One item in a combo box's list.
    internal class ComboBoxDropDownListItem : Control
    {
        readonly ComboBox combo;
        readonly int index;

        public ComboBoxDropDownListItem(ComboBox combo, int index)
        {
            this.combo = combo;
            this.index = index;
            SetStyle(ControlStyles.Selectable, false);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            combo.HotIndex = index;
            base.OnMouseEnter(e);
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            combo.Choose(index);
        }

        // Selecting an item highlights it.
        protected override void Select(bool directed, bool forward) => combo.HotIndex = index;

        protected override void OnPaint(PaintEventArgs e) => combo.PaintItem(e.Graphics, index, ClientRectangle);
    }
}
