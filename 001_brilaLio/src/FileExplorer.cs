/*
 * Hosts a file picker that puts a folder tree beside a file list, with a filter box and a view
 * switcher below the list. Picking a folder or a filter calls PopulateListFromPath, which asks the
 * selected FileType to collect the folder's files into filteredFiles and hands that list to the
 * list view. The last folder, filter string and filter index are kept so the same request is not
 * listed twice. Selecting files enables the folder browser's choice bar, and activating an item
 * completes the choice there. SelectionDone and Choice are read from the folder browser.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics;
using System.IO;
using System.Security.Permissions;
using System.Windows.Forms;
using System.ComponentModel;

using BrightIdeasSoftware;

#endregion


namespace brilaLio
{
    public class FileExplorer : UserControl
    {
        /// <summary>
        /// Folder that the browser opens each time the parent becomes visible.
        /// </summary>
        public string InitialDirectory { get; set; }

        public bool MultiSelect
        {
            get { return fileListView.MultiSelect; }
            set { fileListView.MultiSelect = value; }
        }

        /// <summary>
        /// Full path of the selected file, or an empty string when SelectedObject is null.
        /// </summary>
        public string FileName
        {
            get
            {
                string fileName = string.Empty;
                if (fileListView.SelectedObject != null)
                {
                    FileInfo fi = (FileInfo)fileListView.SelectedObject;
                    fileName = fi.FullName;
                }
                return fileName;
            }
        }
        /// <summary>
        /// Full paths of all selected files, in the order SelectedObjects gives them; the array is
        /// empty when nothing is selected.
        /// </summary>
        public string[] FileNames
        {
            get
            {
                List<string> fileNames = new List<string>();
                foreach (FileInfo f in fileListView.SelectedObjects)
                {
                    fileNames.Add(f.FullName);
                }
                return fileNames.ToArray();
            }
        }

        public string Filter
        {
            get { return filterComboBox.Filter; }
            set { filterComboBox.Filter = value; }
        }

        /// <summary>
        /// Filter string used for the last listing; together with LastDirectory and
        /// LastSelectedIndex it lets PopulateListFromPath skip repeating a listing.
        /// </summary>
        private string LastFilter { get; set; }

        /// <summary>
        /// Subscribers attach directly to the folder browser's event, so they are raised by it
        /// rather than by this control.
        /// </summary>
        public event EventHandler SelectionDone
        {
            add {  folderBrowser.SelectionDone += value; }
            remove { folderBrowser.SelectionDone -= value; }
        }

        public UserChoice Choice
        {
            get { return folderBrowser.Choice; }
        }

        private View View
        {
            get { return fileListView.View; }
            set { fileListView.View = value; }
        }
        /// <summary>
        /// Order of the cycle used by the split button: Details, List, Tile, LargeIcon, then
        /// Details again.
        /// </summary>
        View[] views = { View.Details, View.List, View.Tile, View.LargeIcon };

        private string LastDirectory { get; set; }
        private int LastSelectedIndex { get; set; }

        /// <summary>
        /// InitializeComponent must run first, because the column and button set-up that follows
        /// uses the controls it creates.
        /// </summary>
        public FileExplorer()
        {
            LastDirectory = string.Empty;
            LastFilter = string.Empty;
            // -1 never equals a combo index, so the first listing is never skipped.
            this.LastSelectedIndex = -1;

            this.InitializeComponent();
            this.InitializeColumns();
            this.InitializeViewButtons();

            this.filteredFiles = new List<FileInfo>();
            // Each completed choice records the chosen folder in FolderBrowser.History.
            this.folderBrowser.SelectionDone += (sender, e) => FolderBrowser.History.Add(new RootItem(this.folderBrowser.SelectedFolder, null));
        }


        private List<FileInfo> filteredFiles;

        /// <summary>
        /// A file carrying any one of these attributes is left out of the list.
        /// </summary>
        const FileAttributes disallowedAttrs = FileAttributes.Hidden
            | FileAttributes.System
            | FileAttributes.Device
            | FileAttributes.Temporary
            | FileAttributes.SparseFile
            | FileAttributes.ReparsePoint
            | FileAttributes.Offline
            | FileAttributes.Encrypted;

        /// <summary>
        /// Lists the files of path that match the selected filter. Calls with a null or empty path
        /// are ignored.
        /// </summary>
        private void PopulateListFromPath(string path)
        {
            if (string.IsNullOrEmpty(path))
                return;

            if (path.Equals(LastDirectory, StringComparison.CurrentCultureIgnoreCase)
                && this.Filter.Equals(this.LastFilter, StringComparison.CurrentCultureIgnoreCase)
                && LastSelectedIndex == filterComboBox.SelectedIndex)
            {
                // Setting index 0 here also clears the cached values, so if the combo raises
                // FilterChanged for the change, the folder is listed again with the first filter.
                if (LastSelectedIndex != 0) // Never make sense to refresh if this condition met.
                {
                    LastDirectory = string.Empty;
                    this.LastFilter = string.Empty;
                    LastSelectedIndex = -1;
                    filterComboBox.SelectedIndex = 0;
                }

                return;
            }

            // The cache is updated before searching, so the next identical request is recognised.
            LastDirectory = path;
            this.LastFilter = this.Filter;
            LastSelectedIndex = filterComboBox.SelectedIndex;

            Cursor.Current = Cursors.WaitCursor;
            // SearchIn only appends, so the old results have to be removed first.
            this.filteredFiles.Clear();

            filterComboBox.SelectedFilter.SearchIn(path, disallowedAttrs, this.filteredFiles);

            // The new list has no selection yet, so choosing stays disabled until
            // fileListView_SelectionChanged turns it on.
            folderBrowser.ChoiceBar.SelectionEnabled = false;
            fileListView.SetObjects(this.filteredFiles);
        }

        /// <summary>
        /// Each time the parent is shown again, the folder browser goes back to InitialDirectory.
        /// Any folder picked earlier is dropped. Parent must be set when this runs.
        /// </summary>
        protected override void OnParentVisibleChanged(EventArgs e)
        {
            base.OnParentVisibleChanged(e);

            if (this.Parent.Visible)
                folderBrowser.ChangeCurrentDirectory(this.InitialDirectory);
        }

        /// <summary>
        /// Each button's Tag holds the View it selects; viewButton_Click and RefreshViewsDropDown
        /// read it back.
        /// </summary>
        private void InitializeViewButtons()
        {
            detailsButton.Tag = View.Details;
            listButton.Tag = View.List;
            tilesButton.Tag = View.Tile;
            largeIconsButton.Tag = View.LargeIcon;
            RefreshViewsDropDown();
        }

        private void InitializeColumns()
        {
            // The name column asks the system image list for each file's icon by full path.
            SysImageListHelper helper = new SysImageListHelper(fileListView);

            this.olvColumnFileName.ImageGetter = delegate(object x) { return helper.GetImageIndex(((FileInfo)x).FullName); };

            // Day and time are dropped, so every file written in the same calendar month gets the
            // same group key.
            this.olvColumnFileModified.GroupKeyGetter = delegate(object x)
            {
                DateTime dt = ((FileInfo)x).LastWriteTime;
                return new DateTime(dt.Year, dt.Month, 1); // first day of the month
            };
            this.olvColumnFileModified.GroupKeyToTitleConverter = delegate(object x)
            {
                // Group titles show the full month name and a four-digit year, formatted in the
                // current culture.
                return ((DateTime)x).ToString("MMMM yyyy");
            };

            this.olvColumnFileType.AspectGetter = delegate(object x) { return ShellUtilities.GetFileType(((FileInfo)x).FullName); };
        }

        /// <summary>
        /// Presses only the menu button whose tagged View matches the current view. Every popup
        /// item must be a ToggleButton with a View tag, or the casts throw.
        /// </summary>
        private void RefreshViewsDropDown()
        {
            foreach (Elegant.Ui.ToggleButton btn in popupMenu.Items)
            {
                View thisView = (View)btn.Tag;
                btn.Pressed = (thisView == this.View);
            }
        }

        /// <summary>
        /// Any exception from listing is swallowed, so none escapes this event handler.
        /// </summary>
        private void filterComboBox_FilterChanged(object sender, EventArgs e)
        {
            try
            {
                string path = folderBrowser.SelectedFolder;
                if (!string.IsNullOrEmpty(path))
                {
                    PopulateListFromPath(path);
                }
            }
            catch
            {
            }
        }

        private void folderBrowser_FolderSelectionChanged(object sender, EventArgs e)
        {
            string path = folderBrowser.SelectedFolder;
            if (!string.IsNullOrEmpty(path))
            {
                PopulateListFromPath(path);
            }
            else
            {
                // No folder, as when the initial one doesn't exist: no file of the last one stays
                // to be picked, and picking that folder again lists it anew.
                LastDirectory = string.Empty;
                folderBrowser.ChoiceBar.SelectionEnabled = false;
                fileListView.ClearObjects();
            }
        }

        private void switchViewSplitButton_ButtonClick(object sender, EventArgs e)
        {
            // Moves to the next view and wraps at the end: LargeIcon at index 3 gives (3+1)%4 = 0,
            // which is Details. A view outside the array gives -1, so the next view is Details.
            int i = Array.IndexOf(views, this.View);
            i = (i + 1) % views.Length;
            this.View = views[i];

            this.RefreshViewsDropDown();
        }

        private void viewButton_Click(object sender, EventArgs e)
        {
            Elegant.Ui.ToggleButton btn = (Elegant.Ui.ToggleButton)sender;
            View view = (View)btn.Tag;
            this.View = view;

            this.RefreshViewsDropDown();
        }

        private void fileListView_ItemActivate(object sender, EventArgs e)
        {
            folderBrowser.ChoiceBar.DoSelection();
        }

        private void fileListView_SelectionChanged(object sender, EventArgs e)
        {
            if (this.fileListView.MultiSelect)
            {
                // With several items allowed, the count comes from the base ListView's
                // SelectedItems.
                folderBrowser.ChoiceBar.SelectionEnabled = ((ListView)fileListView).SelectedItems.Count > 0;
            }
            else
            {
                folderBrowser.ChoiceBar.SelectionEnabled = (this.fileListView.SelectedItem != null);
            }
        }

        private void fileListView_KeyUp(object sender, KeyEventArgs e)
        {
            if (this.fileListView.MultiSelect)
            {
                // Only Ctrl+A with no Alt or Shift selects every item.
                if (e.Control && !e.Alt && !e.Shift && e.KeyCode == Keys.A) // Ctrl+A pressed
                {
                    foreach (ListViewItem item in ((ListView)fileListView).Items)
                    {
                        item.Selected = true;
                    }
                }
            }
        }

        /// <summary>
        /// Lays out the children with a 5-pixel margin: the folder tree on the left at full height,
        /// the split button in the bottom-right corner, the filter box between them, and the list
        /// in the space left above. At 900×416 with a 340-wide tree, the list starts at x=350 with
        /// width 545, the button sits at (745, 387), and the list height is 387-5-5 = 377.
        /// </summary>
        private void fileExplorer_Resize(object sender, EventArgs e)
        {
            folderBrowser.Location = new Point(5, 5);
            folderBrowser.Height = this.Height - 5 - 5;

            switchViewSplitButton.Location = new Point(this.Width - 5 - switchViewSplitButton.Width, this.Height - 5 - switchViewSplitButton.Height);

            popupMenu.Width = switchViewSplitButton.Width;

            filterComboBox.Location = new Point(folderBrowser.Right + 5, this.Height - 5 - filterComboBox.Height);
            filterComboBox.Width = switchViewSplitButton.Left-5 - filterComboBox.Left;

            fileListView.Location = new Point(folderBrowser.Right + 5, 5);
            fileListView.Width = this.Width - 5 - fileListView.Left;
            fileListView.Height = switchViewSplitButton.Top - 5 - fileListView.Top;
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileExplorer));
            this.largeImageList = new System.Windows.Forms.ImageList(this.components);
            this.smallImageList = new System.Windows.Forms.ImageList(this.components);
            this.fileListView = new BrightIdeasSoftware.ObjectListView();
            this.olvColumnFileName = new BrightIdeasSoftware.OLVColumn();
            this.olvColumnFileModified = new BrightIdeasSoftware.OLVColumn();
            this.olvColumnFileType = new BrightIdeasSoftware.OLVColumn();
            this.switchViewSplitButton = new Elegant.Ui.SplitButton();
            this.popupMenu = new Elegant.Ui.PopupMenu();
            this.detailsButton = new Elegant.Ui.ToggleButton();
            this.listButton = new Elegant.Ui.ToggleButton();
            this.tilesButton = new Elegant.Ui.ToggleButton();
            this.largeIconsButton = new Elegant.Ui.ToggleButton();
            this.folderBrowser = new FolderBrowser();
            this.filterComboBox = new FileFilterComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.fileListView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu)).BeginInit();
            this.SuspendLayout();
            // 
            // largeImageList
            // 
            this.largeImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.largeImageList.ImageSize = new System.Drawing.Size(32, 32);
            this.largeImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // smallImageList
            // 
            this.smallImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.smallImageList.ImageSize = new System.Drawing.Size(16, 16);
            this.smallImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // fileListView
            // 
            this.fileListView.AllColumns.Add(this.olvColumnFileName);
            this.fileListView.AllColumns.Add(this.olvColumnFileModified);
            this.fileListView.AllColumns.Add(this.olvColumnFileType);
            this.fileListView.AllowColumnReorder = true;
            this.fileListView.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.fileListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.olvColumnFileName,
            this.olvColumnFileModified,
            this.olvColumnFileType});
            this.fileListView.Cursor = System.Windows.Forms.Cursors.Default;
            this.fileListView.EmptyListMsg = "Empty";
            this.fileListView.EmptyListMsgFont = new System.Drawing.Font("Comic Sans MS", 14.25F);
            this.fileListView.FullRowSelect = true;
            this.fileListView.HideSelection = false;
            this.fileListView.LargeImageList = this.largeImageList;
            this.fileListView.Location = new System.Drawing.Point(355, 2);
            this.fileListView.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.fileListView.Name = "fileListView";
            this.fileListView.OwnerDraw = true;
            this.fileListView.ShowCommandMenuOnRightClick = true;
            this.fileListView.ShowGroups = false;
            this.fileListView.ShowItemToolTips = true;
            this.fileListView.Size = new System.Drawing.Size(536, 346);
            this.fileListView.SmallImageList = this.smallImageList;
            this.fileListView.TabIndex = 0;
            this.fileListView.UseCompatibleStateImageBehavior = false;
            this.fileListView.UseHotItem = true;
            this.fileListView.UseTranslucentHotItem = true;
            this.fileListView.View = System.Windows.Forms.View.Details;
            this.fileListView.ItemActivate += new System.EventHandler(this.fileListView_ItemActivate);
            this.fileListView.SelectionChanged += new System.EventHandler(this.fileListView_SelectionChanged);
            this.fileListView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.fileListView_KeyUp);
            // 
            // olvColumnFileName
            // 
            this.olvColumnFileName.AspectName = "Name";
            this.olvColumnFileName.HeaderFont = null;
            this.olvColumnFileName.IsTileViewColumn = true;
            this.olvColumnFileName.Text = "Name";
            this.olvColumnFileName.UseInitialLetterForGroup = true;
            this.olvColumnFileName.Width = 180;
            // 
            // olvColumnFileModified
            // 
            this.olvColumnFileModified.AspectName = "LastWriteTime";
            this.olvColumnFileModified.HeaderFont = null;
            this.olvColumnFileModified.Text = "Modified";
            this.olvColumnFileModified.Width = 130;
            // 
            // olvColumnFileType
            // 
            this.olvColumnFileType.HeaderFont = null;
            this.olvColumnFileType.IsTileViewColumn = true;
            this.olvColumnFileType.Text = "Type";
            this.olvColumnFileType.Width = 180;
            // 
            // switchViewSplitButton
            // 
            this.switchViewSplitButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.switchViewSplitButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.switchViewSplitButton.Id = "b32aedf3-d3ea-4f17-a0a6-830d011dd478";
            this.switchViewSplitButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.switchViewSplitButton.InformativenessFixedLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
            this.switchViewSplitButton.InformativenessMaximumLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
            this.switchViewSplitButton.Location = new System.Drawing.Point(741, 349);
            this.switchViewSplitButton.Name = "switchViewSplitButton";
            this.switchViewSplitButton.Popup = this.popupMenu;
            this.switchViewSplitButton.Size = new System.Drawing.Size(150, 24);
            this.switchViewSplitButton.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(resources.GetObject("switchViewSplitButton.SmallImages.Images"))))});
            this.switchViewSplitButton.TabIndex = 2;
            this.switchViewSplitButton.Text = "Switch View";
            this.switchViewSplitButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.switchViewSplitButton.ButtonClick += new System.EventHandler(this.switchViewSplitButton_ButtonClick);
            // 
            // popupMenu
            // 
            this.popupMenu.Items.AddRange(new System.Windows.Forms.Control[] {
            this.detailsButton,
            this.listButton,
            this.tilesButton,
            this.largeIconsButton});
            this.popupMenu.PlacementMode = ((Elegant.Ui.PopupPlacementMode)(3));
            this.popupMenu.Size = new System.Drawing.Size(150, 100);
            // 
            // detailsButton
            // 
            this.detailsButton.Id = "987a632b-b325-45c8-a0ec-eea0a1f60612";
            this.detailsButton.Location = new System.Drawing.Point(2, 2);
            this.detailsButton.Name = "detailsButton";
            this.detailsButton.Size = new System.Drawing.Size(150, 23);
            this.detailsButton.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(resources.GetObject("detailsButton.SmallImages.Images"))))});
            this.detailsButton.TabIndex = 3;
            this.detailsButton.Text = "     Details     ";
            this.detailsButton.Click += new System.EventHandler(this.viewButton_Click);
            // 
            // listButton
            // 
            this.listButton.Id = "d53aa42a-58e6-4bfc-81d3-4e2c93fe0b14";
            this.listButton.Location = new System.Drawing.Point(2, 25);
            this.listButton.Name = "listButton";
            this.listButton.Size = new System.Drawing.Size(150, 23);
            this.listButton.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(resources.GetObject("listButton.SmallImages.Images"))))});
            this.listButton.TabIndex = 4;
            this.listButton.Text = "     List     ";
            this.listButton.Click += new System.EventHandler(this.viewButton_Click);
            // 
            // tilesButton
            // 
            this.tilesButton.Id = "69d3b64e-7f59-4ddf-baed-9e80b064012f";
            this.tilesButton.Location = new System.Drawing.Point(2, 48);
            this.tilesButton.Name = "tilesButton";
            this.tilesButton.Size = new System.Drawing.Size(150, 23);
            this.tilesButton.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(resources.GetObject("tilesButton.SmallImages.Images"))))});
            this.tilesButton.TabIndex = 5;
            this.tilesButton.Text = "     Tiles     ";
            this.tilesButton.Click += new System.EventHandler(this.viewButton_Click);
            // 
            // largeIconsButton
            // 
            this.largeIconsButton.Id = "dcdad132-0ce4-4779-bb33-7ed8464f0023";
            this.largeIconsButton.Location = new System.Drawing.Point(2, 71);
            this.largeIconsButton.Name = "largeIconsButton";
            this.largeIconsButton.Size = new System.Drawing.Size(150, 23);
            this.largeIconsButton.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(resources.GetObject("largeIconsButton.SmallImages.Images"))))});
            this.largeIconsButton.TabIndex = 6;
            this.largeIconsButton.Text = "     Large Icons     ";
            this.largeIconsButton.Click += new System.EventHandler(this.viewButton_Click);
            // 
            // folderBrowser
            // 
            this.folderBrowser.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.folderBrowser.BackColor = System.Drawing.Color.LightSkyBlue;
            this.folderBrowser.Location = new System.Drawing.Point(8, 2);
            this.folderBrowser.Margin = new System.Windows.Forms.Padding(4);
            this.folderBrowser.Mode = FolderViewMode.SideView;
            this.folderBrowser.Name = "folderBrowser";
            this.folderBrowser.Size = new System.Drawing.Size(340, 368);
            this.folderBrowser.TabIndex = 1;
            this.folderBrowser.FolderSelectionChanged += new System.EventHandler(this.folderBrowser_FolderSelectionChanged);
            // 
            // filterComboBox
            // 
            this.filterComboBox.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.filterComboBox.DrawMode = System.Windows.Forms.DrawMode.Normal;
            this.filterComboBox.DroppedDown = false;
            this.filterComboBox.Editable = false;
            this.filterComboBox.Filter = "All Files|*.*";
            this.filterComboBox.FormatInfo = null;
            this.filterComboBox.FormatString = "";
            this.filterComboBox.FormattingEnabled = false;
            this.filterComboBox.Id = "526a6688-bc9b-4e63-a268-777cacc6a215";
            this.filterComboBox.InformativenessFixedLevel = "Elegant.Ui.ComboBoxInformativenessLevel:ComboBoxWithLabel";
            this.filterComboBox.LabelText = "Filter";
            this.filterComboBox.Location = new System.Drawing.Point(355, 352);
            this.filterComboBox.Name = "filterComboBox";
            this.filterComboBox.Size = new System.Drawing.Size(371, 21);
            this.filterComboBox.Sorted = false;
            this.filterComboBox.TabIndex = 1;
            this.filterComboBox.Text = "All Files";
            this.filterComboBox.TextEditorWidth = 327;
            this.filterComboBox.FilterChanged += new System.EventHandler(this.filterComboBox_FilterChanged);
            // 
            // FileExplorer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.fileListView);
            this.Controls.Add(this.folderBrowser);
            this.Controls.Add(this.switchViewSplitButton);
            this.Controls.Add(this.filterComboBox);
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.Name = "FileExplorer";
            this.Size = new System.Drawing.Size(900, 416);
            this.Resize += new System.EventHandler(this.fileExplorer_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.fileListView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private BrightIdeasSoftware.ObjectListView fileListView;
        private FolderBrowser folderBrowser;
        private BrightIdeasSoftware.OLVColumn olvColumnFileName;
        private BrightIdeasSoftware.OLVColumn olvColumnFileModified;
        private BrightIdeasSoftware.OLVColumn olvColumnFileType;
        private FileFilterComboBox filterComboBox;
        private Elegant.Ui.SplitButton switchViewSplitButton;
        private Elegant.Ui.PopupMenu popupMenu;
        private Elegant.Ui.ToggleButton detailsButton;
        private Elegant.Ui.ToggleButton listButton;
        private Elegant.Ui.ToggleButton tilesButton;
        private Elegant.Ui.ToggleButton largeIconsButton;
        private System.Windows.Forms.ImageList smallImageList;
        private System.Windows.Forms.ImageList largeImageList;

        #endregion
    }
}
