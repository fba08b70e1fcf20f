/*
 * A ribbon page that converts plain-text sources into PDF files, using the page format, font face,
 * size, colour and embedding chosen in its ribbon group. PageOption reads those controls each time
 * it is called and packs them into a TextToPdfOption for the TextConverter actor. Destinations are
 * resolved under the main window's default output folder. Font face, size and colour prefer the
 * value under the mouse over the committed choice, so a hover preview reaches the options and
 * exported clips. ImportActionClip and ExportActionClip round-trip the same settings as attributes
 * of a FormatInfo element.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Elegant.Ui;
using System.Xml;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.Rendering;
using PdfSharp.Pdf;
using PdfSharp.Drawing;
using System.IO;

namespace brilaLio
{
    class TextToPdfPage : ActionPage<DestinationItem, TextToPdfOption>
    {
        #region Controls

        private RibbonGroup FormatInfoGroup;

        private Elegant.Ui.ComboBox PageFormat;

        private FontFamilyComboBox FontFamily;

        private FontSizeComboBox FontSize;

        private FontColorGallery FontColor;

        private FontEmbeddingComboBox FontEmbedding;

        #endregion

        #region UI Options

        System.Drawing.Color hoverColor = System.Drawing.Color.Empty;

        System.Drawing.Color selectedColor = System.Drawing.Color.Black;

        string defaultFontFamily = "Arial";

        /// <summary>
        /// Tries each source in turn: the hovered item, then the selected item, then the item at
        /// SupposedIndex when nothing is selected, and finally a new family built from
        /// defaultFontFamily.
        /// </summary>
        System.Drawing.FontFamily TextFontFamily
        {
            get
            {
                System.Drawing.FontFamily fontFamily = null;

                if (FontFamily.HoveredItem != null)
                {
                    return (System.Drawing.FontFamily)FontFamily.HoveredItem;
                }

                fontFamily = (System.Drawing.FontFamily)FontFamily.SelectedItem;

                if (fontFamily == null && FontFamily.SupposedIndex != -1)
                    fontFamily = (System.Drawing.FontFamily)FontFamily.Items[FontFamily.SupposedIndex];

                if (fontFamily == null)
                    fontFamily = new System.Drawing.FontFamily(defaultFontFamily);

                return fontFamily;
            }
        }

        /// <summary>
        /// Defaults to 12, which is also returned when the text does not parse.
        /// </summary>
        float TextFontSize
        {
            get
            {
                float fontSize = 12;
                if (FontSize.HoveredItem != null)
                {
                    // A hovered size wins over the typed text, so hovering 14 gives 14 even while
                    // the box shows 12. TryParse writes 0 on failure, which is why 12 is assigned
                    // again explicitly.
                    if (!float.TryParse(FontSize.HoveredItem.ToString(), out fontSize)) fontSize = 12;
                }
                else
                {
                    if (!float.TryParse(FontSize.Text, out fontSize)) fontSize = 12;
                }

                return fontSize;
            }
        }

        /// <summary>
        /// The combo is bound to Enum.GetValues in InitializeComponent, so its items are PageFormat
        /// values and the cast holds.
        /// </summary>
        MigraDocCore.DocumentObjectModel.PageFormat Format
        {
            get
            {
                return (MigraDocCore.DocumentObjectModel.PageFormat)PageFormat.SelectedItem;
            }
            set
            {
                PageFormat.SelectedItem = value;
            }
        }

        #endregion

        #region Constructor and Override Methods

        public TextToPdfPage() : base(true)
        {
            this.visibleColumns.Add(Global.Grid.Destination);
        }
        public override FileFormat SourceFormat
        {
            get { return FileFormat.PlainTextFormat; }
        }

        public override bool ActionClipEnabled
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Builds the item for grid row i. Path.Combine puts a relative cell value such as "a.pdf"
        /// inside DefaultOutputFolder, while an absolute path in the cell replaces the folder.
        /// </summary>
        protected override DestinationItem GetIthActionItem(SellanexGrid grid, int i)
        {
            return new DestinationItem
            {
                Source = (string)grid.Source.GetValueAt(i),
                Destination = Path.Combine(Global.MainWindow.DefaultOutputFolder, (string)grid.Destination.GetValueAt(i))
            };
        }

        /// <summary>
        /// A new option object is built on every read from the current control state, including any
        /// hovered values.
        /// </summary>
        protected override TextToPdfOption PageOption
        {
            get 
            {
                return new TextToPdfOption
                {
                    PageFormat = Format, FontName = TextFontFamily.Name, FontSize = new Unit(TextFontSize), FontColor = TextFontColor,
                    FontEmbedding = (PdfFontEmbedding)FontEmbedding.SelectedItem
                };
            }
        }

        /// <summary>
        /// Refreshes the cached colours first, then picks the hover colour if there is one. Only R,
        /// G and B are carried into the MigraDoc colour, so alpha is dropped.
        /// </summary>
        MigraDocCore.DocumentObjectModel.Color TextFontColor
        {
            get
            {
                UpdateFontColor();

                // Color.Empty in hoverColor means nothing in the gallery is hovered.
                System.Drawing.Color c = hoverColor == System.Drawing.Color.Empty ? selectedColor : hoverColor ;
                return new MigraDocCore.DocumentObjectModel.Color(c.R, c.G, c.B);
            }
        }

        /// <summary>
        /// Creates the controls after the base ones; InitializeComponent later configures and adds
        /// these same instances, so they must exist by then.
        /// </summary>
        protected override void NewUpObjects()
        {
            base.NewUpObjects();

            FormatInfoGroup = new RibbonGroup();
            PageFormat = new Elegant.Ui.ComboBox();
            FontFamily = new FontFamilyComboBox();
            FontSize = new FontSizeComboBox();
            FontColor = new FontColorGallery();
            FontEmbedding = new FontEmbeddingComboBox();
        }

        /// <summary>
        /// Layout is suspended while the five controls are added to FormatInfoGroup and configured,
        /// then resumed once at the end.
        /// </summary>
        protected override void InitializeComponent()
        {
            base.InitializeComponent();
            
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FormatInfoGroup)).BeginInit();
            this.FormatInfoGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // FormatInfoGroup
            // 
            this.Controls.Add(this.FormatInfoGroup);
            this.FormatInfoGroup.Controls.Add(this.PageFormat);
            this.FormatInfoGroup.Controls.Add(this.FontFamily);
            this.FormatInfoGroup.Controls.Add(this.FontSize);
            this.FormatInfoGroup.Controls.Add(this.FontEmbedding);
            this.FormatInfoGroup.Controls.Add(this.FontColor);
            this.FormatInfoGroup.DialogLauncherButtonVisible = false;
            this.FormatInfoGroup.Id = "B24F9AA4-B601-4ee6-B8D8-23AA04DD1DA5";
            this.FormatInfoGroup.Location = new System.Drawing.Point(4, 3);
            this.FormatInfoGroup.Name = "TextGroup";
            this.FormatInfoGroup.Size = new System.Drawing.Size(216, 94);
            this.FormatInfoGroup.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Properties.Resources.Text16)});
            this.FormatInfoGroup.TabIndex = 0;
            this.FormatInfoGroup.Text = "Format Info";
            // 
            // PageFormat
            // 
            this.PageFormat.BackColor = System.Drawing.SystemColors.Window;
            this.PageFormat.DrawMode = System.Windows.Forms.DrawMode.Normal;
            this.PageFormat.DataSource = Enum.GetValues(typeof(PageFormat));
            this.PageFormat.DroppedDown = false;
            this.PageFormat.Editable = false;
            this.PageFormat.FormattingEnabled = false;
            this.PageFormat.Id = "CFC46844-5E77-49c5-9FAE-C535386CB97B";
            this.PageFormat.InformativenessMinimumLevel = "Elegant.Ui.ComboBoxInformativenessLevel:ComboBoxWithLabel";
            this.PageFormat.LabelText = "Page Format";
            this.PageFormat.Location = new System.Drawing.Point(86, 0);
            this.PageFormat.Name = "PageFormat";
            this.PageFormat.ScreenTip.Caption = "Page Format";
            this.PageFormat.ScreenTip.Text = "Specify the page format";
            this.PageFormat.Size = new System.Drawing.Size(122, 23);
            this.PageFormat.Sorted = false;
            this.PageFormat.TabIndex = 6;
            this.PageFormat.Text = "Letter";
            this.PageFormat.TextEditorWidth = 80;
            this.FormatInfoGroup.SetVerticallyDistributed(this.PageFormat, true);
            // 
            // FontFamily
            // 
            this.FontFamily.DisplayMember = "Name";
            this.FontFamily.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.FontFamily.DropDownHeight = 210;
            this.FontFamily.DropDownWidth = 300;
            this.FontFamily.DroppedDown = false;
            this.FontFamily.FormattingEnabled = false;
            this.FontFamily.Id = "2A369F4F-328D-4a04-B75F-1FF97A43072E";
            this.FontFamily.Location = new System.Drawing.Point(4, 26);
            this.FontFamily.Name = "FontFamily";
            this.FontFamily.ScreenTip.Caption = "Font";
            this.FontFamily.ScreenTip.Text = "Change the font face";
            this.FontFamily.Size = new System.Drawing.Size(169, 24);
            this.FontFamily.Sorted = false;
            this.FontFamily.TabIndex = 0;
            this.FontFamily.Text = defaultFontFamily;
            this.FontFamily.TextEditorWidth = 150;
            this.FormatInfoGroup.SetFlowBreak(this.FontFamily, true);
            this.FormatInfoGroup.SetVerticallyDistributed(this.FontFamily, true);
            // 
            // FontSize
            // 
            this.FontSize.BackColor = System.Drawing.SystemColors.Window;
            this.FontSize.DrawMode = System.Windows.Forms.DrawMode.Normal;
            this.FontSize.DroppedDown = false;
            this.FontSize.FormattingEnabled = false;
            this.FontSize.Id = "182A7F49-DB0E-43f3-98E7-ED7CD038278E";
            this.FontSize.Location = new System.Drawing.Point(1, 0);
            this.FontSize.Name = "FontSize";
            this.FontSize.ScreenTip.Caption = "Font Size";
            this.FontSize.ScreenTip.Text = "Change the font size";
            this.FontSize.Size = new System.Drawing.Size(125, 23);
            this.FontSize.Sorted = false;
            this.FontSize.TabIndex = 2;
            this.FontSize.Text = "12";
            this.FontSize.TextEditorWidth = 150;
            this.FormatInfoGroup.SetVerticallyDistributed(this.FontSize, true);
            // 
            // FontEmbedding
            // 
            this.FontEmbedding.BackColor = System.Drawing.SystemColors.Window;
            this.FontEmbedding.DrawMode = System.Windows.Forms.DrawMode.Normal;
            this.FontEmbedding.FormattingEnabled = false;
            this.FontEmbedding.Id = "39DCE6D7-DFA4-49f5-9B0F-A1A180C7CBFB";
            this.FontEmbedding.InformativenessMinimumLevel = "Elegant.Ui.ComboBoxInformativenessLevel:ComboBoxWithLabel";
            this.FontEmbedding.LabelText = "Embed";
            this.FontEmbedding.Location = new System.Drawing.Point(86, 0);
            this.FontEmbedding.Name = "FontEmbedding";
            this.FontEmbedding.ScreenTip.Caption = "Font Embedding";
            this.FontEmbedding.ScreenTip.Text = "Change the way how you want to embed the fonts you use";
            this.FontEmbedding.Size = new System.Drawing.Size(122, 23);
            this.FontEmbedding.Sorted = false;
            this.FontEmbedding.TabIndex = 6;
            this.FontEmbedding.Text = "Automatic";
            this.FontEmbedding.TextEditorWidth = 110;
            this.FormatInfoGroup.SetFlowBreak(this.FontEmbedding, true);
            this.FormatInfoGroup.SetVerticallyDistributed(this.FontEmbedding, true);
            // 
            // FontColor
            // 
            this.FontColor.Id = "B28D36D9-3AC6-4c9f-8B08-E629B9A9BC81";
            this.FontColor.Location = new System.Drawing.Point(48, 0);
            this.FontColor.Name = "FontColor";
            this.FontColor.ScreenTip.Caption = "Font Color";
            this.FontColor.ScreenTip.Text = "Change the font color";
            this.FontColor.Text = "Font Color";
            this.FontColor.Size = new System.Drawing.Size(34, 24);
            this.FontColor.TabIndex = 5;
        
            ((System.ComponentModel.ISupportInitialize)(this.FormatInfoGroup)).EndInit();
            this.FormatInfoGroup.ResumeLayout(false);
            this.FormatInfoGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        protected override void InitializeActor()
        {
            this.actor = new TextConverter();
        }

        /// <summary>
        /// Element and attribute names shared by import and export; both must use the same names
        /// for a clip to round-trip.
        /// </summary>
        string formatInfoTag = "FormatInfo";
        string pageFormatAttr = "PageFormat";
        string fontFamilyAttr = "FontFamily";
        string fontSizeAttr = "FontSize";
        string fontColorAttr = "FontColor";
        string fontEmbeddingOptionAttr = "Embed";

        public override void ImportActionClip(XmlElement actionClipNode)
        {
            base.ImportActionClip(actionClipNode);

            // Uses the first FormatInfo element found anywhere under the clip node. Enum.Parse
            // ignores case here and throws if the attribute is empty or names an unknown value.
            XmlElement formatInfoNode = (XmlElement)actionClipNode.GetElementsByTagName(formatInfoTag)[0];
            PageFormat pageFormat = (PageFormat)Enum.Parse(typeof(PageFormat), formatInfoNode.GetAttribute(pageFormatAttr), true);
            Format = pageFormat;
            // Face and size are restored by setting the controls' text rather than their
            // selection.
            FontFamily.Text = formatInfoNode.GetAttribute(fontFamilyAttr);
            FontSize.Text = formatInfoNode.GetAttribute(fontSizeAttr);

            // XColor keeps alpha as a fraction, so it is scaled by 255 and rounded: A = 0.5 gives
            // round(127.5) = 128. R, G and B pass through unchanged.
            XColor xc = Helper.StringToXColor(formatInfoNode.GetAttribute(fontColorAttr));
            // The gallery's selection is dropped, so UpdateFontColor keeps this colour until a new
            // pick.
            selectedColor = System.Drawing.Color.FromArgb((int)Math.Round(xc.A * 255), xc.R, xc.G, xc.B);
            FontColor.ResetSelectedColor();

            // Parsed case-insensitively, like the page format, and then selected in the combo.
            PdfFontEmbedding fontEmbeddingOption =
                (PdfFontEmbedding)Enum.Parse(typeof(PdfFontEmbedding), formatInfoNode.GetAttribute(fontEmbeddingOptionAttr), true);
            FontEmbedding.SelectedItem = fontEmbeddingOption;
        }

        /// <summary>
        /// Writes the values the page would use right now, so a hovered font, size or colour is
        /// saved instead of the committed one. Colour is written as RGB only.
        /// </summary>
        public override void ExportActionClip(XmlElement actionClipNode)
        {
            base.ExportActionClip(actionClipNode);

            XmlElement formatInfoNode = actionClipNode.OwnerDocument.CreateElement(formatInfoTag);
            formatInfoNode.SetAttribute(pageFormatAttr, Format.ToString());
            formatInfoNode.SetAttribute(fontFamilyAttr, TextFontFamily.Name);
            formatInfoNode.SetAttribute(fontSizeAttr, TextFontSize.ToString());
            MigraDocCore.DocumentObjectModel.Color c = TextFontColor;
            formatInfoNode.SetAttribute(fontColorAttr, Helper.RGBToString(c.R, c.G, c.B));
            formatInfoNode.SetAttribute(fontEmbeddingOptionAttr, FontEmbedding.SelectedItem.ToString());

            actionClipNode.AppendChild(formatInfoNode);
        }

        public override string IntroInfo
        {
            get
            {
                return Properties.Resources.TextToPdfPageIntroInfo;
            }
        }

        #endregion

        /// <summary>
        /// hoverColor is copied on every call, even when it is Empty, which clears an old hover.
        /// selectedColor changes only when the gallery holds a non-empty selection, so a colour
        /// loaded by ImportActionClip stays until the user makes a new pick.
        /// </summary>
        void UpdateFontColor()
        {
            hoverColor = FontColor.HoveredColor;
            if (FontColor.SelectedColor != System.Drawing.Color.Empty)
            {
                selectedColor = FontColor.SelectedColor;
            }
        }
    }
}
