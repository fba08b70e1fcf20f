// Stand-in for the SourceGrid grid library: cell editors. The grid shows an editor's control over
// the edited cell and writes the edited value back through SetCellValue.
using System;
using System.Globalization;
using System.Windows.Forms;
using DevAge.Windows.Forms;

namespace SourceGrid.Cells.Editors
{
	public abstract class EditorBase
	{
		readonly Type valueType;

		protected EditorBase(Type valueType)
		{
			this.valueType = valueType;
		}

		public EditableMode EditableMode { get; set; } = EditableMode.F2Key | EditableMode.DoubleClick;
		public bool EnableEdit { get; set; } = true;
		public bool UseCellViewProperties { get; set; } = true;
		public Cell EditCell { get; private set; }
		public CellContext EditCellContext { get; private set; }

		/// <summary>
		/// This stub stores the new value as given and always returns true; SourceGrid's editor
		/// first checks the value against the editor's rules and returns false, leaving the cell
		/// unchanged, when it is not valid.
		/// </summary>
		public virtual bool SetCellValue(CellContext cellContext, object p_NewValue)
		{
			cellContext.Cell.Value = p_NewValue;
			return true;
		}

		public abstract object GetEditedValue();

		internal abstract Control EditControl { get; }
		internal abstract void ShowValue(object value);

		internal void BeginEdit(CellContext context)
		{
			EditCellContext = context;
			EditCell = context.Cell;
			ShowValue(EditCell.Value);
		}

		internal object ToValueType(object value) => Convert.ChangeType(value, valueType, CultureInfo.CurrentCulture);
	}

	public class TextBox : EditorBase
	{
		public TextBox(Type valueType) : base(valueType)
		{
			Control = new DevAgeTextBox();
		}

		public DevAgeTextBox Control { get; }

		public override object GetEditedValue() => ToValueType(Control.Text);

		internal override Control EditControl => Control;

		internal override void ShowValue(object value)
		{
			Control.Text = value == null ? string.Empty : value.ToString();
			Control.SelectAll();
		}
	}

	public class NumericUpDown : EditorBase
	{
		public NumericUpDown(Type valueType, decimal maximum, decimal minimum, decimal increment) : base(valueType)
		{
			Control = new System.Windows.Forms.NumericUpDown();
			Control.Maximum = maximum;
			Control.Minimum = minimum;
			Control.Increment = increment;
		}

		public System.Windows.Forms.NumericUpDown Control { get; }

		// The number typed so far (clamped to the range), or the control's value while the text is
		// not a number.
		public override object GetEditedValue()
		{
			decimal value;
			if (!decimal.TryParse(Control.Text, NumberStyles.Number, CultureInfo.CurrentCulture, out value))
				value = Control.Value;
			return ToValueType(Math.Max(Control.Minimum, Math.Min(Control.Maximum, value)));
		}

		internal override Control EditControl => Control;

		internal override void ShowValue(object value)
		{
			decimal number = value == null ? Control.Minimum : Convert.ToDecimal(value, CultureInfo.CurrentCulture);
			Control.Value = Math.Max(Control.Minimum, Math.Min(Control.Maximum, number));
			Control.Select(0, Control.Text.Length);
		}
	}
}
