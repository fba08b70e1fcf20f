using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using Elegant.Ui;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms.Design;

using PdfSharp.Pdf;

namespace brilaLio
{
    // Font Embedding
    [SuppressMessage("Microsoft.Design", "CA1010:CollectionsShouldImplementGenericInterface")]
    internal class FontEmbeddingComboBox : Elegant.Ui.ComboBox
    {
        /// <summary>
        /// Read-only list of every PdfFontEmbedding value, so the selected item is always one of
        /// the enum members.
        /// </summary>
        public FontEmbeddingComboBox()
            : base()
        {
            Editable = false;
            // PDFsharp keeps obsolete aliases that share values, so each value is listed once.
            DataSource = Enum.GetValues(typeof(PdfFontEmbedding)).Cast<PdfFontEmbedding>().Distinct().ToArray();
        }

        /// <summary>
        /// These hidden overrides keep the designer from writing CommandName, items or the data
        /// source into form code, where they would clash with the DataSource set in the
        /// constructor.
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
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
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
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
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
