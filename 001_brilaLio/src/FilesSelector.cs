/*
 * Form around a file explorer control that is hidden rather than destroyed when done, so one
 * instance can be shown again with its settings kept. FilesSelected fires only after the explorer
 * reports a Select choice, and callers then read FileName or FileNames. The explorer is refitted
 * on every resize.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace brilaLio
{
    public partial class FilesSelector : Form
    {
        public FilesSelector()
        {
            InitializeComponent();
            FitFileExplorer();
        }

        private void fileExplorer_SelectionDone(object sender, EventArgs e)
        {
            Hide();

            // A Cancel still hides the form but raises no event.
            if (FilesSelected != null && fileExplorer.Choice == UserChoice.Select)
                FilesSelected(sender, e);
        }

        private void FilesSelector_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only closes started by the user are cancelled and turned into Hide; other close
            // reasons, such as application shutdown, go ahead.
            e.Cancel = (e.CloseReason == CloseReason.UserClosing);
            Hide();
        }

        private void FilesSelector_Resize(object sender, EventArgs e)
        {
            FitFileExplorer();
        }

        private void FitFileExplorer()
        {
            fileExplorer.Location = new Point(5, 5);
            // Subtracts both 5-pixel margins and 20 more; an outer width of 920 gives an explorer
            // 890 wide.
            fileExplorer.Width = Width - 5 - 5 - 20;
            fileExplorer.Height = Height - 5 - 5 - 50;
        }

        public string InitialDirectory
        {
            set { fileExplorer.InitialDirectory = value; }
        }

        public string Filter
        {
            set { fileExplorer.Filter = value; }
        }

        public string FileName
        {
            get { return fileExplorer.FileName; }
        }

        public string[] FileNames
        {
            get { return fileExplorer.FileNames; }
        }

        public bool MultiSelect
        {
            get { return fileExplorer.MultiSelect; }
            set { fileExplorer.MultiSelect = value; }
        }

        public event EventHandler FilesSelected;
    }
}
