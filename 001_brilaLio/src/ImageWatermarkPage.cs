/*
 * Builds the ribbon page that stamps a chosen picture as a watermark. An image gallery, a scale
 * drop-down and a layout gallery feed the WatermarkImage property. RenderPage draws that image,
 * and PageOption hands it to the base page together with the layout. Selection and scale changes
 * call UpdatePreviewer. NewUpObjects must run before InitializeComponent, and the two action-clip
 * methods save and restore the image name and scale index on one mark element.
 */
using System.Drawing;
using System.Windows.Forms;
using Elegant.Ui;
using brilaLio.Properties;
using PdfSharp.Drawing;
using System.Xml;

namespace brilaLio
{
    internal class ImageWatermarkPage : WatermarkPage
    {
        private RibbonGroup ImageGroup;

        private string imageAttr = "Image";

        private ImageScaleDropDown imageScaleDropDown;

        private string scaleAttr = "Scale";

        private WatermarkImagesGallery WatermarkImages;

        private XImage WatermarkImage
        {
            get
            {
                // The hovered image takes precedence over the selected one, so the preview follows
                // the pointer.
                var image = WatermarkImages.HoveredImage != null ?
                    WatermarkImages.HoveredImage : WatermarkImages.SelectedImage;
                // Index 0 keeps the original size. Any other index multiplies both sides by the
                // ratio and truncates, so a ratio of 0.5 turns a 401×300 image into 200×150.
                if (imageScaleDropDown.SelectedScaleIndex != 0)
                {
                    var scale = imageScaleDropDown.SelectedScaleRatio;
                    var width = (int)(image.Width * scale);
                    var height = (int)(image.Height * scale);
                    image = ImageUtilities.ResizeImage(image, width, height, false);
                }
                // Opacity is applied after scaling, and the image is rebuilt on every read, so
                // RenderPage and PageOption each get a fresh one.
                return SharpHelper.ToXImage(ImageUtilities.Transparentify(image, WatermarkLayout.Opacity));
            }
        }

        /// <summary>
        /// Only a committed selection counts, so hovering over an image does not make the page
        /// ready.
        /// </summary>
        private bool ImageSelected => WatermarkImages.SelectedItem != null;

        public override bool ReadyToAct => base.ReadyToAct && ImageSelected;

        protected override WatermarkOption PageOption => new WatermarkOption
        {
            Element = WatermarkImage,
            Layout = WatermarkLayout
        };

        public override string IntroInfo => Resources.ImageWatermarkPageIntroInfo;

        protected override string DestinationSuffix => ".ImageMark";

        /// <summary>
        /// InitializeComponent configures and adds these objects, so they have to exist before it
        /// runs.
        /// </summary>
        protected override void NewUpObjects()
        {
            base.NewUpObjects();
            ImageGroup = new RibbonGroup();
            WatermarkImages = new WatermarkImagesGallery(this);
            LayoutGallery = new ImageLayoutGallery(this);
        }

        protected override void InitializeComponent()
        {
            base.InitializeComponent();
            BeginInit();
            imageScaleDropDown = new ImageScaleDropDown();
            ImageGroup.BeginInit();
            ImageGroup.SuspendLayout();
            WatermarkImages.BeginInit();
            WatermarkImages.Popup.BeginInit();
            LayoutGroup.SuspendLayout();
            LayoutGallery.BeginInit();
            LayoutGallery.Popup.BeginInit();
            SuspendLayout();
            //
            // ImageGroup
            //
            Controls.Add(ImageGroup);
            Controls.Add(LayoutGroup);
            ImageGroup.Controls.Add(WatermarkImages);
            ImageGroup.Controls.Add(imageScaleDropDown);
            ImageGroup.DialogLauncherButtonVisible = false;
            ImageGroup.Id = "c6e5f708-03d2-4eca-bf1c-50a804381835";
            ImageGroup.Location = new Point(4, 3);
            ImageGroup.Name = "ImageGroup";
            ImageGroup.Size = new Size(49, 0);
            ImageGroup.SmallImages.Images.AddRange(new[]
            {
                new ControlImage("Normal", Resources.Image16),
            });
            ImageGroup.TabIndex = 3;
            ImageGroup.Text = "Image";
            //
            // WatermarkImages
            //
            WatermarkImages.Id = "2b34928d-ecef-4b72-84dc-f9729c89cce4";
            WatermarkImages.ItemContentPadding = new Padding(6);
            WatermarkImages.ItemHeight = 62;
            WatermarkImages.ItemWidth = 80;
            WatermarkImages.Location = new Point(14, 5);
            WatermarkImages.Name = "WatermarkImages";
            WatermarkImages.SmallImages.Images.AddRange(new[]
            {
                new ControlImage("Normal", Resources.ImagesGallery16),
            });
            WatermarkImages.Popup.PlacementMode = PopupPlacementMode.Center;
            WatermarkImages.Popup.Size = new Size(100, 100);
            WatermarkImages.PopupMinimumItemsInRowCount = 3;
            WatermarkImages.Size = new Size(19, 0);
            WatermarkImages.TabIndex = 0;
            WatermarkImages.Text = "Watermark Images Gallery";
            //
            // LayoutGroup
            //
            LayoutGroup.Controls.Add(LayoutGallery);
            LayoutGroup.Controls.SetChildIndex(LayoutGallery, 0);
            //
            // LayoutGallery
            //
            LayoutGallery.Id = "120d46fb-7641-4a83-ad3c-135729461f01";
            LayoutGallery.ItemContentBackgroundColor = Color.LightSkyBlue;
            LayoutGallery.ItemContentPadding = new Padding(6);
            LayoutGallery.ItemHeight = 62;
            LayoutGallery.ItemWidth = 78;
            LayoutGallery.Location = new Point(12, 5);
            LayoutGallery.Name = "LayoutGallery";
            LayoutGallery.Popup.PlacementMode = PopupPlacementMode.Center;
            LayoutGallery.Popup.Size = new Size(100, 100);
            LayoutGallery.Size = new Size(19, 0);
            LayoutGallery.TabIndex = 15;
            LayoutGallery.Text = "Image Layout Gallery";
            //
            // Image Watermark Page
            //
            ImageGroup.EndInit();
            ImageGroup.ResumeLayout(false);
            ImageGroup.PerformLayout();
            WatermarkImages.Popup.EndInit();
            WatermarkImages.EndInit();
            LayoutGroup.ResumeLayout(false);
            LayoutGroup.PerformLayout();
            LayoutGallery.Popup.EndInit();
            LayoutGallery.EndInit();
            EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        protected override void DoBackgroundLoading()
        {
            base.DoBackgroundLoading();
            WatermarkImagesGallery.GenerateItems();
            ImageLayoutGallery.InitializeLayouts();
        }

        protected override void RenderPage(XGraphics gfx)
        {
            SharpHelper.AddImageToXGraphics(gfx, WatermarkImage, WatermarkLayout);
        }

        protected override void InstallEventHandlers()
        {
            base.InstallEventHandlers();
            WatermarkImages.SelectedItemChanged += WatermarkImagesGallery_SelectedItemChanged;
            WatermarkImages.HoveredItemChanged += Gallery_HoveredItemChanged;
            imageScaleDropDown.SelectedIndexChanged += (sender, e) => { UpdatePreviewer(); };
        }

        private void WatermarkImagesGallery_SelectedItemChanged(object sender, GallerySelectedItemChangedEventArgs e)
        {
            UpdatePreviewer();
        }

        public override void UpdatePage()
        {
            // Does nothing until the controls are built. The layout group stays disabled while the
            // window is busy or no image is selected.
            if (!componentsInitialized) return;
            var ready = !Global.MainWindow.IsBusy;
            Helper.EnableControl(WatermarkImages, ready);
            layoutGroupEnabled = ready && ImageSelected;
            base.UpdatePage();
        }

        #region Import/Export ActionClip Methods

        public override void ImportActionClip(XmlElement actionClipNode)
        {
            base.ImportActionClip(actionClipNode);
            var markNode =
                (XmlElement)actionClipNode.GetElementsByTagName(markTag)[0];
            var imageName = markNode.GetAttribute(imageAttr);
            WatermarkImages.SetSelectedImage(imageName);
            var scaleIndex = 0;
            // TryParse writes 0 on failure, so a missing or non-numeric Scale attribute leaves
            // index 0 and the image keeps its original size.
            int.TryParse(markNode.GetAttribute(scaleAttr), out scaleIndex);
            imageScaleDropDown.SelectedScaleIndex = scaleIndex;
        }

        public override void ExportActionClip(XmlElement actionClipNode)
        {
            base.ExportActionClip(actionClipNode);
            var markNode = actionClipNode.OwnerDocument.CreateElement(markTag);
            // Needs a selected image. The item's Data holds the name that ImportActionClip later
            // passes to SetSelectedImage.
            var selectedItem = (GalleryItem)WatermarkImages.SelectedItem;
            var imageName = (string)selectedItem.Data;
            markNode.SetAttribute(imageAttr, imageName);
            markNode.SetAttribute(scaleAttr, imageScaleDropDown.SelectedScaleIndex.ToString());
            actionClipNode.AppendChild(markNode);
        }

        #endregion

        protected override void InitializeActor()
        {
            actor = new ImageWatermarker();
        }
    }
}
