/*
 * Builds the ribbon page that stamps text as a watermark. It combines a text box, font family and
 * size combo boxes, a colour gallery, an embedding choice and a layout gallery. Each read of
 * WaterText gathers their current values, with hovered items overriding selected ones, and turns
 * them into a Text carrying a PdfSharp XFont. RenderPage draws that Text, and PageOption passes it
 * to the base page with the layout. Enabling the font controls and page readiness both depend on
 * whether any text exists. ImportActionClip and ExportActionClip store the text settings as
 * attributes of one mark element.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Elegant.Ui;
using brilaLio.Properties;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using XFont = PdfSharp.Drawing.XFont;
using Color = System.Drawing.Color;
using System.Xml;


namespace brilaLio
{
    internal class TextWatermarkPage : WatermarkPage
    {
        private RibbonGroup TextGroup;

        /// <summary>
        /// Color.Empty means nothing is hovered. The value is refreshed from the gallery on every
        /// read of WatermarkFontColor.
        /// </summary>
        private Color hoverColor = Color.Empty;

        /// <summary>
        /// Holds the last committed colour, which is black until the gallery or an imported clip
        /// sets it. Its alpha is never used, because WatermarkFontColor rebuilds alpha from
        /// opacity.
        /// </summary>
        private Color selectedColor = Color.Black;

        private string defaultFontFamily = "Arial";

        private string waterTextAttr = "WaterText";

        private string fontFamilyAttr = "FontFamily";

        private string fontSizeAttr = "FontSize";

        private string fontColorAttr = "FontColor";

        private string fontEmbeddingOptionAttr = "Embed";

        private HoverSelectionTextBox WaterString;

        private FontFamilyComboBox FontFamily;

        private FontSizeComboBox FontSize;

        private FontColorGallery FontColor;

        private FontEmbeddingComboBox FontEmbedding;

        private System.Drawing.FontFamily WatermarkFontFamily
        {
            get
            {
                System.Drawing.FontFamily result = null;
                // The family is looked up in this order: hovered item, selected item, the item at
                // SupposedIndex, and finally a new Arial family.
                if (FontFamily.HoveredItem != null)
                {
                    return (System.Drawing.FontFamily)FontFamily.HoveredItem;
                }
                result = (System.Drawing.FontFamily)FontFamily.SelectedItem;
                if (result == null && FontFamily.SupposedIndex != -1)
                {
                    result = (System.Drawing.FontFamily)FontFamily.Items[FontFamily.SupposedIndex];
                }
                if (result == null)
                {
                    result = new System.Drawing.FontFamily(defaultFontFamily);
                }
                return result;
            }
        }

        private float WatermarkFontSize
        {
            get
            {
                // If the text cannot be parsed, the size is 12.
                float result = 12f;
                if (FontSize.HoveredItem != null)
                {
                    // TryParse leaves result at 0 when it fails, so 12 has to be written back. A
                    // hovered size entry wins over the typed text.
                    if (!float.TryParse(FontSize.HoveredItem.ToString(), out result)) result = 12f;
                    return result;
                }
                if (!float.TryParse(FontSize.Text, out result)) result = 12f;
                return result;
            }
        }

        private Text WaterText
        {
            get
            {
                Text text = new Text();
                text.String = WaterString.Text;
                // Empty text becomes a single space, so exporting an empty box writes a lone space
                // instead of an empty attribute.
                if (string.IsNullOrEmpty(text.String))
                {
                    text.String = " ";
                }
                text.Color = WatermarkFontColor;
                System.Drawing.FontFamily family = WatermarkFontFamily;
                float size = WatermarkFontSize;
                XFontStyleEx style = Helper.GetAvailableFontStyle(family);
                PdfFontEmbedding embedding = (PdfFontEmbedding)FontEmbedding.SelectedItem;
                XPdfFontOptions options = new XPdfFontOptions(embedding);
                XFont font = null;
                try
                {
                    // If the XFont constructor throws for the chosen family, it retries with Arial
                    // using the same size, style and embedding.
                    font = new XFont(family.Name, size, style, options);
                }
                catch
                {
                    font = new XFont(defaultFontFamily, size, style, options);
                }
                text.Font = font;
                return text;
            }
        }

        protected override WatermarkOption PageOption => new WatermarkOption
        {
            Element = WaterText,
            Layout = WatermarkLayout
        };

        private XColor WatermarkFontColor
        {
            get
            {
                // Syncs hoverColor and selectedColor from the gallery first, so a hovered colour
                // shows up immediately.
                UpdateWatermarkFontColor();
                Color gdiColor = hoverColor == Color.Empty ? selectedColor : hoverColor;
                // Alpha comes from the layout opacity, not from the chosen colour. An opacity of
                // 0.5 gives 127.5, which Math.Round turns into 128.
                int alpha = (int)Math.Round(WatermarkLayout.Opacity * 255f);
                return XColor.FromArgb(alpha, gdiColor.R, gdiColor.G, gdiColor.B);
            }
        }

        protected bool HasText => !string.IsNullOrEmpty(WaterString.Text);

        public override bool ReadyToAct => base.ReadyToAct && HasText;

        public override string IntroInfo => Resources.TextWatermarkPageIntroInfo;

        protected override string DestinationSuffix => ".TextMark";

        protected override void NewUpObjects()
        {
            base.NewUpObjects();
            TextGroup = new RibbonGroup();
            WaterString = new HoverSelectionTextBox();
            FontFamily = new FontFamilyComboBox();
            FontSize = new FontSizeComboBox();
            FontColor = new FontColorGallery();
            FontEmbedding = new FontEmbeddingComboBox();
            LayoutGallery = new TextLayoutGallery(this);
        }

        protected override void InitializeComponent()
        {
            base.InitializeComponent();
            BeginInit();
            TextGroup.BeginInit();
            TextGroup.SuspendLayout();
            LayoutGroup.SuspendLayout();
            LayoutGallery.BeginInit();
            LayoutGallery.Popup.BeginInit();
            SuspendLayout();
            //
            // TextGroup
            //
            Controls.Add(TextGroup);
            Controls.Add(LayoutGroup);
            TextGroup.Controls.Add(WaterString);
            TextGroup.Controls.Add(FontFamily);
            TextGroup.Controls.Add(FontSize);
            TextGroup.Controls.Add(FontEmbedding);
            TextGroup.Controls.Add(FontColor);
            TextGroup.DialogLauncherButtonVisible = false;
            TextGroup.Id = "41142d5a-3a6b-4a47-a1da-72ac769c80d7";
            TextGroup.Location = new Point(4, 3);
            TextGroup.Name = "TextGroup";
            TextGroup.Size = new Size(216, 94);
            TextGroup.SmallImages.Images.AddRange(new[]
            {
                new ControlImage("Normal", Resources.Text16)
            });
            TextGroup.TabIndex = 0;
            TextGroup.Text = "Text";
            //
            // WaterString
            //
            WaterString.BannerText = "Watermark Text Goes Here";
            WaterString.Id = "ff4efc4c-5e24-45c5-9ec8-2fb1a3f3319b";
            WaterString.Location = new Point(4, 2);
            WaterString.Name = "WaterString";
            WaterString.ScreenTip.Caption = "Watermark Text";
            WaterString.ScreenTip.Text = "Change the text of the watermark";
            WaterString.Size = new Size(169, 24);
            WaterString.TabIndex = 1;
            WaterString.TextEditorWidth = 163;
            TextGroup.SetVerticallyDistributed(WaterString, true);
            //
            // FontFamily
            //
            FontFamily.DisplayMember = "Name";
            FontFamily.DrawMode = DrawMode.OwnerDrawFixed;
            FontFamily.DropDownHeight = 210;
            FontFamily.DropDownWidth = 300;
            FontFamily.DroppedDown = false;
            TextGroup.SetFlowBreak(FontFamily, true);
            FontFamily.FormattingEnabled = false;
            FontFamily.Id = "c413ac3f-89f2-4cbc-931c-500390089ca7";
            FontFamily.Location = new Point(4, 26);
            FontFamily.Name = "FontFamily";
            FontFamily.ScreenTip.Caption = "Font";
            FontFamily.ScreenTip.Text = "Change the font face";
            FontFamily.Size = new Size(169, 24);
            FontFamily.Sorted = false;
            FontFamily.TabIndex = 0;
            FontFamily.Text = "Arial";
            FontFamily.TextEditorWidth = 150;
            TextGroup.SetVerticallyDistributed(FontFamily, true);
            //
            // FontSize
            //
            FontSize.BackColor = SystemColors.Window;
            FontSize.DrawMode = DrawMode.Normal;
            FontSize.DroppedDown = false;
            FontSize.FormattingEnabled = false;
            FontSize.Id = "d6d3fe9d-7fbc-4b17-8947-7324b1388fcf";
            FontSize.Location = new Point(1, 0);
            FontSize.Name = "FontSize";
            FontSize.ScreenTip.Caption = "Font Size";
            FontSize.ScreenTip.Text = "Change the font size";
            FontSize.Size = new Size(125, 23);
            FontSize.Sorted = false;
            FontSize.TabIndex = 2;
            FontSize.Text = "36";
            FontSize.TextEditorWidth = 106;
            TextGroup.SetVerticallyDistributed(FontSize, true);
            //
            // FontEmbedding
            //
            FontEmbedding.BackColor = SystemColors.Window;
            FontEmbedding.DrawMode = DrawMode.Normal;
            FontEmbedding.DroppedDown = false;
            FontEmbedding.FormatInfo = null;
            FontEmbedding.FormatString = "";
            FontEmbedding.FormattingEnabled = false;
            FontEmbedding.Id = "7b617cbd-dded-4832-86ae-8cad45bd7a4f";
            FontEmbedding.InformativenessMinimumLevel = "Elegant.Ui.ComboBoxInformativenessLevel:ComboBoxWithLabel";
            FontEmbedding.LabelText = "Embed";
            FontEmbedding.Location = new Point(86, 0);
            FontEmbedding.Name = "FontEmbedding";
            FontEmbedding.ScreenTip.Caption = "Font Embedding";
            FontEmbedding.ScreenTip.Text = "Change how you want to embed the fonts you use";
            FontEmbedding.Size = new Size(122, 23);
            FontEmbedding.Sorted = false;
            FontEmbedding.TabIndex = 6;
            FontEmbedding.Text = "Automatic";
            FontEmbedding.TextEditorWidth = 66;
            TextGroup.SetVerticallyDistributed(FontEmbedding, true);
            //
            // FontColor
            //
            FontColor.Id = "92cca1ce-b1ec-4f2f-8f38-19ed2ee60276";
            FontColor.Location = new Point(48, 0);
            FontColor.Name = "FontColor";
            FontColor.ScreenTip.Caption = "Font Color";
            FontColor.ScreenTip.Text = "Change the font color";
            FontColor.Text = "Font Color";
            FontColor.Size = new Size(34, 24);
            FontColor.TabIndex = 5;
            //
            // LayoutGroup
            //
            LayoutGroup.Controls.Add(LayoutGallery);
            LayoutGroup.Controls.SetChildIndex(LayoutGallery, 0);
            //
            // LayoutGallery
            //
            LayoutGallery.Id = "6f35ad47-8635-472a-98b2-9b7b2794b6e2";
            LayoutGallery.ItemContentBackgroundColor = Color.LightSkyBlue;
            LayoutGallery.ItemContentPadding = new Padding(6);
            LayoutGallery.ItemHeight = 62;
            LayoutGallery.ItemWidth = 78;
            LayoutGallery.Location = new Point(4, 5);
            LayoutGallery.MaximumItemsInRowCount = 3;
            LayoutGallery.MinimumItemsInRowCount = 1;
            LayoutGallery.Name = "Text Layout Gallery";
            LayoutGallery.Popup.PlacementMode = PopupPlacementMode.Center;
            LayoutGallery.Popup.Size = new Size(100, 100);
            LayoutGallery.PopupMinimumItemsInRowCount = 5;
            LayoutGallery.Size = new Size(19, 66);
            LayoutGallery.TabIndex = 15;
            LayoutGallery.Text = "Text Layout Gallery";
            //
            // Text Watermark Page
            //
            TextGroup.EndInit();
            TextGroup.ResumeLayout(false);
            TextGroup.PerformLayout();
            LayoutGallery.Popup.EndInit();
            LayoutGallery.EndInit();
            LayoutGroup.ResumeLayout(false);
            LayoutGroup.PerformLayout();
            EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        protected override void DoBackgroundLoading()
        {
            base.DoBackgroundLoading();
            TextLayoutGallery.InitializeLayouts();
        }

        protected override void InitializeActor()
        {
            actor = new TextWatermarker();
        }

        protected override void RenderPage(XGraphics gfx)
        {
            SharpHelper.AddTextToXGraphics(gfx, WaterText, WatermarkLayout);
            SharpHelper.OptimizeMemoryUsage();
        }

        protected override void InstallEventHandlers()
        {
            base.InstallEventHandlers();
            FontFamily.SelectedIndexChanged += WatermarkChanged;
            FontFamily.HoveredItemChanged += WatermarkChanged;
            FontFamily.SupposedIndexChanged += WatermarkChanged;
            // Text changes also refresh the page and the action group, because HasText gates both
            // the font controls and ReadyToAct.
            WaterString.TextChanged += (sender, e) =>
            {
                UpdatePage();
                UpdatePreviewer();
                Global.MainWindow.UpdateActionGroup();
            };
            FontSize.TextEditor.TextChanged += WatermarkChanged;
            FontSize.HoveredItemChanged += WatermarkChanged;
            FontColor.SelectedColorChanged += WatermarkChanged;
            FontColor.HoveredColorChanged += WatermarkChanged;
        }

        public override void UpdatePage()
        {
            // The font, colour, embedding and layout controls are enabled only when the window is
            // idle and text has been typed. The text box stays enabled, so text can always be
            // entered.
            if (!componentsInitialized) return;
            var ready = !Global.MainWindow.IsBusy;
            Helper.EnableControl(WaterString, ready);
            Helper.EnableControl(FontFamily, ready && HasText);
            Helper.EnableControl(FontSize, ready && HasText);
            Helper.EnableControl(FontEmbedding, ready && HasText);
            Helper.EnableControl(FontColor, ready && HasText);
            layoutGroupEnabled = ready && HasText;
            base.UpdatePage();
        }

        #region Import/Export ActionClip Methods

        public override void ImportActionClip(XmlElement actionClipNode)
        {
            base.ImportActionClip(actionClipNode);
            var markNode = (XmlElement)actionClipNode.GetElementsByTagName(markTag)[0];
            WaterString.Text = markNode.GetAttribute(waterTextAttr);
            FontFamily.Text = markNode.GetAttribute(fontFamilyAttr);
            FontSize.Text = markNode.GetAttribute(fontSizeAttr);
            var fontColor = Helper.StringToXColor(markNode.GetAttribute(fontColorAttr));
            // Stored as the selected colour, and the gallery's selection is dropped, so
            // WatermarkFontColor uses it until a new pick.
            selectedColor = System.Drawing.Color.FromArgb((int)Math.Round(fontColor.A * 255), fontColor.R, fontColor.G, fontColor.B);
            FontColor.ResetSelectedColor();
            // Parses the embedding name case-insensitively. It must name a PdfFontEmbedding value,
            // or Enum.Parse throws.
            var option = (PdfFontEmbedding)Enum.Parse(typeof(PdfFontEmbedding),
                                                           markNode.GetAttribute(fontEmbeddingOptionAttr), true);
            FontEmbedding.SelectedItem = option;
        }

        public override void ExportActionClip(XmlElement actionClipNode)
        {
            base.ExportActionClip(actionClipNode);
            var markNode = actionClipNode.OwnerDocument.CreateElement(markTag);
            // WaterText is rebuilt for each attribute. The family written is the one actually in
            // use, so it is Arial if the chosen font failed to load, and the colour carries the
            // opacity-derived alpha.
            markNode.SetAttribute(waterTextAttr, WaterText.String);
            markNode.SetAttribute(fontFamilyAttr, WaterText.Font.FontFamily.Name);
            markNode.SetAttribute(fontSizeAttr, WaterText.Font.Size.ToString());
            markNode.SetAttribute(fontColorAttr, Helper.XColorToString(WaterText.Color));
            markNode.SetAttribute(fontEmbeddingOptionAttr, FontEmbedding.SelectedItem.ToString());
            actionClipNode.AppendChild(markNode);
        }

        #endregion

        private void UpdateWatermarkFontColor()
        {
            hoverColor = FontColor.HoveredColor;
            // The hover colour is copied every time, so it returns to Empty once nothing is
            // hovered. selectedColor changes only when the gallery holds a real selection.
            if (FontColor.SelectedColor != Color.Empty) selectedColor = FontColor.SelectedColor;
        }
    }
}
