/*
 * Provides the base for ribbon tab pages that run a batch action over the rows of the shared file
 * grid. The constructor marks the Id, Source and Status columns as visible. It can start a
 * background worker that prepares the page's objects, and it can call Initialize, which waits for
 * that worker or creates the objects itself before building controls and installing handlers.
 * StartAction checks readiness, saves the current settings as an action clip unless an equal one
 * exists, marks the window busy, freezes the grid and calls Act. ActionPage implements Act by
 * turning grid rows into typed items and passing them, with the page's option object, to an actor.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using EPocalipse.IFilter;
using Elegant.Ui;
using System.Xml;

namespace brilaLio
{
    [Obfuscation(Feature = "renaming", ApplyToMembers = true)]
    abstract class SellanexRibbonPage : RibbonTabPage
    {
        /// <summary>
        /// Columns this page shows in the grid; the constructor seeds Id, Source and Status, and
        /// HasOutput and HasOptionGroup read it.
        /// </summary>
        protected Collection<SellanexGridBase<string>.SellanexGridColumnInfo> visibleColumns;
        /// <summary>
        /// Set once Initialize has built the controls, so Load builds the page only on first use.
        /// </summary>
        protected bool componentsInitialized;

        /// <summary>
        /// Created in the constructor to rerun UpdatePage; subclasses can attach it to control
        /// events.
        /// </summary>
        protected EventHandler defaultHandler;

        protected abstract void Act();

        public virtual bool AllowRedundancy
        {
            get { return false; }
        }

        public virtual PdfLetOption PdfLets
        {
            get { return PdfLetOption.NoPdfLets; }
        }

        protected virtual string DestinationSuffix
        {
            get { return string.Empty; }
        }

        public virtual string InitialDirectory
        {
            get { return Helper.MyDocuments; }
        }

        public virtual FileFormat SourceFormat
        {
            get { return FileFormat.PdfFormat; }
        }

        public virtual FileFormat[] SourceFormats
        {
            get { return new[] { SourceFormat }; }
        }

        public virtual FileFormat DestinationFormat
        {
            get { return FileFormat.PdfFormat; }
        }

        public virtual bool ReadyToAct
        {
            get { return Global.Grid.HasItems; }
        }

        public virtual bool OrderMatters
        {
            get { return false; }
        }

        public virtual bool HasOutput
        {
            get { return IsColumnVisible(Global.Grid.Destination); }
        }

        public bool HasOptionGroup
        {
            // The first and third checks give the same answer unless a subclass overrides
            // HasOutput.
            get { return visibleColumns.Contains(Global.Grid.Destination) || ((this.PdfLets != PdfLetOption.NoPdfLets) || this.HasOutput); }
        }

        public virtual bool PrinterDependent
        {
            get { return false; }
        }

        public virtual string ActionName
        {
            get
            {
                string raw = GetType().Name;
                // Cuts the type name at its first "Page", ignoring case, so a type named SplitPage
                // yields "Split".
                return raw.Substring(0, raw.IndexOf("Page", StringComparison.OrdinalIgnoreCase));
            }
        }

        public string DefaultActionClipName
        {
            get { return ActionName + Helper.TimeStamp; }
        }

        public bool HasNonCommonGroup
        {
            get
            {
                bool isCommonGroup = false;
                // Walks the controls from last to first and returns true at the first group not
                // found among the main window's common groups; a page holding only common groups
                // returns false.
                for (int i = Controls.Count - 1; i >= 0; --i)
                {
                    var group = (RibbonGroup)Controls[i];
                    foreach (var commonGroup in Global.MainWindow.CommonGroups)
                        if (commonGroup != group)
                            isCommonGroup = false;
                        else
                        {
                            isCommonGroup = true;
                            break;
                        }
                    if (!isCommonGroup)
                        return true;
                }
                return false;
            }
        }

        public virtual bool ActionClipEnabled
        {
            get { return HasNonCommonGroup; }
        }

        public virtual bool SelectionSensitive
        {
            get { return false; }
        }

        public virtual string IntroInfo
        {
            get { return string.Empty; }
        }

        protected virtual bool NeedBackgroundLoading
        {
            get { return false; }
        }

        protected System.ComponentModel.BackgroundWorker backgroundLoader;
        /// <summary>
        /// Volatile because the worker thread writes it while Initialize polls it on another
        /// thread.
        /// </summary>
        protected volatile bool backgroundLoadingFinished = false;

        void StartBackgroundLoader()
        {
            if (this.NeedBackgroundLoading)
            {
                this.backgroundLoader = new System.ComponentModel.BackgroundWorker();
                this.backgroundLoader.DoWork += (sender, e) =>
                {
                    // The flag is set even when loading fails, so Initialize stops waiting.
                    try
                    {
                        // The base DoBackgroundLoading lowers the thread priority, then
                        // NewUpObjects creates the page's objects on the worker thread.
                        DoBackgroundLoading();
                        NewUpObjects();
                    }
                    finally
                    {
                        this.backgroundLoadingFinished = true;
                    }
                };
                this.backgroundLoader.RunWorkerAsync();
            }
        }

        public SellanexRibbonPage()
            : this(false)
        {
        }

        public SellanexRibbonPage(bool initialize)
        {
            // Started first so loading overlaps the rest of construction.
            StartBackgroundLoader();
            this.defaultHandler = (sender, e) => UpdatePage();
            visibleColumns = new Collection<SellanexGridBase<string>.SellanexGridColumnInfo>();
            visibleColumns.Add(Global.Grid.Id);
            visibleColumns.Add(Global.Grid.Source);
            visibleColumns.Add(Global.Grid.Status);
            // With false, the page is built later by Load.
            if (initialize)
                Initialize();
        }

        protected virtual void DoBackgroundLoading()
        {
            System.Threading.Thread.CurrentThread.Priority = System.Threading.ThreadPriority.Lowest;
        }

        protected virtual void InstallEventHandlers()
        {
        }

        protected void SaveActionClip()
        {
            // Pages that hold only common groups save no clip.
            if (!ActionClipEnabled)
                return;
            XmlDocument doc;
            var newItem = SellanexActionClip.CreateActionClipNode(out doc);
            // Stops at the first stored clip whose node equals the new one, so identical settings
            // are saved once.
            foreach (var clip in Global.MainWindow.ActionClips.ActionClipsList)
            {
                var oldItem = SellanexActionClip.ExtractActionClipNode(clip.FullName);
                if (SellanexActionClip.EqualActionClipNode(oldItem, newItem))
                    return;
            }
            var newClip = SellanexActionClip.ActionClipsDir + DefaultActionClipName + Global.XmlExt;
            SellanexActionClip.ExportActionClip(newClip, string.Empty, doc);
        }

        protected virtual void Initialize()
        {
            // Spins until the worker's flag is set, so background-created objects exist before the
            // controls are built.
            if (this.NeedBackgroundLoading)
            {
                while (!this.backgroundLoadingFinished) ;
            }
            else
                NewUpObjects();
            InitializeComponent();
            this.componentsInitialized = true;
            InstallEventHandlers();
        }

        protected virtual void NewUpObjects()
        {
            InitializeActor();
        }

        protected virtual void InitializeComponent()
        {
        }

        protected virtual void InitializeActor()
        {
        }

        protected static void SetXmlElementAttribute(XmlElement xmlEle, string name, string value)
        {
            // Empty names or values add no attribute, so unset options are simply absent from the
            // clip.
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(value))
                return;
            xmlEle.SetAttribute(name, value);
        }

        protected static void SetComboBoxByActionClip(XmlElement actionClipNode, Elegant.Ui.ComboBox box)
        {
            // Clips store one-based indexes: a stored 3 selects index 2, while missing,
            // unparsable, zero or too-large values leave the selection unchanged.
            var nominalValue = Helper.ParseInt(actionClipNode.GetAttribute(box.Name));
            if (!nominalValue.HasValue)
                return;
            if (nominalValue <= 0 || nominalValue > box.Items.Count)
                return;
            box.SelectedIndex = nominalValue.Value - 1;
        }

        protected static void SetCheckBoxByActionClip(XmlElement actionClipNode, Elegant.Ui.CheckBox box)
        {
            // Unlike the combo box helper, this applies whatever ParseBool returns for the
            // attribute named after the box.
            box.Checked = Helper.ParseBool(actionClipNode.GetAttribute(box.Name));
        }

        public virtual void UpdatePage()
        {
            Global.MainWindow.UpdateActionGroup();
        }

        public virtual bool IsValidItem(string item)
        {
            // Empty paths, missing files and names without an extension are rejected before the
            // source format check.
            if (string.IsNullOrEmpty(item) || !File.Exists(item))
                return false;
            var info = new FileInfo(item);
            if (string.IsNullOrEmpty(info.Extension))
                return false;
            return SourceFormat.IsOneOf(item);
        }

        public bool IsColumnVisible(SellanexGridBase<string>.SellanexGridColumnInfo colHead)
        {
            return visibleColumns.Contains(colHead);
        }

        public virtual string GetDestination(string item)
        {
            // Only the source's base name is kept: for C:\a\report.pdf and suffix "_x" the result
            // is "report_x" followed by the destination format's extension.
            return Path.GetFileNameWithoutExtension(item) + DestinationSuffix + DestinationFormat.Extension;
        }

        public void StartAction()
        {
            // By default, readiness means the grid has items.
            if (!ReadyToAct)
                return;
            SaveActionClip();

            Global.MainWindow.Status = WorkStatus.Busy;
            Global.MainWindow.UpdateRibbon();

            // Cells are frozen before Act reads the rows.
            Global.Grid.FreezeCells(true);
            Global.MainWindow.UpdateNotifyIconMenu();
            Act();
        }

        public virtual void OnTabPageChanged()
        {
        }

        public virtual void ImportActionClip(XmlElement actionClipNode)
        {
        }

        public virtual void ExportActionClip(XmlElement actionClipNode)
        {
        }

        public static void InstallHandlersForActor(EventHandler<ProcessItemEventArgs> itemStartedHandler,
                                                   EventHandler<ProcessItemEventArgs> itemFinishedHandler,
                                                   EventHandler<ProcessItemEventArgs> allItemsFinishedHandler)
        {
            // Each call adds the handlers again, so calling twice makes them fire twice.
            VirtualActor.ItemStarted += itemStartedHandler;
            VirtualActor.ItemFinished += itemFinishedHandler;
            VirtualActor.AllItemsFinished += allItemsFinishedHandler;
        }

        public virtual void Load()
        {
            if (!componentsInitialized)
                Initialize();
        }
    }

    abstract class ActionPage<ItemType, OptionType> : SellanexRibbonPage where ItemType : ActionItem
    {
        /// <summary>
        /// While this is null, Act still records recent files but executes nothing.
        /// </summary>
        protected Actor<ItemType, OptionType> actor;

        protected abstract ItemType GetIthActionItem(SellanexGrid grid, int i);

        public ActionPage(bool initialize)
            : base(initialize)
        {
        }

        public ActionPage()
            : this(false)
        {
        }

        protected override void Act()
        {
            var grid = Global.Grid;
            int count = grid.RowsCount;
            // Row 0 is skipped, so a grid with four rows yields three items at indexes 0 to 2.
            var actionItems = new ItemType[count - 1];

            for (int i = 1; i < count; i++)
            {
                actionItems[i - 1] = GetIthActionItem(grid, i);
            }
            foreach (var item in actionItems)
                Global.RecentFiles.Add(item.ToString());
            if (actor != null)
                actor.Execute(actionItems, PageOption);
        }

        /// <summary>
        /// Returns default(OptionType) unless a page overrides it to hand its settings to the
        /// actor.
        /// </summary>
        protected virtual OptionType PageOption { get { return default(OptionType); } }
    }
}
