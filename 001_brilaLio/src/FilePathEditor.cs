/*
 * A grid text editor for an output file name. On entry it shows the name without its extension and
 * disables the ribbon. While typing, on leaving and on validating, it adds the extension if
 * missing, joins the default output folder and checks the result. A name is rejected when it is
 * empty, is nothing once its extension is removed, or matches the row's current value ignoring
 * case. The ribbon comes back only after validation passes.
 */
using System;
using System.ComponentModel;
using System.IO;
using SourceGrid;
using SourceGrid.Cells;
using SourceGrid.Cells.Editors;

namespace brilaLio
{
	class FilePathEditor : TextBox
	{
		#region Members
		/// <summary>
		/// Set on the first Enter and cleared only once a name passes the check. Refocusing after a
		/// failed check therefore does not strip the extension from the typed text again.
		/// </summary>
		bool hasEntered; //Indicates that the editor has entered.

		string extension = String.Empty; //The auto-added extension.
		public string Extension
		{
			set { extension = value; }
			get { return extension; }
		}
		#endregion Members

		#region Constructors
		public FilePathEditor(string ext) : base(typeof(string))
		{
			// A null or empty extension falls back to the PDF extension.
			extension = String.IsNullOrEmpty(ext) ? Global.PdfExt : ext;

			hasEntered = false;

			EditableMode = EditableMode.F2Key | EditableMode.DoubleClick;
			
			//Binds for events.
			Control.Validating += Control_Validating;
			Control.Validated += Control_Validated;
			Control.TextChanged += TextBox_TextChanged;
			Control.Enter += Control_Enter;
			Control.Leave += Control_Leave;
			
			UseCellViewProperties = false;
		}
		#endregion Constructors

		#region Override functions
		private void Control_Enter(object sender, EventArgs e)
		{
			if (hasEntered)
				return;

			hasEntered = true;

			Global.MainWindow.EnableRibbon(false);

			string origText = Control.Text;

			//Pops up the file title only (without extension).
			Control.Text = System.IO.Path.GetFileNameWithoutExtension(origText);
		}

		private static void RegularizeExtension(ref string fileName, string extension)
		{
			// Matched ignoring case. With extension ".pdf", "a.PDF" stays as it is, while "a"
			// becomes "a.pdf".
			if (!fileName.EndsWith(extension, StringComparison.OrdinalIgnoreCase))
				fileName += extension;
		}

		private void Control_Leave(object sender, EventArgs e)
		{
			string newFileName = Control.Text;

			RegularizeExtension(ref newFileName, extension);

			string newFileFullName = System.IO.Path.Combine(Global.MainWindow.DefaultOutputFolder, newFileName);
			if (IsValidFilePath(newFileFullName))
			{
				Control.Text = newFileName;
				hasEntered = false;
			}
			else
			{
				// On failure, focus is pulled back so the name must be corrected before moving on.
				Control.Focus();
			}
		}
		#endregion Override functions

		#region Helper functions
		private bool IsValidFilePath(string fileName)
		{
			if (String.IsNullOrEmpty(fileName) || (Helper.RemoveFileExt(fileName) == String.Empty))
				return false;

			// The row's current value is read from the grid source at the edited cell's row.
			SellanexGridBase<string>.SellanexGridColumnInfo gridSource = Global.Grid.Source;
			Position pos = EditCellContext.Position;

			//Gets existing destination name in this row.
			string oldDest = (string) gridSource.GetValueAt(pos.Row);

			//The regularized destination name should not equal to the old name.
			if (oldDest.Equals(fileName, StringComparison.OrdinalIgnoreCase))
				return false;

			return true;
		}
		#endregion Helper functions

		#region Event handlers
		void TextBox_TextChanged(object sender, EventArgs e)
		{
			string newFilePath = Control.Text;

			RegularizeExtension(ref newFilePath, extension);

			newFilePath = System.IO.Path.Combine(Global.MainWindow.DefaultOutputFolder, newFilePath);

			// Only warns with a balloon and leaves the text as typed. The actual rejection happens
			// in Validating.
			if (!IsValidFilePath(newFilePath))
			{
				Control.ShowBalloon(
					Properties.Resources.BadFileName,
					Properties.Resources.Error,
					NorroRel.Windows.Forms.BalloonIcon.Exclamation);
			}
		}

		void Control_Validating(object sender, CancelEventArgs e)
		{
			string newFileName = Control.Text;

			RegularizeExtension(ref newFileName, extension);

			//Get the full path name.
			string newFileFullName = System.IO.Path.Combine(Global.MainWindow.DefaultOutputFolder, newFileName);
			if (!IsValidFilePath(newFileFullName))
			{
				// Cancelling keeps focus in the editor and skips Validated, so the ribbon stays
				// disabled.
				e.Cancel = true;
			}
			else
			{
				Control.Text = newFileName;
				hasEntered = false;
			}
		}

		void Control_Validated(object sender, EventArgs e)
		{
			Global.MainWindow.EnableRibbon(true);
		}
		#endregion Event handlers
	}
}
