/*
 * Page that runs an ImageConverter over image files listed in the grid, offering image file
 * filters and starting in the user's pictures folder. Each row becomes its source path plus a
 * destination joined under the default output folder, with the Destination column shown so those
 * names are visible.
 */
using System.IO;

namespace brilaLio {
    class ImageToPdfPage : ActionPage<DestinationItem, object> {
        public override string IntroInfo => Properties.Resources.ImageToPdfPageIntroInfo;

        public override FileFormat SourceFormat => FileFormat.Images;

        /// <summary>
        /// The combined Images filter comes first, followed by one filter per image type.
        /// </summary>
        public override FileFormat[] SourceFormats => new FileFormat[] { FileFormat.Images, FileFormat.JpegImages,
            FileFormat.PngImages, FileFormat.BmpImages, FileFormat.IconImages,
            FileFormat.WmfImages, FileFormat.EmfImages, FileFormat.ExifImages, FileFormat.TiffImage };

        public override string InitialDirectory => Helper.MyPicturesDir;

        public ImageToPdfPage() : base(true) {
            visibleColumns.Add(Global.Grid.Destination);
        }

        protected override void InitializeActor() {
            actor = new ImageConverter();
        }

        protected override DestinationItem GetIthActionItem(SellanexGrid grid, int i) {
            return new DestinationItem {
                Source = (string)grid.Source.GetValueAt(i),
                Destination = Path.Combine(Global.MainWindow.DefaultOutputFolder, 
                    (string)grid.Destination.GetValueAt(i))
            };
        }
    }
}
