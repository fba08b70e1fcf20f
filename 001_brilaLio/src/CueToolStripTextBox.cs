using System.Drawing;
using System.Windows.Forms;

namespace brilaLio
{
	/// <summary>
	/// A tool strip text box that shows a grey hint (CueText) while it is empty and not focused.
	/// The hint is a label laid over the text area, not text in the box, so Text stays empty and
	/// TextChanged is not raised for it; it works without native edit-control messages.
	/// </summary>
	class CueToolStripTextBox : ToolStripTextBox
	{
		readonly Label cueLabel = new Label();

		public CueToolStripTextBox()
		{
			cueLabel.AutoSize = false;
			cueLabel.Dock = DockStyle.Fill;
			cueLabel.TextAlign = ContentAlignment.MiddleLeft;
			cueLabel.ForeColor = SystemColors.GrayText;
			cueLabel.BackColor = TextBox.BackColor;
			cueLabel.Cursor = Cursors.IBeam;
			cueLabel.Visible = false;
			// A click on the hint goes to the box, which hides the hint when it takes focus.
			cueLabel.MouseDown += (sender, e) => TextBox.Focus();
			TextBox.Controls.Add(cueLabel);

			TextBox.TextChanged += (sender, e) => UpdateCue();
			TextBox.GotFocus += (sender, e) => UpdateCue();
			TextBox.LostFocus += (sender, e) => UpdateCue();
			TextBox.FontChanged += (sender, e) => cueLabel.Font = TextBox.Font;
			TextBox.BackColorChanged += (sender, e) => cueLabel.BackColor = TextBox.BackColor;
		}

		public string CueText
		{
			get { return cueLabel.Text; }
			set
			{
				cueLabel.Text = value;
				UpdateCue();
			}
		}

		/// <summary>
		/// Keeps the width it is given. Mono sizes a tool strip text box to its text, which would
		/// shrink an empty box, hint and all, to nothing.
		/// </summary>
		public override Size GetPreferredSize(Size constrainingSize)
		{
			return new Size(Width, base.GetPreferredSize(constrainingSize).Height);
		}

		void UpdateCue()
		{
			cueLabel.Visible = !string.IsNullOrEmpty(cueLabel.Text)
				&& TextBox.TextLength == 0 && !TextBox.Focused;
		}
	}
}
