// Stand-in for the Elegant.Ui ribbon library: the text box and the numeric up-down, each a
// Windows Forms editor with a caption (LabelText) drawn beside it.
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Elegant.Ui
{
    public class TextBox : Control
    {
        readonly System.Windows.Forms.TextBox editor = new System.Windows.Forms.TextBox { BorderStyle = BorderStyle.FixedSingle };
        readonly System.Windows.Forms.Label banner = new System.Windows.Forms.Label { ForeColor = SystemColors.GrayText, BackColor = SystemColors.Window, Visible = false };
        string labelText, labelTemplate;
        int editorWidth;

        public TextBox()
        {
            TabStop = false;
            editor.TextChanged += (s, e) => { ShowBanner(); OnTextChanged(e); };
            editor.GotFocus += (s, e) => ShowBanner();
            editor.LostFocus += (s, e) => ShowBanner();
            banner.Click += (s, e) => editor.Focus();
            Forward(editor);
            Controls.Add(banner);
            Controls.Add(editor);
        }

        public override string Text { get => editor.Text; set => editor.Text = value; }

        public bool AcceptsReturn { get => editor.AcceptsReturn; set => editor.AcceptsReturn = value; }
        public bool AcceptsTab { get => editor.AcceptsTab; set => editor.AcceptsTab = value; }
        public AutoCompleteMode AutoCompleteMode { get => editor.AutoCompleteMode; set => editor.AutoCompleteMode = value; }
        public AutoCompleteSource AutoCompleteSource { get => editor.AutoCompleteSource; set => editor.AutoCompleteSource = value; }
        public char PasswordChar { get => editor.PasswordChar; set => editor.PasswordChar = value; }
        public bool UseSystemPasswordChar { get => editor.UseSystemPasswordChar; set => editor.UseSystemPasswordChar = value; }
        public int SelectionStart { get => editor.SelectionStart; set => editor.SelectionStart = value; }
        public new bool Focused => editor.Focused;

        // Grey cue text shown while the editor is empty and unfocused.
        public string BannerText { get => banner.Text; set { banner.Text = value; ShowBanner(); } }

        public string LabelText { get => labelText; set { labelText = value; Relayout(); } }
        public string LabelAreaWidthTemplate { get => labelTemplate; set { labelTemplate = value; Relayout(); } }
        public int TextEditorWidth { get => editorWidth; set { editorWidth = value; Relayout(); } }

        public void SelectAll() => editor.SelectAll();

        void ShowBanner() => banner.Visible = !string.IsNullOrEmpty(banner.Text) && editor.TextLength == 0 && !editor.Focused;

        int LabelWidth => Theme.LabelWidth(Font, labelText, labelTemplate);

        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); editor.Focus(); }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            editor.BackColor = banner.BackColor = Enabled ? SystemColors.Window : SystemColors.Control;
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            int label = LabelWidth, h = editor.Height;
            editor.SetBounds(label, Math.Max(0, (Height - h) / 2), Math.Max(16, Width - label), h);
            banner.SetBounds(editor.Left + 3, editor.Top + 2, Math.Max(4, editor.Width - 6), Math.Max(4, h - 4));
            banner.BringToFront();
        }

        protected override void OnPaint(PaintEventArgs e) => Theme.Label(e.Graphics, this, labelText, LabelWidth);

        internal override bool TextSetsSize => false;
        internal override bool FillsColumn => false;
        internal override Size GetRibbonSize(int rowHeight, int columnHeight) =>
            new Size(LabelWidth + (editorWidth > 0 ? editorWidth : Math.Max(60, Width - LabelWidth)), Math.Min(rowHeight, Math.Max(22, editor.Height)));

        // Passwords are not kept.
        internal override string SaveState() => editor.UseSystemPasswordChar || editor.PasswordChar != '\0' ? null : Text;
        internal override void LoadState(string state) => Text = state;
    }

    public class NumericUpDown : Control
    {
        readonly System.Windows.Forms.NumericUpDown editor = new System.Windows.Forms.NumericUpDown();
        string labelText, labelTemplate;
        int editorWidth;

        public NumericUpDown()
        {
            TabStop = false;
            editor.ValueChanged += (s, e) => ValueChanged?.Invoke(this, e);
            Forward(editor);
            Controls.Add(editor);
        }

        public event EventHandler ValueChanged;

        public int DecimalPlaces { get => editor.DecimalPlaces; set => editor.DecimalPlaces = value; }
        public decimal Increment { get => editor.Increment; set => editor.Increment = value; }
        public decimal Maximum { get => editor.Maximum; set => editor.Maximum = value; }
        public decimal Minimum { get => editor.Minimum; set => editor.Minimum = value; }
        public decimal Value { get => editor.Value; set => editor.Value = value; }

        public string LabelText { get => labelText; set { labelText = value; Relayout(); } }
        public string LabelAreaWidthTemplate { get => labelTemplate; set { labelTemplate = value; Relayout(); } }
        public int TextEditorWidth { get => editorWidth; set { editorWidth = value; Relayout(); } }

        int LabelWidth => Theme.LabelWidth(Font, labelText, labelTemplate);

        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); editor.Focus(); }

        protected override void OnLayout(LayoutEventArgs e)
        {
            int label = LabelWidth, h = editor.Height;
            editor.SetBounds(label, Math.Max(0, (Height - h) / 2), Math.Max(30, Width - label), h);
        }

        protected override void OnPaint(PaintEventArgs e) => Theme.Label(e.Graphics, this, labelText, LabelWidth);

        internal override bool TextSetsSize => false;
        internal override bool FillsColumn => false;

        // TextEditorWidth is the width of the number; the spin buttons come on top.
        internal override Size GetRibbonSize(int rowHeight, int columnHeight) =>
            new Size(LabelWidth + (editorWidth > 0 ? editorWidth + 24 : Math.Max(50, Width - LabelWidth)), Math.Min(rowHeight, Math.Max(22, editor.Height)));

        internal override string SaveState() => Value.ToString(CultureInfo.InvariantCulture);

        internal override void LoadState(string state)
        {
            if (decimal.TryParse(state, NumberStyles.Number, CultureInfo.InvariantCulture, out var value))
                Value = Math.Max(Minimum, Math.Min(Maximum, value));
        }
    }
}
