using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using CodeProject.SystemHotkey;
using Elegant.Ui;
using KNotifier;
using Jalletra.UI;
using Timer = System.Windows.Forms.Timer;
using Control = System.Windows.Forms.Control;
using Resources = brilaLio.Properties.Resources;

namespace brilaLio
{
    internal partial class MainForm : Form
    {
        #region Static fields Block
        /// <summary>
        ///     The cancel action.
        /// </summary>
        private static bool cancelAction = false;
        #endregion

        #region Fields Block
        private readonly TextureGlyph office2010TPBackgroundGlyph =
               new TextureGlyph("Office2010TPBackground",
                          null, Padding.Empty, Color.FromArgb(0xe8, 0xea, 0xec));
        private bool tabPageChanging = true;
        private SellanexRibbonPage currentPage;
        private SellanexRibbonPage previousPage;
        private Collection<RibbonGroup> commonGroups =
            new Collection<RibbonGroup>();
        private bool firstMinimize = true;
        private WorkStatus status = WorkStatus.Idle;
        private ExtendedPanel actionClipsPanel;
        private ActionClipsManager actionClipsManager;
        private Recent recents;
        #endregion

        #region Constructors Block
        /// <summary>
        /// Initializes a new instance of the <see cref="MainForm"/> class. 
        /// </summary>
        public MainForm()
        {
            // Initialize the Mdi Renderer
            ToolStripManager.Renderer = new EasyRenderer.EasyRender();
            Global.MainWindow = this;
            // Automatic loading is turned off before the controls are created, and state is loaded
            // explicitly right after InitializeComponent. That way the restored values land on
            // controls that already exist.
            PersistentStateManager.
                LoadStateAutomaticallyFromIsolatedStorageForDomain = false;
            // The common groups must be built before InitializeComponent and before
            // LoadCommonControls, which adds these same group instances to the current page.
            this.InitializeCommonGroups();
            this.InitializeComponent();
            PersistentStateManager.LoadFromIsolatedStorageForDomain();

            // Initialize additional sellanex controls
            if (!this.Ribbon.QuickAccessToolbarControls.Contains(
                SellanexApplicationMenu.AddFilesButton))
            {
                this.Ribbon.QuickAccessToolbarControls.
                    Add(SellanexApplicationMenu.AddFilesButton);
            }

            if (!this.Ribbon.QuickAccessToolbarControls.Contains(
                SellanexApplicationMenu.AddFolderButton))
            {
                this.Ribbon.QuickAccessToolbarControls.
                    Add(SellanexApplicationMenu.AddFolderButton);
            }

            // Install the command handlers
            this.InstallHandlers();

            // Must match Ribbon.CurrentTabPage set in the designer, otherwise the first
            // TabPage_Change call would not see a change.
            this.currentPage = this.ImageToPdfPage;
            this.previousPage = null;
            // Attaches the shared Move, Options and Action groups to the starting page. They are
            // moved to the new page on every tab change.
            this.LoadCommonControls();
            this.KeyPreview = true;
            this.UpdateActionClipsPanel();
        }
        #endregion

        #region Event Handling
        #region Event Invocation
        /// <summary>
        /// The on load.
        /// </summary>
        /// <param name="e">
        /// The e.
        /// </param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            this.Grid.Load();
        }

        /// <summary>
        /// The on shown.
        /// </summary>
        /// <param name="e">
        /// The e.
        /// </param>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            this.CloseSplashScreen();

            this.ShowMainWindow();
            this.ShowTip();
            this.AssignHotkeys();

            // tabPageChanging starts true and is only cleared here, so code reading
            // TabPageChanging treats all startup work as part of a page change.
            this.tabPageChanging = false;

            // Actor events are wired only once the window is shown. Their handlers marshal to the
            // UI thread with Invoke, which needs a window handle.
            SellanexRibbonPage.InstallHandlersForActor(
                this.Actor_ItemStarted,
                this.Actor_ItemFinished,
                this.Actor_AllItemsFinished);

            // The update check callback may run on another thread. ShowNotification marshals
            // itself, so no Invoke is needed here.
            AutoUpdater.StartUpdate(
                releaseNotesUrl =>
                    {
                        string text =
                            "New version available. " + Environment.NewLine +
                            "Click this message to download.";

                        ShowNotification(text,
                                         delegate
                                             {
                                                 Helper.OpenUrl(releaseNotesUrl);
                                             });
                    });
        }

        /// <summary>
        /// The on form closing.
        /// </summary>
        /// <param name="e">
        /// The e.
        /// </param>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);

            // While a job runs, a user close only hides the window to the tray, so the background
            // job is not torn down. Closes for any other reason, such as Windows shutting down,
            // always go through.
            if (e.CloseReason == CloseReason.UserClosing && this.IsBusy)
            {
                e.Cancel = true;
                // Mono gives the focus back to the last active control when the window shows
                // again, and fails on one hidden meanwhile, so the grid takes it first.
                this.ActiveControl = this.Grid;
                this.Hide();

                this.ShowMinimizeNotification();
            }
            else
            {
                // Explicitly clears a cancel that base handlers or other subscribers may have set,
                // so non-busy closes always proceed.
                e.Cancel = false;
            }
        }

        /// <summary>
        /// The on form closed.
        /// </summary>
        /// <param name="e">
        /// The e.
        /// </param>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);

            // Persists state only after the form has really closed, not on a close that was turned
            // into a hide.
            this.Save();
        }

        /// <summary>
        /// The exit tool strip menu item_ click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void ExitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Exit from the tray menu is ignored while busy. UpdateNotifyIconMenu also disables
            // that item for the same state.
            if (this.IsBusy)
            {
                return;
            }

            // Closes as File > Exit does: Mono's Application.Exit skips FormClosed, which saves.
            this.Exit();
        }

        /// <summary>
        /// The show tool strip menu item_ click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void ShowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ShowMainWindow();
        }

        /// <summary>
        /// The notify icon_ click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void NotifyIcon_Click(object sender, MouseEventArgs e)
        {
            // Show the main window to front on double click
            if (e.Button == MouseButtons.Left)
            {
                this.ShowToolStripMenuItem_Click(sender, e);
            }
        }

        /// <summary>
        /// The ribbon_ current tab page changing.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void Ribbon_CurrentTabPageChanging(
            object sender, CancelEventArgs e)
        {
            // Blocks tab switches while a job runs, because the common groups and grid columns
            // belong to the current page.
            e.Cancel = this.IsBusy;
        }

        /// <summary>
        /// The tab page_ changed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void TabPage_Change(object sender, EventArgs e)
        {
            // A tab change always collapses an expanded action clips panel, even when the same
            // page is reselected.
            if (this.actionClipsPanel != null &&
                this.actionClipsPanel.State == ExtendedPanelState.Expanded)
            {
                this.actionClipsPanel.Collapse();
            }

            if (this.currentPage == this.Ribbon.CurrentTabPage)
            {
                return;
            }
            
            // The order below matters. The page loads first. Then the action clips panel and
            // common groups are attached. Then the grid columns are rebuilt for the new page. Then
            // the page's own hook runs. Finally the grid and ribbon are refreshed from the new
            // page's settings.
            this.tabPageChanging = true;

            this.previousPage = this.currentPage;
            this.currentPage = (SellanexRibbonPage)this.Ribbon.CurrentTabPage;

            this.currentPage.Load();

            this.UpdateActionClipsPanel();

            this.LoadCommonControls();
            this.Grid.UpdateColumn(this.Grid.Source);

            this.currentPage.OnTabPageChanged();

            this.UpdateGrid();
            this.UpdateRibbon();
            
            this.tabPageChanging = false;
            // A tab change always resets the status to Idle. Tab changes are already refused while
            // busy.
            this.Status = WorkStatus.Idle;
        }

        /// <summary>
        /// The on resize.
        /// </summary>
        /// <param name="e">
        /// The e.
        /// </param>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            if (this.WindowState != FormWindowState.Minimized)
            {
                this.FitClientControls();
                // The minimum size is reapplied on each non-minimized resize so it holds after the
                // window comes back from being minimized.
                if (this.MinimumSize != Global.MinimumSizeOfMainForm)
                {
                    this.MinimumSize = Global.MinimumSizeOfMainForm;
                }
            }
        }

        /// <summary>
        /// The grid_ drag drop.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void Grid_DragDrop(object sender, DragEventArgs e)
        {
            IDataObject dataObject = e.Data;
            if (!dataObject.GetDataPresent(DataFormats.FileDrop))
            {
                return;
            }

            // Handle the dragged data
            string[] items = (string[])dataObject.GetData(DataFormats.FileDrop, false);

            List<string> folders = new List<string>();
            List<string> files = new List<string>();
            foreach (string item in items)
            {
                if (File.Exists(item))
                {
                    files.Add(item);
                }

                if (Directory.Exists(item))
                {
                    folders.Add(item);
                }
            }

            // Add the files first
            this.AddItemsToGrid(files.ToArray());

            // Add the folders
            if (folders.Count > 0)
            {
                ItemRetrievor itemRetrievor = new ItemRetrievor(
                    this.Format,
                    this.OnFindingComplete,
                    this.OnItemFound);

                // Folder search runs through ItemRetrievor and reports back through OnItemFound
                // and OnFindingComplete, which may be called from a worker thread.
                itemRetrievor.RetrieveFolders(SearchOption.AllDirectories,
                                              folders.ToArray());
            }
        }

        /// <summary>
        /// The grid_ drag enter.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void Grid_DragEnter(object sender, DragEventArgs e)
        {
            // Drops are refused while a job or a folder search is running, matching the guards in
            // AddItemToGrid and AddItemsToGrid.
            if (!this.IsBusy && !ItemRetrievor.IsBusy
                && e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// The action clips resize.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void ActionClipsPanel_Resize(object sender, EventArgs e)
        {
            this.FitClientControl(Grid);
            // Keeps the manager 5 pixels short of the panel's bottom edge. A panel 600 high with
            // the manager's top at 1 gives a manager 594 high.
            this.actionClipsManager.Height = this.actionClipsPanel.Height -
                                             this.actionClipsManager.Top - 5;
        }

        /// <summary>
        /// The ribbon_ resize.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void Ribbon_Resize(object sender, EventArgs e)
        {
            this.FitClientControls();
        }

        #region Window Command Event Handlers
        /// <summary>
        /// The add files command.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void AddFiles_Executed(object sender, CommandExecutedEventArgs e)
        {
            this.AddFiles();
        }

        /// <summary>
        /// The add files.
        /// </summary>
        private void AddFiles()
        {
            FilesSelectorWrapper.GetFiles(
                this.currentPage.InitialDirectory,
                this.FormatsFilterString,
                true,
                delegate(string[] items) { this.AddItemsToGrid(items); });
        }
        /// <summary>
        /// The add folder_ executed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void AddFolder_Executed(object sender, CommandExecutedEventArgs e)
        {
            this.AddFolder();
        }

        /// <summary>
        /// The add folder.
        /// </summary>
        private void AddFolder()
        {
            FolderSelectorWrapper.GetFolder(
                 this.currentPage.InitialDirectory,
                 delegate(string[] items)
                 {
                     ItemRetrievor itemRetrievor = new ItemRetrievor(
                         this.Format,
                         this.OnFindingComplete,
                         this.OnItemFound);

                     itemRetrievor.RetrieveFolders(SearchOption.AllDirectories,
                                                   items);
                 });
        }

        /// <summary>
        /// The start_ executed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void Start_Executed(object sender, CommandExecutedEventArgs e)
        {
            // The button switches to Stop before the page starts. If the page finishes
            // synchronously, ActionDone can then switch it back to Start.
            this.SwitchAction(ActionType.Stop);
            this.StartAction();
        }

        /// <summary>
        /// Starts the action of the current page.
        /// </summary>
        private void StartAction()
        {
            this.currentPage.StartAction();
        }

        /// <summary>
        /// The stop_ executed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void Stop_Executed(object sender, CommandExecutedEventArgs e)
        {
            // Act stays disabled until ActionDone runs SwitchAction and UpdateRibbon, which
            // re-enables it.
            this.Act.Enabled = false; // to prevent spam clicking
            this.StopAction();
        }

        /// <summary>
        /// Requests the running action to be cancelled.
        /// </summary>
        private void StopAction()
        {
            string text = Resources.CancellingAction;
            this.UpdateStatusBar(text);
            this.ShowNotification(text);
            // The flag is static and shared across pages. Workers poll it, and ActionDone resets
            // it to false.
            MainForm.ActionCancelled = true;
        }

        /// <summary>
        /// The remove selection_ executed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void RemoveSelection_Executed(
           object sender, CommandExecutedEventArgs e)
        {
            this.Grid.RemoveSelection();
            // Selection changes renumber the rows, so the Id column is refreshed afterwards.
            this.Grid.UpdateColumn(this.Grid.Id);
        }

        /// <summary>
        /// The remove all_ executed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void RemoveAll_Executed(object sender, CommandExecutedEventArgs e)
        {
            this.Grid.RemoveAll();
        }

        /// <summary>
        /// The move up_ executed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void MoveUp_Executed(object sender, CommandExecutedEventArgs e)
        {
            this.Grid.MoveUpSelection();
            this.Grid.UpdateColumn(this.Grid.Id);
        }

        /// <summary>
        /// The move down_ executed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void MoveDown_Executed(object sender, CommandExecutedEventArgs e)
        {
            this.Grid.MoveDownSelection();
            this.Grid.UpdateColumn(this.Grid.Id);
        }

        /// <summary>
        /// The exit_ executed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void Exit_Executed(object sender, CommandExecutedEventArgs e)
        {
            this.Exit();
        }

        /// <summary>
        /// Run this method to exit
        /// </summary>
        private void Exit()
        {
            this.Close();
        }

        /// <summary>
        /// The action clips panel_ mouse enter.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void ActionClipsPanel_MouseEnter(object sender, EventArgs e)
        {
            if (this.actionClipsPanel.State == ExtendedPanelState.Collapsed &&
                this.currentPage.ActionClipEnabled)
            {
                this.actionClipsPanel.Expand();
            }
        }
        #endregion
        #endregion

        #region Documentation Event Consumers
        private void Ribbon_ApplicationButtonClick(object sender, EventArgs e)
        {
            // The application menu is wired only on the first click. The null check stops the
            // Showing and ProcessDialogKey handlers from being attached twice.
            if (this.Ribbon.ApplicationButtonPopup == null)
            {
                this.Ribbon.ApplicationButtonPopup = this.RibbonMenu;

                RibbonMenu.Showing += (o, eArgs) =>
                {
                    UpdateAppMenu();

                    // Recent files are filtered by the current page's source format each time the
                    // menu opens, so they follow tab changes.
                    RecentFiles.Format = Format;
                    RecentFiles.Update();
                };

                RibbonMenu.ProcessDialogKey += (o, eArgs) =>
                {
                    RecentFiles.ProcessKey(eArgs.KeyData);
                };

                RibbonMenu.Show();
            }
        }

        /// <summary>
        /// Returns null for a null or empty name and for any name that matches no page.
        /// </summary>
        public SellanexRibbonPage GetPageByName(string pageName)
        {
            if (string.IsNullOrEmpty(pageName))
            {
                return null;
            }

            foreach (RibbonTabPage tabPage in this.Ribbon.TabPages)
            {
                if (tabPage.Name == pageName)
                {
                    return (SellanexRibbonPage) tabPage;
                }
            }

            return null;
        }

        public void SwitchToPage(RibbonTabPage page)
        {
            if (page != this.Ribbon.CurrentTabPage)
            {
                // Setting CurrentTabPage raises CurrentTabPageChanging, which can refuse the
                // switch while busy.
                this.Ribbon.CurrentTabPage = page;
            }
        }

        public void AddLoadingCircle(ProcessItemEventArgs e)
        {
            this.Grid.AddLoadingCircle(e.Index);
            UpdateStatusBar("Processing");
        }

        private void Actor_ItemStarted(object sender, ProcessItemEventArgs e)
        {
            // Check to see if this is a cross-thread call, this property will 
            // be modified from a different thread.
            if (this.InvokeRequired)
            {
                // Call this function again, but with delegate invoked thread-safely 
                this.Invoke(new ProcessEventConsumer(this.AddLoadingCircle),
                            e);
            }
            else
            {
                this.AddLoadingCircle(e);
            }
        }

        private void RemoveLoadingCircle(ProcessItemEventArgs e)
        {
            this.Grid.RemoveLoadingCircle(e);
            // The last data row has index RowsCount - 1, because row 0 is the header. When that
            // row finishes, the status bar changes to "Finishing".
            if (e.Index == this.Grid.RowsCount - 1)
            {
                UpdateStatusBar("Finishing");
            }
        }

        private void Actor_ItemFinished(object sender, ProcessItemEventArgs e)
        {
            // Check to see if this is a cross-thread call, this property will 
            // be modified from a different thread.
            if (this.InvokeRequired)
            {
                // Call this function again, but with delegate invoked thread-safely 
                this.Invoke(
                    new ProcessEventConsumer(this.RemoveLoadingCircle),
                    e);
            }
            else
            {
                this.RemoveLoadingCircle(e);
            }
        }

        public void ActionDone(ProcessItemEventArgs e)
        {
            // The button is restored to Start before the status is set to Idle, so the next
            // UpdateRibbon call enables it again.
            this.SwitchAction(ActionType.Start);

            if (this.IsRunningInBackground)
            {
                ActionReport report = e.Report;

                // The cancel flag is read here before it is reset below. The report text then says
                // whether the run was cancelled or completed.
                string message = ActionCancelled ? Resources.ActionCancelled :
                                                    Resources.ActionDone;

                string msgFormat = Resources.ActionReport;
                // Placeholders are filled by plain text replacement. The resource string must
                // contain {done}, {error} and {undone} literally for the counts to appear.
                msgFormat = msgFormat.Replace("{done}", report.DoneItemsCount.ToString());
                msgFormat = msgFormat.Replace("{error}", report.ErrorItemsCount.ToString());
                msgFormat = msgFormat.Replace("{undone}", report.UndoneItemsCount.ToString());
                message += msgFormat;

                if (report.ErrorItemsCount > 0)
                {
                    message += "\n" + string.Format(Resources.ErrorsOccurred, report.ErrorItemsCount,
                                                    report.ErrorItemsCount == 1 ? "error" : "errors");
                }

                message += "\n" + Resources.ClickToActivate.Replace(
                    "{AppName}", "brilaLio");

                // A notification is only shown when the user is not looking at the window.
                // Clicking it brings the window back.
                this.ShowNotification(message, this.ShowMainWindow);
            }

            this.Status = WorkStatus.Idle;
            // The cancel flag is cleared only after the report above has read it.
            MainForm.ActionCancelled = false;
            this.UpdateRibbon();
            this.UpdateNotifyIconMenu();
            this.UpdateStatusBar("Idle");
            // Unfreezes the grid cells for editing once the run has ended.
            this.Grid.FreezeCells(false);
        }

        private void Actor_AllItemsFinished(object sender,
                                            ProcessItemEventArgs e)
        {
            // Check to see if this is a cross-thread call, this property will 
            // be modified from a different thread.
            if (this.InvokeRequired)
            {
                // Call this function again, but with delegate invoked thread-safely 
                this.Invoke(
                    new ProcessEventConsumer(this.ActionDone),
                    e);
            }
            else
            {
                this.ActionDone(e);
            }
        }

        /// <summary>
        /// The on item found.
        /// </summary>
        /// <param name="item">
        /// The item.
        /// </param>
        private void OnItemFound(string item)
        {
            if (this.InvokeRequired)
            {
                // This is a worker thread so delegate the task.
                this.Invoke(new ItemRetrievor.FoundItem(this.AddItemToGrid),
                            item);
            }
            else
            {
                // This is the UI thread so perform the task.
                this.AddItemToGrid(item);
            }
        }

        /// <summary>
        /// The on finding complete.
        /// </summary>
        private void OnFindingComplete(string[] items)
        {
            if (this.InvokeRequired)
            {
                // This is a worker thread so delegate the task.
                this.Invoke(
                    new ItemRetrievor.FindingComplete(this.AddItemsToGrid),
                    new object[] { items });
            }
            else
            {
                // This is the UI thread so perform the task.
                this.AddItemsToGrid(items);
            }
        }
        #endregion

        /// <summary>
        /// The add item to grid.
        /// </summary>
        /// <param name="item">
        /// The item.
        /// </param>
        private void AddItemToGrid(string item)
        {
            // Items found by a background search are dropped if a job has started in the meantime,
            // so the grid never changes during a run.
            if (this.IsBusy)
            {
                return;
            }

            this.Grid.AddItem(item);
        }

        /// <summary>
        /// The add items to grid.
        /// </summary>
        /// <param name="items">
        /// The items.
        /// </param>
        public void AddItemsToGrid(string[] items)
        {
            if (this.IsBusy)
            {
                return;
            }

            // Adding items can make the page ready to act, so the Start button is re-evaluated.
            this.Grid.AddItems(items);
            this.UpdateActionGroup();
        }
        #endregion

        #region Predicates Block
        /// <summary>
        /// Gets a value indicating whether [tab page changing].
        /// </summary>
        /// <value>
        /// <c>true</c> if [tab page changing]; otherwise, <c>false</c>.
        /// </value>
        public bool TabPageChanging
        {
            get
            {
                return this.tabPageChanging;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether action is cancelled
        /// 
        /// </summary>
        public static bool ActionCancelled
        {
            get
            {
                return cancelAction;
            }

            set
            {
                cancelAction = value;
            }
        }
        #endregion

        #region Properties Block
        /// <summary>
        /// Gets the status.
        /// </summary>
        /// <value>
        /// The status
        /// </value>
        public WorkStatus Status
        {
            get
            {
                return this.status;
            }

            set
            {
                this.status = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is busy
        /// 
        /// </summary>
        public bool IsBusy
        {
            get
            {
                return this.status == WorkStatus.Busy;
            }
        }

        /// <summary>
        /// Gets the ribbon bar.
        /// </summary>
        public Ribbon RibbonBar
        {
            get
            {
                return this.Ribbon;
            }
        }

        /// <summary>
        /// Gets the data grid.
        /// </summary>
        public SellanexGrid DataGrid
        {
            get
            {
                return this.Grid;
            }
        }

        public Recent RecentFiles
        {
            get
            {
                if (this.recents == null)
                {
                    this.recents = new Recent();
                }

                return this.recents;
            }
        }

        /// <summary>
        /// Gets the format.
        /// </summary>
        public FileFormat Format
        {
            get
            {
                return this.CurrentPage.SourceFormat;
            }
        }

        /// <summary>
        /// Gets the formats.
        /// </summary>
        public FileFormat[] Formats
        {
            get
            {
                return this.CurrentPage.SourceFormats;
            }
        }

        /// <summary>
        /// Gets the formats filter string.
        /// </summary>
        public string FormatsFilterString
        {
            get
            {
                return FileFormat.MergeFilterString(this.Formats);
            }
        }

        /// <summary>
        /// Gets the current page
        /// 
        /// </summary>
        public SellanexRibbonPage CurrentPage
        {
            get
            {
                return this.currentPage;
            }
        }

        public SellanexRibbonPage PreviousPage
        {
            get
            {
                return this.previousPage;
            }
        }

        public RibbonTabPageCollection TabPages
        {
            get
            {
                return this.Ribbon.TabPages;
            }
        }

        /// <summary>
        /// Gets ItemsCount.
        /// </summary>
        public int ItemsCount
        {
            get
            {
                // Subtracts 1 for the header row, so an empty grid reports 0 items even though
                // RowsCount is 1.
                return this.Grid.RowsCount - 1;
            }
        }

        public bool IsForegroundWindow
        {
            get
            {
                return WinApi.GetForegroundWindow() ==
                       this.Handle;
            }
        }

        public ApplicationMenu RibbonMenu
        {
            get
            {
                if (this.AppMenu == null)
                {
                    this.AppMenu = new SellanexApplicationMenu();
                }

                return this.AppMenu;
            }
        }

        public string DefaultOutputFolder
        {
            get
            {
                return this.SetOutputFolder.DefaultOutputFolder;
            }
        }

        public bool IsRunningInBackground
        {
            get
            {
                // Counts as background when the form is hidden from the taskbar or when another
                // window holds the foreground. Completion notifications and ShowMainWindow depend
                // on this.
                return !ShowInTaskbar || !IsForegroundWindow;
            }
        }

        public Collection<RibbonGroup> CommonGroups
        {
            get
            {
                return this.commonGroups;
            }
        }

        internal ExtendedPanel ActionClipsPanel
        {
            get
            {
                // The panel is created on first access, so internal code should use the property.
                // Other members read the field directly and treat null as "not built yet".
                if (this.actionClipsPanel == null)
                {
                    this.InitializeActionClipsPanel();
                }

                return this.actionClipsPanel;
            }
        }

        public ActionClipsManager ActionClips
        {
            get
            {
                return this.actionClipsManager;
            }
        }

        public PdfLetOption PdfLets
        {
            get
            {
                PdfLetOption pdfLets = new PdfLetOption();
                pdfLets.Bookmark = this.Bookmark.Checked;
                pdfLets.Hyperlink = this.Hyperlink.Checked;
                pdfLets.Navigator = this.Navigator.Checked;

                return pdfLets;
            }

            // The setter only enables the checkboxes. The getter reads the checked states, so
            // setting and then getting the value does not round-trip.
            set
            {
                this.Bookmark.Enabled = value.Bookmark;
                this.Hyperlink.Enabled = value.Hyperlink;
                this.Navigator.Enabled = value.Navigator;
            }
        }
        #endregion

        #region Methods Block        

        #region Initializing Block
        /// <summary>
        /// The install handlers.
        /// </summary>
        private void InstallHandlers()
        {
            ApplicationCommands.AddFiles.Executed +=
                this.AddFiles_Executed;
            ApplicationCommands.AddFolder.Executed +=
                this.AddFolder_Executed;
            ApplicationCommands.Start.Executed +=
                this.Start_Executed;
            ApplicationCommands.Stop.Executed +=
                this.Stop_Executed;
            ApplicationCommands.RemoveSelection.Executed +=
                this.RemoveSelection_Executed;
            ApplicationCommands.RemoveAll.Executed +=
                this.RemoveAll_Executed;
            ApplicationCommands.MoveUp.Executed +=
                this.MoveUp_Executed;
            ApplicationCommands.MoveDown.Executed +=
                this.MoveDown_Executed;
            ApplicationCommands.Exit.Executed +=
                this.Exit_Executed;

            this.Grid.DragDrop +=
                this.Grid_DragDrop;
            this.Grid.DragEnter +=
                this.Grid_DragEnter;
        }
        #endregion

        #region GUI Block
        /// <summary>
        /// The enable common ribbon groups.
        /// </summary>
        /// <param name="enable">
        /// The enable.
        /// </param>
        private void EnableCommonRibbonGroups(bool enable)
        {
            Helper.EnableControl(this.MoveGroup, enable);
            Helper.EnableControl(this.OptionsGroup, enable);
            Helper.EnableControl(this.ActionGroup, enable);
        }

        /// <summary>
        /// The update common ribbon controls.
        /// </summary>
        public void UpdateCommonRibbonControls()
        {
            // During a job or a folder search, the whole page is disabled except Act. Act stays
            // enabled only for a running job, so it can act as Stop.
            if (ItemRetrievor.IsBusy || this.IsBusy)
            {
                Helper.EnableControl(this.CurrentPage.Parent, false, false);
                Helper.EnableControl(this.Act, this.IsBusy);
            }
            else
            {
                Helper.EnableControl(this.Ribbon, true);
                this.UpdateMoveGroup();
                this.UpdateOptionGroup();
                this.UpdateActionGroup();
            }
        }

        /// <summary>
        /// The update notify icon menu.
        /// </summary>
        public void UpdateNotifyIconMenu()
        {
            this.ExitToolStripMenuItem.Enabled = !this.IsBusy;
        }

        private void UpdateAppMenu()
        {
            bool enabled = !this.IsBusy;
            foreach (Control control in this.AppMenu.Items)
            {
                control.Enabled = enabled;
            }
        }

        /// <summary>
        /// The update move group.
        /// </summary>
        public void UpdateMoveGroup()
        {
            if (this.IsBusy)
            {
                Helper.EnableControl(this.MoveGroup, false);
                return;
            }

            Helper.EnableControl(this.MoveUp, this.Grid.CanSelectionMoveUp);
            Helper.EnableControl(this.MoveDown, this.Grid.CanSelectionMoveDown);
            Helper.EnableControl(this.RemoveSelection, this.Grid.SelectionExists);
            // A RowsCount of 1 means only the header row exists, so Remove All is only enabled
            // once at least one item row is present.
            Helper.EnableControl(this.RemoveAll, this.Grid.RowsCount > 1);
        }

        /// <summary>
        /// The update option group.
        /// </summary>
        public void UpdateOptionGroup()
        {
            // Pages without an options group skip this, because the group is not attached to them.
            if (!this.currentPage.HasOptionGroup)
            {
                return;
            }

            PdfLetOption pdfLets = this.currentPage.PdfLets;

            // The output folder button is enabled when the page shows a Destination column or
            // produces output.
            Helper.EnableControl(this.SetOutputFolder,
                                 this.currentPage.IsColumnVisible(Global.Grid.Destination) ||
                                 this.currentPage.HasOutput);

            this.PdfLets = pdfLets;
        }

        /// <summary>
        /// The update ribbon.
        /// </summary>
        public void UpdateRibbon()
        {
            this.UpdateCommonRibbonControls();

            // Page-specific controls are refreshed only when idle, so a running job cannot
            // re-enable them.
            if (!this.IsBusy && !ItemRetrievor.IsBusy)
            {
                this.CurrentPage.UpdatePage();
            }
        }

        /// <summary>
        /// The update grid.
        /// </summary>
        public void UpdateGrid()
        {
            this.Grid.UpdateCells();
        }

        /// <summary>
        /// The update status bar.
        /// </summary>
        /// <param name="action">
        /// The action.
        /// </param>
        private void UpdateStatusBar(string action)
        {
            this.ActionInfo.Text = action;
        }

        /// <summary>
        /// The update action group.
        /// </summary>
        public void UpdateActionGroup()
        {
            Helper.EnableControl(this.Act, this.CurrentPage.ReadyToAct);
        }

        /// <summary>
        /// The enable ribbon.
        /// </summary>
        /// <param name="enable">
        /// The enable.
        /// </param>
        public void EnableRibbon(bool enable)
        {
            if (!enable)
            {
                Helper.EnableControl(this.Ribbon, false);
            }
            else
            {
                Helper.EnableControl(this.Ribbon, true);
                this.UpdateRibbon();
            }
        }

        /// <summary>
        ///     Print a notification.
        /// </summary>
        /// <param name="text">
        ///     The text.
        /// </param>
        public void ShowNotification(string text)
        {
            if (this.InvokeRequired)
            {
                object[] objects = { text };
                // Notifications can be raised from worker threads and are marshaled to the UI
                // thread.
                this.Invoke(new Notifier(Helper.ShowNotification), objects);
            }
            else
            {
                Helper.ShowNotification(text);
            }
        }

        /// <summary>
        ///     Print a notification.
        /// </summary>
        /// <param name="text">
        ///     The text.
        /// </param>
        /// <param name="messageClickEventCallback">
        /// The message Click Event Callback.
        /// </param>
        public void ShowNotification(
            string text, MethodInvoker messageClickEventCallback)
        {
            if (this.InvokeRequired)
            {
                // The array items must match the NotifierWithEvent parameters in order.
                object[] objects = { text, messageClickEventCallback };
                this.Invoke(new NotifierWithEvent(Helper.ShowNotification),
                            objects);
            }
            else
            {
                Helper.ShowNotification(text, messageClickEventCallback);
            }
        }

        /// <summary>
        /// The show error.
        /// </summary>
        /// <param name="ex">
        /// The ex.
        /// </param>
        public void ShowError(SellanexException ex)
        {
            if (this.InvokeRequired)
            {
                object[] objects = { ex };
                this.Invoke(new ErrorReporter(Helper.ShowError), objects);
            }
            else
            {
                Helper.ShowError(ex);
            }
        }
        #endregion

        /// <summary>
        /// The load common controls.
        /// </summary>
        public void LoadCommonControls()
        {
            // The shared group instances can have only one parent. Adding them here moves them off
            // the previous page.
            this.currentPage.SuspendLayout();

            // Move Group
            this.currentPage.Controls.Add(this.MoveGroup);
            // Option Group
            if (this.currentPage.HasOptionGroup)
            {
                // The PdfLet checkboxes are removed or re-added to match the page. Adding a
                // control that is already present keeps a single copy.
                if (this.currentPage.PdfLets == PdfLetOption.NoPdfLets)
                {
                    this.OptionsGroup.Controls.Remove(this.Bookmark);
                    this.OptionsGroup.Controls.Remove(this.Hyperlink);
                    this.OptionsGroup.Controls.Remove(this.Navigator);
                }
                else
                {
                    this.OptionsGroup.Controls.Add(this.Bookmark);
                    this.OptionsGroup.Controls.Add(this.Hyperlink);
                    this.OptionsGroup.Controls.Add(this.Navigator);
                }

                this.currentPage.Controls.Add(this.OptionsGroup);
            }
            // Action Group
            this.currentPage.Controls.Add(this.ActionGroup);

            // Add the common groups before everything
            this.currentPage.Controls.SetChildIndex(this.MoveGroup, 0);
            // Add the Option Group
            if (this.currentPage.HasOptionGroup)
            {
                this.currentPage.Controls.SetChildIndex(this.OptionsGroup, 1);
            }

            this.currentPage.ResumeLayout(false);
            this.currentPage.PerformLayout();
        }

        /// <summary>
        /// The save.
        /// </summary>
        public void Save()
        {
            // Saves persistent state, selector history, recent files (only if they were ever
            // loaded) and output folder history.
            PersistentStateManager.SaveToIsolatedStorageForDomain();
            SelectorWrapper.SaveHistory();

            if (this.recents != null)
            {
                this.recents.Save();
            }

            this.SetOutputFolder.Save();
        }

        /// <summary>
        /// The show main window.
        /// </summary>
        public void ShowMainWindow()
        {
            // Skip if the main window is in foreground
            if (!this.IsRunningInBackground)
            {
                return;
            }

            this.Show();
            // Show alone does not bring a tray-hidden or covered window forward, so the native
            // call raises it as well.
            WinApi.ShowToFront(this.Handle);
        }

        /// <summary>
        /// Pushes a client control down so its top sits at the ribbon's bottom edge, then shrinks
        /// it by the same amount so its bottom edge stays put. With a ribbon 151 high and a control
        /// top of 0, the distance is 151. The control moves down 151 and loses 151 of height. When
        /// the top already equals the ribbon height, nothing changes.
        /// </summary>
        private void AdjustClientControl(Control clientControl)
        {
            if (clientControl == null)
            {
                return;
            }

            int ribbonHeight = this.Ribbon.Height;
            int distance = ribbonHeight - clientControl.Top;
            if (distance != 0)
            {
                Helper.AdjustSizeAndLocationByOffset(clientControl, 0, 0, distance, -distance);
            }
        }

        /// <summary>
        /// The fit client control.
        /// </summary>
        /// <param name="clientControl">The client Control.</param>
        private void FitClientControl(
            Control clientControl)
        {
            // Sizes the grid or the action clips panel to fill the space between the ribbon and
            // the status bar. Null is ignored, so this can be called before the lazily built panel
            // exists.
            if (clientControl == null)
            {
                return;
            }

            // The action clips panel keeps its own width. Every other control is stretched to the
            // ribbon's width.
            int clientWidth = this.actionClipsPanel == clientControl ?
                clientControl.Width : Ribbon.Width;

            // Handle the paddings
            if (clientControl == Grid)
            {
                // When action clips are enabled, the grid starts 25 pixels right of the panel's
                // left edge and loses those 25 pixels of width, so the panel's caption strip stays
                // uncovered. For example, a ribbon 884 wide with the panel at left 0 gives a grid
                // at x = 25 and 859 wide.
                if (this.actionClipsPanel != null &&
                    Global.CurrentPage.ActionClipEnabled)
                {
                    Grid.Location = new Point(this.actionClipsPanel.Left + 25,
                                              Grid.Top);
                    clientWidth = clientWidth - 25;
                }
                else
                {
                    Grid.Location = new Point(0, Grid.Top);
                }
            }

            // The height runs from the control's current top down to the status bar. A control
            // whose top is at or below the status bar gets a height of zero or less and is left
            // unsized.
            int clientHeight = this.StatusBar.Top - clientControl.Top;
            if (clientWidth > 0 && clientHeight > 0)
            {
                clientControl.Size = new Size(clientWidth, clientHeight);

                // Runs after the size is set so the ribbon offset is applied to the freshly
                // computed height.
                this.AdjustClientControl(clientControl);
            }
        }

        /// <summary>
        /// The fit client controls.
        /// </summary>
        private void FitClientControls()
        {
            this.FitClientControl(this.Grid);
            this.FitClientControl(this.actionClipsPanel);
        }

        /// <summary>
        /// The show minimize notification.
        /// </summary>
        private void ShowMinimizeNotification()
        {
            // The tray notice appears only the first time the window is hidden during the session.
            if (!this.firstMinimize)
            {
                return;
            }

            this.firstMinimize = false;
            this.ShowNotification(
                Resources.RunningInSystemTray.Replace("{AppName}", "brilaLio"));
        }

        private void UpdateActionClipsPanel()
        {
            if (this.currentPage != null)
            {
                // Accessing the property builds the panel on first use. Pages without action clips
                // only push an existing panel behind the grid.
                if (this.currentPage.ActionClipEnabled)
                {
                    this.ActionClipsPanel.BringToFront();
                    this.ActionClipsPanel.Show();
                }
                else if (this.actionClipsPanel != null)
                {
                    this.actionClipsPanel.SendToBack();
                }

                if (this.actionClipsPanel != null)
                {
                    // A forced resize refits the grid offset and the manager height for the new
                    // page.
                    this.ActionClipsPanel_Resize(this.actionClipsPanel,
                        new EventArgs());
                }
            }
        }

        /// <summary>
        ///     The initialize page.
        /// </summary>
        /// <param name="page">
        ///     The page.
        /// </param>
        /// <param name="smallImage">
        ///     The small image.
        /// </param>
        /// <param name="name">
        ///     The name.
        /// </param>
        /// <param name="text">
        ///     The text.
        /// </param>
        private void InitializeRibbonPage(
            RibbonTabPage page, Bitmap smallImage, String name, String text)
        {
            page.Dock = DockStyle.Fill;
            page.Id = Helper.GenerateGuid();
            page.Location = new Point(0, 0);
            page.Name = name;
            // This size is only a starting value. The page is docked to fill the ribbon.
            page.Size = new Size(1212, 101);
            page.SmallImages.Images.AddRange(
                new[] { new ControlImage("Normal", smallImage) });
            page.TabIndex = 0;
            page.Text = text;
        }

        /// <summary>
        /// The initialize action clips panel.
        /// </summary>
        private void InitializeActionClipsPanel()
        {
            this.actionClipsPanel = new ExtendedPanel();
            this.actionClipsManager = new ActionClipsManager();
            this.actionClipsPanel.SuspendLayout();
            SuspendLayout();

            // Panel things
            actionClipsPanel.Anchor = AnchorStyles.Left | AnchorStyles.Top |
                                      AnchorStyles.Bottom;
            // The panel starts hidden and collapsed. UpdateActionClipsPanel shows it for pages
            // with action clips.
            actionClipsPanel.Visible = false;
            actionClipsPanel.Animation = Animation.No;
            actionClipsPanel.AutoHide = true;
            actionClipsPanel.BorderColor = Color.Gray;
            actionClipsPanel.CaptionAlign = DirectionStyle.Left;
            actionClipsPanel.CaptionColorOne = Color.LightSkyBlue;
            actionClipsPanel.CaptionColorTwo = Color.LightSkyBlue;
            actionClipsPanel.CaptionCtrl.MouseEnter +=
                this.ActionClipsPanel_MouseEnter;
            actionClipsPanel.CaptionFont = new Font("Arial Narrow", 14.25F, FontStyle.Bold,
                                                    GraphicsUnit.Point, ((Byte)(0)));
            // Matches the 25-pixel inset used for the grid and the manager's left position.
            actionClipsPanel.CaptionSize = 25;
            actionClipsPanel.CaptionText = "Action Clips";
            actionClipsPanel.CaptionTextColor = Color.Black;
            actionClipsPanel.Controls.Add(actionClipsManager);
            actionClipsPanel.CornerStyle = CornerStyle.Normal;
            actionClipsPanel.Location = new Point(0, 0);
            actionClipsPanel.Name = "ActionClipsPanel";
            actionClipsPanel.Resize += this.ActionClipsPanel_Resize;
            actionClipsPanel.State = ExtendedPanelState.Collapsed;
            actionClipsPanel.Size = new Size(440, 100);
            actionClipsPanel.TabIndex = 4;

            // Actions Manager things
            this.actionClipsManager.BackColor = SystemColors.Control;
            this.actionClipsManager.Location = new Point(25, 1);
            this.actionClipsManager.Name = "ActionClipsManager";
            this.actionClipsManager.Size = new Size(410, 505);
            this.actionClipsManager.TabIndex = 1;

            this.Controls.Add(actionClipsPanel);

            // Fit Controls
            this.FitClientControl(this.actionClipsPanel);

            this.actionClipsPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void AssignHotkeys()
        {
            // This hotkey has no shortcut or handler. It is only registered with the components
            // container.
            new SystemHotkey(this.components);

            SystemHotkey hotkeyAddFiles = new SystemHotkey(this.components);
            hotkeyAddFiles.Shortcut = Shortcut.CtrlF;
            hotkeyAddFiles.Pressed += (sender, e) =>
            {
                this.AddFiles();
            };

            SystemHotkey hotkeyAddFolder = new SystemHotkey(this.components);
            hotkeyAddFolder.Shortcut = Shortcut.CtrlD;
            hotkeyAddFolder.Pressed += (sender, e) =>
            {
                this.AddFolder();
            };

            SystemHotkey hotkeySetOutputFolderForDialog = new SystemHotkey(this.components);
            hotkeySetOutputFolderForDialog.Shortcut = Shortcut.CtrlO;
            hotkeySetOutputFolderForDialog.Pressed += (sender, e) =>
            {
                if (!Global.CurrentPage.HasOutput)
                {
                    return;
                }

                this.SetOutputFolder.OutputFolderHistoryDropDown_ButtonClick(sender, e);
            };

            SystemHotkey hotkeySetOutputFolderForPopup = new SystemHotkey(this.components);
            hotkeySetOutputFolderForPopup.Shortcut = Shortcut.CtrlM;
            hotkeySetOutputFolderForPopup.Pressed += (sender, e) =>
            {
                if (!Global.CurrentPage.HasOutput)
                {
                    return;
                }

                this.SetOutputFolder.Popup.Show();
            };

            SystemHotkey hotkeyStart = new SystemHotkey(this.components);
            hotkeyStart.Shortcut = Shortcut.CtrlP;
            hotkeyStart.Pressed += (sender, e) =>
            {
                // Ctrl+P respects Act's enabled state, so it cannot start while Act shows Stop or
                // is disabled. It starts as a click on Act does, so Act then shows Stop.
                if (!this.Act.Enabled || this.Act.Command != ApplicationCommands.Start)
                {
                    return;
                }

                this.Start_Executed(sender, null);
            };

            SystemHotkey hotkeyStop = new SystemHotkey(this.components);
            hotkeyStop.Shortcut = Shortcut.CtrlT;
            hotkeyStop.Pressed += (sender, e) =>
            {
                // Ctrl+T stops only when Act shows an enabled Stop, as a click on Act does, so a
                // press while idle leaves no cancel flag for the next run.
                if (!this.Act.Enabled || this.Act.Command != ApplicationCommands.Stop)
                {
                    return;
                }

                this.Stop_Executed(sender, null);
            };

            // PDF Lets
            SystemHotkey hotkeyPdfLetsBookmark = new SystemHotkey(this.components);
            hotkeyPdfLetsBookmark.Shortcut = Shortcut.CtrlB;
            hotkeyPdfLetsBookmark.Pressed += (sender, e) =>
            {
                // Hotkeys toggle a PdfLet only when its checkbox is enabled for the current page.
                if (!this.Bookmark.Enabled)
                {
                    return;
                }

                this.Bookmark.Checked = !this.Bookmark.Checked;
            };

            SystemHotkey hotkeyPdfLetsHyperlink = new SystemHotkey(this.components);
            hotkeyPdfLetsHyperlink.Shortcut = Shortcut.CtrlH;
            hotkeyPdfLetsHyperlink.Pressed += (sender, e) =>
            {
                if (!this.Hyperlink.Enabled)
                {
                    return;
                }

                this.Hyperlink.Checked = !this.Hyperlink.Checked;
            };

            SystemHotkey hotkeyPdfLetsNavigator = new SystemHotkey(this.components);
            hotkeyPdfLetsNavigator.Shortcut = Shortcut.CtrlN;
            hotkeyPdfLetsNavigator.Pressed += (sender, e) =>
            {
                if (!this.Navigator.Enabled)
                {
                    return;
                }

                this.Navigator.Checked = !this.Navigator.Checked;
            };
        }

        /// <summary>
        /// Act's command, text and images are swapped, never recreated. The captions list the
        /// matching hotkeys.
        /// </summary>
        private void SwitchAction(ActionType act)
        {
            switch (act)
            {
                case ActionType.Start:
                    this.Act.Command = ApplicationCommands.Start;
                    this.Act.Text = "Start";
                    this.Act.LargeImages.SetImage(ControlState.Normal, Resources.Start);
                    this.Act.SmallImages.SetImage(ControlState.Normal, Resources.Start16);
                    this.Act.ScreenTip.Caption = "Start (Ctrl + P)";
                    this.Act.ScreenTip.Image = Resources.Start;
                    break;

                case ActionType.Stop:
                    this.Act.Command = ApplicationCommands.Stop;
                    this.Act.Text = "Stop";
                    this.Act.LargeImages.SetImage(ControlState.Normal, Resources.Stop);
                    this.Act.SmallImages.SetImage(ControlState.Normal, Resources.Stop16);
                    this.Act.ScreenTip.Caption = "Stop (Ctrl + T)";
                    this.Act.ScreenTip.Image = Resources.Stop;
                    break;
            }
        }

        private void CloseSplashScreen()
        {
            // Signals a named, manual-reset event that the splash screen process waits on. Both
            // sides must use exactly the same name, or the splash never closes. Disposing the
            // handle here only releases this process's reference; the signal has already been set.
            using (EventWaitHandle handle = new EventWaitHandle(false, EventResetMode.ManualReset, "CloseSplashScreenEventSplashScreenStarter"))
            {
                handle.Set();
            }
        }

        private void ShowTip()
        {
            this.ShowUpgradeTip();
        }

        /// <summary>
        /// Shows the upgrade tip on roughly half of launches, using the low part of the tick count
        /// as a cheap random source. Only remainders 0, 1 and 2 out of the six possible (0 to 5)
        /// show it. For example, a tick count of 1003 gives a remainder of 1, so the tip is shown.
        /// </summary>
        private void ShowUpgradeTip()
        {
            // Make a random based on milisecond, not second,
            // because it'll show a tip if user stays in the app
            // for some time
            int ms = Environment.TickCount;
            // Uses the millisecond tick count rather than seconds so the value changes between
            // close launches. A tick count of 12000 gives 0 and shows the tip; 12005 gives 5 and
            // does not.
            int random = ms % 6;
            if (random == 0 || random == 1 || random == 2)
            {
                this.ShowNotification(Resources.UpgradeForMoreFeatures,
                                      Helper.BuyNow);
            }
        }

        /// <summary>
        /// Check software requirements
        /// </summary>
        private void CheckRequirements()
        {
        }
        #endregion

        private delegate void ErrorReporter(SellanexException ex);

        private delegate void Notifier(string text);

        private delegate void NotifierWithEvent(string text, MethodInvoker messageClickEventCallback);

        private delegate void ProcessEventConsumer(ProcessItemEventArgs e);
    }
}
