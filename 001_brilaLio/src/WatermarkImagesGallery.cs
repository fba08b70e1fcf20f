/*
 * A gallery of watermark images in two categories: three built-in images from resources and up to
 * nine recently used images read from a folder. GenerateItems builds the shared category objects
 * and item list, so it must run before the first instance: the constructor adds both categories
 * and that list to its Items. Browsing for a file, or calling SetSelectedImage with a path not in
 * the gallery, copies the image into the recent folder under a new name. The copy is inserted
 * first and selected. If nine recent items are already shown, the last one is dropped first.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Elegant.Ui;
using System.IO;
using PdfSharp.Pdf;

namespace brilaLio
{
    internal class WatermarkImagesGallery : Gallery
    {
        /// <summary>
        /// Created in InitializePopupItems and shown in the gallery's popup.
        /// </summary>
        Elegant.Ui.Button BrowseImagesButton;

        // Categories
        protected static GalleryItemCategory BuiltInCategory;
        /// <summary>
        /// Static and shared by all instances; both categories are assigned by GenerateItems.
        /// </summary>
        protected static GalleryItemCategory RecentCategory;

        // Source of data
        static List<GalleryItem> items;

        // image file filter/format
        static FileFormat format = FileFormat.Images;
        /// <summary>
        /// Caps the recent category both when the folder is loaded and when an image is added.
        /// </summary>
        static int maxRecentImageFilesCount = 9;

        /// <summary>
        /// Recounted on each access by matching each item's category name against the recent
        /// category.
        /// </summary>
        protected int RecentImagesCount
        {
            get
            {
                int count = 0;
                foreach (GalleryItem item in this.Items)
                {
                    if (item.CategoryName == RecentCategory.Name)
                        count++;
                }
                return count;
            }
        }

        public Image SelectedImage
        {
            get
            {
                return ExtractImageFromItem(this.SelectedItem);
            }
        }

        public Image HoveredImage
        {
            get
            {
                return ExtractImageFromItem(this.HoveredItem);
            }
        }

        /// <summary>
        /// In design mode only the layout settings apply. Otherwise categories, the browse button
        /// and the items are added, and Items[0] is selected, which is the first built-in image.
        /// </summary>
        public WatermarkImagesGallery(SellanexRibbonPage page)
        {
            MaximumItemsInRowCount = 3;
            this.MinimumItemsInRowCount = 1;
            this.PopupMinimumItemsInRowCount = 4;

            this.ItemContentBackgroundColor = Color.LightSkyBlue;
            this.ItemWidth = 80;
            this.ItemHeight = 60;
            this.ItemContentPadding = new Padding(6);

            if (Elegant.Ui.Control.IsInDesignMode)
                return;

            InitializeItemCategories();
            InitializePopupItems();

            this.Items.AddRange(items.ToArray());
            this.SelectedItem = this.Items[0];
        }

        protected void InitializeItemCategories()
        {
            ItemCategories.AddRange(new GalleryItemCategory[] { BuiltInCategory, RecentCategory });
        }

        protected void InitializePopupItems()
        {
            this.BrowseImagesButton = new Elegant.Ui.Button();
            this.BrowseImagesButton.Id = "d8e63897-3921-4ab6-b17a-e846e00822d5";
            this.BrowseImagesButton.Location = new Point(0, 0);
            this.BrowseImagesButton.Name = "BrowseImagesButton";
            this.BrowseImagesButton.Size = new Size(138, 23);
            this.BrowseImagesButton.SmallImages.Images.AddRange(new ControlImage[] {
                new ControlImage("Normal", Properties.Resources.BrowseImage16)});
            this.BrowseImagesButton.TabIndex = 3;
            this.BrowseImagesButton.Text = "Browse Images";

            this.BrowseImagesButton.Click += new EventHandler(BrowseImagesButton_Click);
            this.Popup.Items.AddRange(new System.Windows.Forms.Control[] { BrowseImagesButton });
        }

        // Generate items of the Gallery Control, must be called before initializing
        public static void GenerateItems()
        {
            // Each call replaces the list and both categories.
            items = new List<GalleryItem>();

            BuiltInCategory = new GalleryItemCategory
                ("BuiltInWatermarkImages", "Built-In", false, true, Properties.Resources.BuiltInImagesCategory);

            // Confidential
            Image imageBuiltIn1 = Properties.Resources.ConfidentialWatermark;
            string infoBuiltIn1 = Helper.GetImageInfo(imageBuiltIn1);
            // The item's data is a path under BuiltInImagesDir, while the image itself comes from
            // resources.
            items.Add(new GalleryItem(Helper.BuiltInImagesDir + "ConfidentialWatermark.png", imageBuiltIn1, null, infoBuiltIn1, BuiltInCategory.Name));

            // Top Secret
            Image imageBuiltIn2 = Properties.Resources.TopSecretWatermark;
            string infoBuiltIn2 = Helper.GetImageInfo(imageBuiltIn2);
            items.Add(new GalleryItem(Helper.BuiltInImagesDir + "TopSecretWatermark.png", imageBuiltIn2, null, infoBuiltIn2, BuiltInCategory.Name));

            // Urgent
            Image imageBuiltIn3 = Properties.Resources.UrgentWatermark;
            string infoBuiltIn3 = Helper.GetImageInfo(imageBuiltIn3);
            items.Add(new GalleryItem(Helper.BuiltInImagesDir + "UrgentWatermark.png", imageBuiltIn3, null, infoBuiltIn3, BuiltInCategory.Name));

            // Recent Images
            FileInfo[] recentImageFiles = Helper.FindFilesInDirectory(Helper.RecentWatermarkImagesDir, format);
            // Sorted with FileInfoComparer before loading, so the cap below keeps the first nine
            // in that order.
            Array.Sort(recentImageFiles, new FileInfoComparer());

            RecentCategory = new GalleryItemCategory
                ("RecentWatermarkImages", "Recently Used", true, true, Properties.Resources.RecentImagesCategory);

            // i counts loaded files, and the loop stops after the ninth. With twelve files only
            // nine are loaded; with none, the recent category starts empty.
            int i = 0;
            foreach (FileInfo recentImageFile in recentImageFiles)
            {
                i++;
                string recentImageFilePath = recentImageFile.FullName;
                Image recentImage = ImageFast.FromFile(recentImageFilePath);
                string recentImageInfo = Helper.GetImageInfo(recentImage);
                items.Add(new GalleryItem(recentImageFilePath, recentImage, null, recentImageInfo, RecentCategory.Name));
                if (i == maxRecentImageFilesCount)
                    break;
            }
        }

        void AddImage(string path)
        {
            GalleryItem item = null;
            if (File.Exists(path))
            {
                // At the cap, Items is scanned from the end and its last recent item is removed,
                // so the count returns to eight before the insert brings it back to nine.
                if (RecentImagesCount == maxRecentImageFilesCount)
                {
                    // Remove last item in "Recent" item category
                    for (int i = this.Items.Count - 1; i >= 0; i--)
                    {
                        GalleryItem checkItem = (GalleryItem)this.Items[i];
                        if (checkItem.CategoryName == RecentCategory.Name)
                        {
                            this.Items.RemoveAt(i);
                            break;
                        }
                    }
                }

                Image image = ImageFast.FromFile(path);
                // The copy gets a new GUID name with the original extension, so "photo.jpg" is
                // stored as a GUID name ending in ".jpg" in the recent folder. The existence check
                // only skips the save if that exact name is already taken.
                string copyToPath = Helper.RecentWatermarkImagesDir + Guid.NewGuid() + Path.GetExtension(path);
                if (!File.Exists(copyToPath))
                    image.Save(copyToPath);

                string infoImage = Helper.GetImageInfo(image);
                // The new item's data is the copy's path, not the path the user chose.
                item = new GalleryItem(copyToPath, image, null, infoImage, RecentCategory.Name);
                // Inserted at index 0, ahead of the built-in items in Items order, then selected
                // and scrolled into view.
                this.Items.Insert(0, item);
                this.SelectedItem = item;
                this.EnsureItemVisible(item);
            }
        }

        void BrowseImagesButton_Click(object sender, EventArgs e)
        {
            // Only the first returned file name is used.
            FilesSelectorWrapper.GetFiles(Helper.MyPicturesDir, format.SimpleFilterString, false,
                delegate(string[] fileNames)
                {
                    AddImage(fileNames[0]);
                });
        }

        Image ExtractImageFromItem(object item)
        {
            // Null or non-gallery items yield null, so both image properties return null when
            // nothing is selected or hovered.
            if (item == null || !(item is GalleryItem))
                return null;

            GalleryItem galleryItem = item as GalleryItem;
            return galleryItem.Image;
        }

        public void SetSelectedImage(string imageFilePath)
        {
            // Paths are compared ordinally, ignoring case; the first match is selected, scrolled
            // into view, and ends the search.
            foreach (GalleryItem item in this.Items)
            {
                string itemPath = (string)item.Data;
                if (itemPath.Equals(imageFilePath, StringComparison.OrdinalIgnoreCase))
                {
                    this.SelectedItem = item;
                    this.EnsureItemVisible(item);
                    return;
                }
            }

            // With no match the file is added as a new recent image; if the file does not exist,
            // AddImage leaves the gallery unchanged.
            AddImage(imageFilePath);
        }
    }
}
