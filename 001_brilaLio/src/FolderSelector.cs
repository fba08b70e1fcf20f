/*
 * Folder-picking form built like the file selector: a user close only hides it, FolderSelected
 * fires only when the browser reports Select, and results are read through Choice and
 * SelectedFolder. The constructor also seeds the browser history with the recently used folders.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.ObjectModel;

namespace brilaLio
{
    public partial class FolderSelector : Form
    {
        public FolderSelector()
        {
            InitializeComponent();
            FitFolderBrowser();

            ReadOnlyCollection<string> recentFolderList = Global.RecentFiles.QueryFolders();
            foreach (string folderName in recentFolderList)
            {
                RootItem item = new RootItem(folderName, null);
                // History is reached through the FolderBrowser type rather than this instance, so
                // every browser sees the same list and each new selector adds the recent folders
                // to it again.
                FolderBrowser.History.Add(item);
            }
        }

        private void folderBrowser_SelectionDone(object sender, EventArgs e)
        {
            Hide();

            if (FolderSelected != null && folderBrowser.Choice == UserChoice.Select)
                FolderSelected(sender, e);
        }

        private void FolderSelector_FormClosing(object sender, FormClosingEventArgs e)
        {
            e.Cancel = (e.CloseReason == CloseReason.UserClosing);
            Hide();
        }

        private void FitFolderBrowser()
        {
            folderBrowser.Location = new Point(5, 5);
            folderBrowser.Width = Width - 5 - 5 - 20;
            // No Resize handler calls this, so it runs only once, in the constructor, while
            // anchoring handles later resizes.
            folderBrowser.Height = Height - 5 - 5 - 50;
        }

        public event EventHandler FolderSelected;

        public string InitialDirectory
        {
            set { folderBrowser.InitialDirectory = value; }
        }

        public UserChoice Choice
        {
            get { return folderBrowser.Choice; }
        }

        public string SelectedFolder
        {
            get { return folderBrowser.SelectedFolder; }
        }
    }
}
