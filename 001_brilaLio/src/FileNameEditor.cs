/*
 * Text box editor for string cells that cancels validation, keeping the editor open, while the
 * text fails Helper.IsValidFileName.
 */
using System.ComponentModel;

using DevAge.Windows.Forms;
using SourceGrid.Cells.Editors;

namespace brilaLio {
	public class FileNameEditor : TextBox {
		public FileNameEditor() : base(typeof(string)) {
			Control.Validating += Control_Validating;
		}
		void Control_Validating(object sender, CancelEventArgs e) {
			DevAgeTextBox tb = (DevAgeTextBox) sender;
			if (!Helper.IsValidFileName(tb.Text)) {
				e.Cancel = true;
			}
		}
	}
}
