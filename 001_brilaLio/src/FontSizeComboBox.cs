/*
 * An editable font-size combo box built on the hover-tracking base. It offers nine preset point
 * sizes and filters the keys the user types. The remaining members pass straight through to the
 * base properties and keep the designer from serialising them.
 */
using System;
using System.Windows.Forms;
using Elegant.Ui;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms.Design;

namespace brilaLio
{
    internal class FontSizeComboBox : SellanexComboBox
    {
        public FontSizeComboBox()
            : base()
        {
            // Editable, so sizes outside the preset list can be typed.
            Editable = true;

            this.DataSource = new float[] { 12, 18, 24, 36, 48, 72, 96, 120, 144 };
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // The separators come from the current culture, so on a culture that uses a comma as
            // decimal separator a typed ',' is accepted.
            System.Globalization.NumberFormatInfo nfi = System.Globalization.CultureInfo.CurrentCulture.NumberFormat;
            string decimalSeparator = nfi.NumberDecimalSeparator;
            string groupSeparator = nfi.NumberGroupSeparator;

            char keyChar = e.KeyChar;
            string keyText = keyChar.ToString();
            // A key is rejected unless it is a digit, Backspace, or a one-character string equal
            // to the decimal or group separator. Keys pressed with Ctrl or Alt held always pass,
            // so shortcuts still work.
            if (!char.IsDigit(keyChar) && !keyText.Equals(decimalSeparator) && !keyText.Equals(groupSeparator) && keyChar != '\b' && (ModifierKeys & (Keys.Control | Keys.Alt)) == Keys.None)
            {
                // Marking the key handled keeps the character out of the text, and the beep
                // signals the rejection.
                e.Handled = true;
                WinApi.MessageBeep(0);
            }
            // Called for accepted and rejected keys alike; subscribers see rejected keys with
            // Handled already set.
            base.OnKeyPress(e);
        }

        /// <summary>
        /// Hidden from designer serialisation, so the command name is not written into generated
        /// form code.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new string CommandName
        {
            get { return base.CommandName; }
            set { base.CommandName = value; }
        }


        //
        // Summary:
        //     Gets the items of the control.
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new ComboBoxItemCollection Items
        {
            get { return base.Items; }
        }

        //
        // Summary:
        //     Gets or sets the selected item of the control.
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new object SelectedItem
        {
            get
            {
                return base.SelectedItem;
            }
            set
            {
                base.SelectedItem = value;
            }
        }

        //
        // Summary:
        //     Gets or sets the selected value of the control.
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new object SelectedValue
        {
            get
            {
                return base.SelectedValue;
            }
            set
            {
                base.SelectedValue = value;
            }
        }

        //
        // Summary:
        //     Gets or sets the data source of the control.
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new object DataSource
        {
            get { return base.DataSource; }
            set { base.DataSource = value; }
        }
    }
}
