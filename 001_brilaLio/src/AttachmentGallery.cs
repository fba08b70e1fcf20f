/*
 * Shows attachment file paths as owner-drawn gallery tiles and hands them back as paths. AddFile
 * stores each path in a GalleryItem's Data, and HasFiles, Files and SelectedFile read the items or
 * that Data back, so Data has to hold a string for the readers to return it. OnDrawItem paints
 * each tile from the same path but shows only a shortened file name, while the tooltip keeps the
 * full path.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Elegant.Ui;

namespace brilaLio
{
    class AttachmentGallery : Gallery
    {
        /// <summary>
        /// true if the gallery has files
        /// </summary>
        public bool HasFiles
        {
            get
            {
                return base.Items.Count > 0;
            }
        }

        /// <summary>
        /// the selected file
        /// </summary>
        public string SelectedFile
        {
            get
            {
                // Returns null when nothing is selected; otherwise it returns the path that
                // AddFile stored.
                GalleryItem item = (GalleryItem)SelectedItem;

                if (item != null)
                    return item.Data as string;
                else
                    return null;
            }
        }

        /// <summary>
        /// return file list in string list object
        /// </summary>
        public List<string> Files
        {
            get
            {
                // A new list is built on each call, in gallery order, so changing the returned
                // list does not change the gallery.
                List<string> files = new List<string>();

                foreach (GalleryItem item in Items)
                    files.Add(item.Data as string);

                return files;
            }
        }

        /// <summary>
        /// the constructor
        /// </summary>
        public AttachmentGallery()
        {
            // Tiles are 100 by 62 pixels with at most three per row, and owner draw hands the
            // painting of every tile to OnDrawItem.
            MaximumItemsInRowCount = 3;
            ItemWidth = 100;
            ItemHeight = 62;

            ItemContentPadding = new System.Windows.Forms.Padding(6);
            ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.OwnerDraw;
            InteractionMode = Elegant.Ui.GalleryInteractionMode.Default;
            InformativenessMinimumLevel = "Elegant.Ui.RibbonGroupGalleryInformativenessLevel:Expanded";
            SmallImages.Images.AddRange(new ControlImage[]{new ControlImage("Normal", Properties.Resources.Attachment16)});
        }
        
        /// <summary>
        /// own draw item
        /// </summary>
        /// <param name="e">Describes the GalleryDrawItemEventArgs that needs to be drawn.</param>
        protected override void OnDrawItem(GalleryDrawItemEventArgs e)
        {
            const string dots = "...";
            
            GalleryItem item = e.Item as GalleryItem;

            string file = item.Data as string;
            string text = Path.GetFileNameWithoutExtension(file);

            // Names longer than 30 characters keep their first 27 and get the dots, so a
            // 35-character name shows as exactly 30 characters.
            if (text.Length > 30)
                text = text.Substring(0, 30 - dots.Length) + dots;
                
            // The white fill covers the whole content area first, so the text is drawn on a clean
            // background.
            using (SolidBrush b = new SolidBrush(Color.White))
                e.Graphics.FillRectangle(b, e.ContentBounds);

            // set TextRenderingHint
            System.Drawing.Text.TextRenderingHint originalTextRenderingHint = e.Graphics.TextRenderingHint;
            // The original hint is restored in finally, so later drawing on the same Graphics
            // keeps its setting even if DrawString throws.
            e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SystemDefault;
            try
            {
                // set rendering option.
                using (StringFormat sf = new StringFormat())
                {
                    sf.Alignment = StringAlignment.Center;
                    sf.LineAlignment = StringAlignment.Center;

                    // draw string.
                    e.Graphics.DrawString(text, SystemFonts.MenuFont, SystemBrushes.WindowText, e.ContentBounds, sf);
                }
            }
            finally
            {
                e.Graphics.TextRenderingHint = originalTextRenderingHint;
            }
        }

        /// <summary>
        /// add a file
        /// </summary>
        /// <param name="file"></param>
        public void AddFile(string file)
        {
            // Paths that do not exist when this is called are dropped without notice; nothing
            // checks for duplicates, so adding a path twice shows two tiles.
            if (!File.Exists(file))
                return;

            GalleryItem item = new GalleryItem();

            item.Data = file;
            item.TooltipText = file;

            base.Items.Add(item);
        }
    }
}
