using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;

namespace brilaLio
{
    /// <summary>
    /// Caches shell icons in a ListView's small and large image lists under one shared key, so an
    /// index from one list also fits the other.
    /// </summary>
    public class SysImageListHelper
    {
        protected ListView listView;
        #region Properties
        protected System.Windows.Forms.ImageList.ImageCollection SmallImageCollection
        {
            get
            {
                if (listView != null)
                {
                    return listView.SmallImageList.Images;
                }
                return null;
            }
        }
        protected System.Windows.Forms.ImageList.ImageCollection LargeImageCollection
        {
            get
            {
                if (listView != null)
                {
                    return listView.LargeImageList.Images;
                }
                return null;
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Image lists that already exist are kept. Only missing ones get 16x16 and 32x32 lists.
        /// </summary>
        public SysImageListHelper(ListView listView)
        {
            if (listView.SmallImageList == null)
            {
                listView.SmallImageList = new System.Windows.Forms.ImageList();
                listView.SmallImageList.ImageSize = new Size(16, 16);
            }
            if (listView.LargeImageList == null)
            {
                listView.LargeImageList = new System.Windows.Forms.ImageList();
                listView.LargeImageList.ImageSize = new Size(32, 32);
            }

            this.listView = listView;
        }
        #endregion

        public int GetImageIndex(string path)
        {
            // Check to see if the image collection contains an image
            // for this extension, using the extension as a key.
            string ext = Path.GetExtension(path);
            // if system icon doesn't contain, add one

            string key = Path.HasExtension(path) ? ext : path;
            // Files are keyed by extension, so "a.pdf" and "b.pdf" share the ".pdf" icon. Paths
            // without an extension, such as folders, are keyed by the full path.
            if (SmallImageCollection.ContainsKey(key))
            {
                return SmallImageCollection.IndexOfKey(key);
            }
            try
            {
                // Both lists are added together so their indexes stay in step. Callers use the
                // index from the small list for both.
                SmallImageCollection.Add(key, ShellUtilities.GetFileIcon(path, IconSize.Small));
                LargeImageCollection.Add(key, ShellUtilities.GetFileIcon(path, IconSize.Large));
            }
            catch (System.ArgumentNullException) //if we catch this exception, it means the sysImgList has been set to null.
            {
                return -1;//so we need do nothing 'cause we can't add any item to sysImgList.
            }
            return SmallImageCollection.IndexOfKey(key);
        }
    }
}
