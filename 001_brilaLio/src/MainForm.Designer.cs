#pragma warning disable 1591

using Resources = brilaLio.Properties.Resources;

namespace brilaLio
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using Elegant.Ui;
    using Button = Elegant.Ui.Button;
    using CheckBox = Elegant.Ui.CheckBox;
    using Label = Elegant.Ui.Label;
    using StatusBar = Elegant.Ui.StatusBar;

    partial class MainForm
    {
        private IContainer components = null;

        private SellanexApplicationMenu AppMenu;

        Ribbon Ribbon;
        SellanexGrid Grid;
        ImageToPdfPage ImageToPdfPage;
        MergePage MergePage;
        SplitPage SplitPage;
        GrabAttachmentPage GrabAttachmentPage;
        AddAttachmentPage AddAttachmentPage;
        BurstPage BurstPage;
        GrabTextPage GrabTextPage;
        EncryptPage EncryptPage;
        DecryptPage DecryptPage;
        TextToPdfPage TextToPdfPage;
        TextWatermarkPage TextWatermarkPage;
        ImageWatermarkPage ImageWatermarkPage;
        SignPage SignPage;
        UploadPage UploadPage;

        StatusBar StatusBar;
        StatusBarNotificationsArea StatusBarNotificationsArea;
        StatusBarPane StatusBarNotificationsAreaPane;
        Label ActionInfo;
        StatusBarControlsArea StatusBarControlsArea;
        StatusBarPane StatusBarControlsAreaPane;

        FormFrameSkinner formFrameSkinner;

        private NotifyIcon NotifyIcon;
        private ContextMenuStrip NotifyIconContextMenu;
        private ToolStripMenuItem ExitToolStripMenuItem;
        private ToolStripMenuItem ShowToolStripMenuItem;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
                // Mono's NotifyIcon doesn't join the container it is given, so it is hidden and
                // disposed here, while the display is still there, not later by its finalizer.
                this.NotifyIcon.Visible = false;
                this.NotifyIcon.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeCommonGroups()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MainForm));
            this.MoveGroup = new RibbonGroup();
            this.MoveUp = new Button();
            this.MoveDown = new Button();
            this.RemoveSelection = new Button();
            this.RemoveAll = new Button();
            this.OptionsGroup = new RibbonGroup();
            this.SetOutputFolder = new OutputFolderHistoryDropDown();
            this.OutputFolderHistory = new PopupMenu();
            this.Bookmark = new CheckBox();
            this.Hyperlink = new CheckBox();
            this.Navigator = new CheckBox();
            this.ActionGroup = new RibbonGroup();
            this.Act = new Button();

            ((ISupportInitialize)(this.MoveGroup)).BeginInit();
            this.MoveGroup.SuspendLayout();
            ((ISupportInitialize)(this.OptionsGroup)).BeginInit();
            this.OptionsGroup.SuspendLayout();
            ((ISupportInitialize)(this.ActionGroup)).BeginInit();
            this.ActionGroup.SuspendLayout();

            // 
            // MoveGroup
            // 
            this.MoveGroup.Controls.Add(this.MoveUp);
            this.MoveGroup.Controls.Add(this.MoveDown);
            this.MoveGroup.Controls.Add(this.RemoveSelection);
            this.MoveGroup.Controls.Add(this.RemoveAll);
            this.MoveGroup.DialogLauncherButtonVisible = false;
            this.MoveGroup.Enabled = false;
            this.MoveGroup.Id = "845e8daa-a5a0-4d41-ae9c-09837b1fdc17";
            this.MoveGroup.Location = new System.Drawing.Point(226, 3);
            this.MoveGroup.Name = "MoveGroup";
            this.MoveGroup.Size = new System.Drawing.Size(198, 94);
            this.MoveGroup.SmallImages.Images.AddRange(new[] { new ControlImage("Normal", Resources.Move16) });
            this.MoveGroup.TabIndex = 1;
            this.MoveGroup.Text = "Move";
            // 
            // MoveUp
            // 
            this.MoveUp.CommandName = "MoveUp";
            this.MoveUp.Id = "c0e765e0-415d-42a5-9eed-d7106522666c";
            this.MoveUp.InformativenessMaximumLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
            this.MoveUp.Location = new System.Drawing.Point(7, 0);
            this.MoveUp.Name = "MoveUp";
            this.MoveUp.ScreenTip.Caption = "Move Up";
            this.MoveUp.ScreenTip.Image = global::brilaLio.Properties.Resources.MoveUp16;
            this.MoveUp.ScreenTip.Text = "Move up the selected items";
            this.MoveUp.Size = new System.Drawing.Size(42, 72);
            this.MoveUp.SmallImages.Images.AddRange(new[] { new ControlImage("Normal", Resources.MoveUp16) });
            this.MoveUp.TabIndex = 0;
            this.MoveUp.Text = "Move Up";
            // 
            // MoveDown
            // 
            this.MoveDown.CommandName = "MoveDown";
            this.MoveDown.Id = "65fa08ec-20f0-4e6a-8649-adb9d3a9b2a8";
            this.MoveDown.InformativenessMaximumLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
            this.MoveDown.Location = new System.Drawing.Point(49, 0);
            this.MoveDown.Name = "MoveDown";
            this.MoveDown.ScreenTip.Caption = "Move Down";
            this.MoveDown.ScreenTip.Image = global::brilaLio.Properties.Resources.MoveDown16;
            this.MoveDown.ScreenTip.Text = "Move down the selected items";
            this.MoveDown.Size = new System.Drawing.Size(42, 72);
            this.MoveDown.SmallImages.Images.AddRange(new[] { new ControlImage("Normal", Resources.MoveDown16) });
            this.MoveDown.TabIndex = 1;
            this.MoveDown.Text = "Move Down";
            // 
            // RemoveSelection
            // 
            this.RemoveSelection.CommandName = "RemoveSelection";
            this.RemoveSelection.Id = "aeab6639-6a92-406b-92e9-9aa8c7ebb174";
            this.RemoveSelection.InformativenessMaximumLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
            this.RemoveSelection.Location = new System.Drawing.Point(91, 0);
            this.RemoveSelection.Name = "RemoveSelection";
            this.RemoveSelection.ScreenTip.Caption = "Remove Selection";
            this.RemoveSelection.ScreenTip.Image = global::brilaLio.Properties.Resources.Remove16;
            this.RemoveSelection.ScreenTip.Text = "Remove Selected Items";
            this.RemoveSelection.Size = new System.Drawing.Size(52, 72);
            this.RemoveSelection.SmallImages.Images.AddRange(new[] { new ControlImage("Normal", Resources.Remove16) });
            this.RemoveSelection.TabIndex = 2;
            this.RemoveSelection.Text = "Remove Selection";            
            // 
            // RemoveAll
            // 
            this.RemoveAll.CommandName = "RemoveAll";
            this.RemoveAll.Id = "86c8a2f0-e451-4030-a1db-703d280fb624";
            this.RemoveAll.InformativenessMinimumLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:LargeImageWithText";
            this.RemoveAll.LargeImages.Images.AddRange(new[] { new ControlImage("Normal", Resources.RemoveAll) });
            this.RemoveAll.Location = new System.Drawing.Point(143, 0);
            this.RemoveAll.Name = "RemoveAll";
            this.RemoveAll.ScreenTip.Caption = "Remove All";
            this.RemoveAll.ScreenTip.Image = global::brilaLio.Properties.Resources.RemoveAll;
            this.RemoveAll.ScreenTip.Text = "Remove All Items";
            this.RemoveAll.Size = new System.Drawing.Size(47, 72);
            this.RemoveAll.SmallImages.Images.AddRange(new[] { new ControlImage("Normal", Resources.RemoveAll16) });
            this.RemoveAll.TabIndex = 3;
            this.RemoveAll.Text = "Remove All";   
            // 
            // OptionsGroup
            // 
            this.OptionsGroup.Controls.Add(this.SetOutputFolder);
            this.OptionsGroup.Controls.Add(this.Bookmark);
            this.OptionsGroup.Controls.Add(this.Hyperlink);
            this.OptionsGroup.Controls.Add(this.Navigator);
            this.OptionsGroup.DialogLauncherButtonVisible = false;
            this.OptionsGroup.Id = "783d147b-8fd5-48d6-b286-265943ad2341";
            this.OptionsGroup.Location = new System.Drawing.Point(181, 3);
            this.OptionsGroup.Name = "OptionGroup";
            this.OptionsGroup.Size = new System.Drawing.Size(148, 94);
            this.OptionsGroup.SmallImages.Images.AddRange(new[] { new ControlImage("Normal", Resources.Option16) });
            this.OptionsGroup.TabIndex = 1;
            this.OptionsGroup.Text = "Options";
            // 
            // SetOutputFolder
            // 
            this.SetOutputFolder.Id = "9fa42668-a9bf-408d-b8cc-7cf789233fbc";
            this.SetOutputFolder.LargeImages.Images.AddRange(new[] { new ControlImage("Normal", Resources.SetFolder) });
            this.SetOutputFolder.Location = new System.Drawing.Point(4, 2);
            this.SetOutputFolder.SmallImages.Images.AddRange(new[] { new ControlImage("Normal", Resources.SetFolder16) });
            this.SetOutputFolder.Name = "SetOutputFolder";
            this.SetOutputFolder.Popup = this.OutputFolderHistory;
            this.SetOutputFolder.ScreenTip.Caption = "Set Output Folder (Ctrl + O Click/Ctrl + M Drop Down)";
            this.SetOutputFolder.ScreenTip.Image = global::brilaLio.Properties.Resources.SetFolder;
            this.SetOutputFolder.ScreenTip.Text = "Set output folder for generated documents. Click the drop down menu to choose from history and click the folder to browse the file system";
            this.SetOutputFolder.Size = new System.Drawing.Size(63, 72);
            this.SetOutputFolder.TabIndex = 3;
            this.SetOutputFolder.Text = "Set Output Folder";            
            // 
            // OutputFolderHistory
            // 
            this.OutputFolderHistory.PlacementMode = PopupPlacementMode.BelowItem;
            this.OutputFolderHistory.Size = new System.Drawing.Size(100, 100);
            // 
            // Bookmark
            // 
            this.Bookmark.Id = "fab80d01-7591-4c63-9de0-02ced8543f93";
            this.Bookmark.Location = new System.Drawing.Point(69, 2);
            this.Bookmark.Name = "Bookmark";
            this.Bookmark.ScreenTip.Caption = "Bookmark (Ctrl + B)";
            this.Bookmark.ScreenTip.Text = "Check to add bookmarks to the generated PDF documents";
            this.Bookmark.Size = new System.Drawing.Size(74, 24);
            this.Bookmark.TabIndex = 0;
            this.Bookmark.Text = "Bookmark";            
            // 
            // Hyperlink
            // 
            this.Hyperlink.Id = "c053082c-eb22-435b-97e6-8f96b417a9cc";
            this.Hyperlink.Location = new System.Drawing.Point(69, 26);
            this.Hyperlink.Name = "Hyperlink";
            this.Hyperlink.ScreenTip.Caption = "Hyperlink (Ctrl + H)";
            this.Hyperlink.ScreenTip.Text = "Check to add hyperlinks to the generated PDF documents";
            this.Hyperlink.Size = new System.Drawing.Size(71, 24);
            this.Hyperlink.TabIndex = 1;
            this.Hyperlink.Text = "Hyperlink";            
            // 
            // Navigator
            // 
            this.Navigator.Id = "22f0a3ba-ff81-472f-8692-d85a471bdf6b";
            this.Navigator.Location = new System.Drawing.Point(69, 50);
            this.Navigator.Name = "Navigator";
            this.Navigator.ScreenTip.Caption = "Navigator (Ctrl + N)";
            this.Navigator.ScreenTip.Text = "Check to add navigation table in the header and footer of the generated PDF documents";
            this.Navigator.Size = new System.Drawing.Size(72, 24);
            this.Navigator.TabIndex = 2;
            this.Navigator.Text = "Navigator";            
            // 
            // ActionGroup
            // 
            this.ActionGroup.Controls.Add(this.Act);
            this.ActionGroup.DialogLauncherButtonVisible = false;
            this.ActionGroup.Enabled = false;
            this.ActionGroup.Id = "e17cdfdc-2bc2-4cb6-bcfa-efbc1520023b";
            this.ActionGroup.Location = new System.Drawing.Point(498, 3);
            this.ActionGroup.Name = "ActionGroup";
            this.ActionGroup.Size = new System.Drawing.Size(95, 94);
            this.ActionGroup.SmallImages.Images.AddRange(new[] { new ControlImage("Normal", Resources.Action16) });
            this.ActionGroup.TabIndex = 3;
            this.ActionGroup.Text = "Action";
            // 
            // Act
            // 
            this.Act.CommandName = "Start";
            this.Act.Id = "d980a991-af2f-4ef4-b1f2-f96fabe1b905";
            this.Act.LargeImages.Images.AddRange(new[] { new ControlImage("Normal", Resources.Start) });
            this.Act.Location = new System.Drawing.Point(5, 0);
            this.Act.Name = "Start";
            this.Act.ScreenTip.Caption = "Start (Ctrl + P)";
            this.Act.ScreenTip.Image = global::brilaLio.Properties.Resources.Start;
            this.Act.Size = new System.Drawing.Size(42, 72);
            this.Act.SmallImages.Images.AddRange(new[] { new ControlImage("Normal", Resources.Start16) });
            this.Act.TabIndex = 0;
            this.Act.Text = "Start";

            ((ISupportInitialize)(this.MoveGroup)).EndInit();
            this.MoveGroup.ResumeLayout(false);
            ((ISupportInitialize)(this.OptionsGroup)).EndInit();
            this.OptionsGroup.ResumeLayout(false);
            ((ISupportInitialize)(this.ActionGroup)).EndInit();
            this.ActionGroup.ResumeLayout(false);

            this.commonGroups.Add(this.MoveGroup);
            this.commonGroups.Add(this.OptionsGroup);
            this.commonGroups.Add(this.ActionGroup);
        }

        private RibbonGroup MoveGroup;
        private Button MoveUp;
        private Button MoveDown;
        private Button RemoveSelection;
        private Button RemoveAll;

        private RibbonGroup OptionsGroup;
        private CheckBox Bookmark;
        private CheckBox Hyperlink;
        private CheckBox Navigator;
        private OutputFolderHistoryDropDown SetOutputFolder;
        private PopupMenu OutputFolderHistory;

        private RibbonGroup ActionGroup;
        private Button Act;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.Ribbon = new Elegant.Ui.Ribbon();
            this.Grid = new brilaLio.SellanexGrid();
            this.ImageToPdfPage = new brilaLio.ImageToPdfPage();
            this.GrabAttachmentPage = new brilaLio.GrabAttachmentPage();
            this.MergePage = new brilaLio.MergePage();
            this.SplitPage = new brilaLio.SplitPage();
            this.BurstPage = new brilaLio.BurstPage();
            this.AddAttachmentPage = new brilaLio.AddAttachmentPage();
            this.GrabTextPage = new brilaLio.GrabTextPage();
            this.EncryptPage = new brilaLio.EncryptPage();
            this.DecryptPage = new brilaLio.DecryptPage();
            this.TextToPdfPage = new brilaLio.TextToPdfPage();
            this.TextWatermarkPage = new brilaLio.TextWatermarkPage();
            this.ImageWatermarkPage = new brilaLio.ImageWatermarkPage();
            this.SignPage = new brilaLio.SignPage();
            this.UploadPage = new brilaLio.UploadPage();
            this.StatusBar = new Elegant.Ui.StatusBar();
            this.StatusBarNotificationsArea = new Elegant.Ui.StatusBarNotificationsArea();
            this.StatusBarNotificationsAreaPane = new Elegant.Ui.StatusBarPane();
            this.ActionInfo = new Elegant.Ui.Label();
            this.StatusBarControlsArea = new Elegant.Ui.StatusBarControlsArea();
            this.StatusBarControlsAreaPane = new Elegant.Ui.StatusBarPane();
            this.formFrameSkinner = new Elegant.Ui.FormFrameSkinner();
            this.NotifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.NotifyIconContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ShowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ExitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.Ribbon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ImageToPdfPage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GrabAttachmentPage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MergePage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SplitPage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BurstPage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AddAttachmentPage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GrabTextPage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.EncryptPage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DecryptPage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TextToPdfPage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TextWatermarkPage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ImageWatermarkPage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SignPage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.UploadPage)).BeginInit();
            this.StatusBar.SuspendLayout();
            this.StatusBarNotificationsArea.SuspendLayout();
            this.StatusBarNotificationsAreaPane.SuspendLayout();
            this.StatusBarControlsArea.SuspendLayout();
            this.StatusBarControlsAreaPane.SuspendLayout();
            this.NotifyIconContextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // Ribbon
            // 
            this.Ribbon.ApplicationButtonClick += Ribbon_ApplicationButtonClick;
            this.Ribbon.ApplicationButtonText = "File";
            this.Ribbon.CurrentTabPage = this.ImageToPdfPage;
            this.Ribbon.Dock = System.Windows.Forms.DockStyle.Top;
            this.Ribbon.HelpButtonVisible = false;
            this.Ribbon.Id = "56eb00f4-b322-4624-ba74-6437b2fbe83f";
            this.Ribbon.Location = new System.Drawing.Point(0, 0);
            this.Ribbon.Name = "Ribbon";
            this.Ribbon.Size = new System.Drawing.Size(884, 151);
            this.Ribbon.TabIndex = 0;
            this.Ribbon.TabPages.AddRange(new RibbonTabPage[]
                {
                    this.ImageToPdfPage,
                    this.EncryptPage,
                    this.DecryptPage,
                    this.MergePage,
                    this.SplitPage,
                    this.BurstPage,
                    this.GrabTextPage,
                    this.AddAttachmentPage,
                    this.GrabAttachmentPage,
                    this.TextToPdfPage,
                    this.TextWatermarkPage,
                    this.ImageWatermarkPage,
                    this.SignPage,
                    this.UploadPage
                });
            this.Ribbon.Text = "Ribbon";
            this.Ribbon.CurrentTabPageChanged += new System.EventHandler(this.TabPage_Change);
            this.Ribbon.CurrentTabPageChanging += Ribbon_CurrentTabPageChanging;
            this.Ribbon.Resize += new System.EventHandler(this.Ribbon_Resize);
            // 
            // ImageToPdf
            // 
            this.InitializeRibbonPage(this.ImageToPdfPage, Resources.Image16, "ImageToPdfPage", "Image To PDF");            
            // 
            // GrabAttachment
            // 
            this.InitializeRibbonPage(this.GrabAttachmentPage, Resources.GrabAttachment16, "GrabAttachmentPage", "Grab Attachment");            
            // 
            // Merge
            // 
            this.InitializeRibbonPage(this.MergePage, Resources.Merge16, "MergePage", "Merge");
            // 
            // Split
            // 
            this.InitializeRibbonPage(this.SplitPage, Resources.Split16, "SplitPage", "Split");
            // 
            // burst
            // 
            this.InitializeRibbonPage(this.BurstPage, Resources.Burst16, "BurstPage", "Burst");
            // 
            // AddAttachment
            // 
            this.InitializeRibbonPage(this.AddAttachmentPage, Resources.Attachment16, "AddAttachmentPage", "Add Attachment");
            // 
            // GrabText
            // 
            this.InitializeRibbonPage(this.GrabTextPage, Resources.GrabText16, "GrabTextPage", "Grab Text");
            // 
            // Encrypt
            // 
            this.InitializeRibbonPage(this.EncryptPage, Resources.Encrypt16, "EncryptPage", "Encrypt");
            // 
            // Decrypt
            // 
            this.InitializeRibbonPage(this.DecryptPage, Resources.Decrypt16, "DecryptPage", "Decrypt");
            // 
            // TextToPdf
            // 
            this.InitializeRibbonPage(this.TextToPdfPage, Resources.Text16, "TextToPdfPage", "Text To PDF");
            // 
            // TextWatermark
            // 
            this.InitializeRibbonPage(this.TextWatermarkPage, Resources.Text16, "TextWatermarkPage", "Text Watermark");
            // 
            // ImageWatermark
            // 
            this.InitializeRibbonPage(this.ImageWatermarkPage, Resources.ImageWatermark16, "ImageWatermarkPage", "Image Watermark");
            // 
            // Sign
            // 
            this.InitializeRibbonPage(this.SignPage, Resources.Sign16, "SignPage", "Sign");
            // 
            // Upload
            // 
            this.InitializeRibbonPage(this.UploadPage, Resources.Service16, "UploadPage", "Upload");
            // 
            // Grid
            // 
            this.Grid.AllowDrop = true;
            this.Grid.AutoStretchColumnsToFitWidth = true;
            this.Grid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Grid.Location = new System.Drawing.Point(0, 0);
            this.Grid.Name = "Grid";
            this.Grid.OptimizeMode = SourceGrid.CellOptimizeMode.ForRows;
            this.Grid.SelectionMode = SourceGrid.GridSelectionMode.Row;
            this.Grid.Size = new System.Drawing.Size(940, 380);
            this.Grid.TabIndex = 1;
            this.Grid.TabStop = true;
            // 
            // StatusBar
            // 
            this.StatusBar.Controls.Add(this.StatusBarNotificationsArea);
            this.StatusBar.Controls.Add(this.StatusBarControlsArea);
            this.StatusBar.ControlsArea = this.StatusBarControlsArea;
            this.StatusBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.StatusBar.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.StatusBar.Id = "d0f06e7d-697c-4871-b358-23985876973e";
            this.StatusBar.Location = new System.Drawing.Point(0, 682);
            this.StatusBar.Name = "StatusBar";
            this.StatusBar.NotificationsArea = this.StatusBarNotificationsArea;
            this.StatusBar.Size = new System.Drawing.Size(884, 22);
            this.StatusBar.TabIndex = 2;
            this.StatusBar.Text = "Status Bar";
            // 
            // StatusBarNotificationsArea
            // 
            this.StatusBarNotificationsArea.AutoSize = true;
            this.StatusBarNotificationsArea.Controls.Add(this.StatusBarNotificationsAreaPane);
            this.StatusBarNotificationsArea.Dock = System.Windows.Forms.DockStyle.Fill;
            this.StatusBarNotificationsArea.Id = "b91b7cea-83c3-4ba9-84b1-75648990e165";
            this.StatusBarNotificationsArea.Location = new System.Drawing.Point(0, 0);
            this.StatusBarNotificationsArea.MaximumSize = new System.Drawing.Size(0, 22);
            this.StatusBarNotificationsArea.MinimumSize = new System.Drawing.Size(0, 22);
            this.StatusBarNotificationsArea.Name = "StatusBarNotificationsArea";
            this.StatusBarNotificationsArea.Size = new System.Drawing.Size(818, 22);
            this.StatusBarNotificationsArea.TabIndex = 1;
            // 
            // StatusBarNotificationsAreaPane
            // 
            this.StatusBarNotificationsAreaPane.AutoSize = true;
            this.StatusBarNotificationsAreaPane.Controls.Add(this.ActionInfo);
            this.StatusBarNotificationsAreaPane.Id = "ffcd2a97-ca75-4175-b306-6543cf6c724b";
            this.StatusBarNotificationsAreaPane.Location = new System.Drawing.Point(0, 0);
            this.StatusBarNotificationsAreaPane.MaximumSize = new System.Drawing.Size(0, 22);
            this.StatusBarNotificationsAreaPane.MinimumSize = new System.Drawing.Size(0, 22);
            this.StatusBarNotificationsAreaPane.Name = "StatusBarNotificationsAreaPane";
            this.StatusBarNotificationsAreaPane.Size = new System.Drawing.Size(50, 22);
            this.StatusBarNotificationsAreaPane.TabIndex = 0;
            // 
            // ActionInfo
            // 
            this.ActionInfo.Id = "a64149ac-6ef9-48bf-86f8-ff89d5f1aa7c";
            this.ActionInfo.Location = new System.Drawing.Point(5, 2);
            this.ActionInfo.Name = "ActionInfo";
            this.ActionInfo.Size = new System.Drawing.Size(22, 19);
            this.ActionInfo.TabIndex = 1;
            this.ActionInfo.Text = "Idle";
            // 
            // StatusBarControlsArea
            // 
            this.StatusBarControlsArea.AutoSize = true;
            this.StatusBarControlsArea.Controls.Add(this.StatusBarControlsAreaPane);
            this.StatusBarControlsArea.Dock = System.Windows.Forms.DockStyle.Right;
            this.StatusBarControlsArea.Id = "777a819a-727a-4fe2-8c69-9e80133db517";
            this.StatusBarControlsArea.Location = new System.Drawing.Point(818, 0);
            this.StatusBarControlsArea.MaximumSize = new System.Drawing.Size(0, 22);
            this.StatusBarControlsArea.MinimumSize = new System.Drawing.Size(0, 22);
            this.StatusBarControlsArea.Name = "StatusBarControlsArea";
            this.StatusBarControlsArea.Size = new System.Drawing.Size(66, 22);
            this.StatusBarControlsArea.TabIndex = 0;
            // 
            // StatusBarControlsAreaPane
            // 
            this.StatusBarControlsAreaPane.AutoSize = true;
            this.StatusBarControlsAreaPane.Id = "e268a3b8-1a48-499b-9ec9-216faeb20010";
            this.StatusBarControlsAreaPane.Location = new System.Drawing.Point(0, 0);
            this.StatusBarControlsAreaPane.MaximumSize = new System.Drawing.Size(0, 22);
            this.StatusBarControlsAreaPane.MinimumSize = new System.Drawing.Size(0, 22);
            this.StatusBarControlsAreaPane.Name = "StatusBarControlsAreaPane";
            this.StatusBarControlsAreaPane.Size = new System.Drawing.Size(30, 22);
            this.StatusBarControlsAreaPane.TabIndex = 0;
            // 
            // formFrameSkinner
            // 
            this.formFrameSkinner.Form = this;
            // 
            // NotifyIcon
            // 
            this.NotifyIcon.ContextMenuStrip = NotifyIconContextMenu;
            this.NotifyIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("NotifyIcon")));
            this.NotifyIcon.Text = "brilaLio";
            this.NotifyIcon.Visible = true;
            this.NotifyIcon.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.NotifyIcon_Click);
            // 
            // NotifyIconContextMenu
            // 
            this.NotifyIconContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ShowToolStripMenuItem,
            this.ExitToolStripMenuItem});
            this.NotifyIconContextMenu.Name = "NotifyIconContextMenu";
            this.NotifyIconContextMenu.Size = new System.Drawing.Size(104, 48);
            // 
            // ShowToolStripMenuItem
            // 
            this.ShowToolStripMenuItem.Name = "ShowToolStripMenuItem";
            this.ShowToolStripMenuItem.Size = new System.Drawing.Size(103, 22);
            this.ShowToolStripMenuItem.Text = "&Show";
            this.ShowToolStripMenuItem.Click += new System.EventHandler(this.ShowToolStripMenuItem_Click);
            // 
            // ExitToolStripMenuItem
            // 
            this.ExitToolStripMenuItem.Name = "ExitToolStripMenuItem";
            this.ExitToolStripMenuItem.Size = new System.Drawing.Size(103, 22);
            this.ExitToolStripMenuItem.Text = "E&xit";
            this.ExitToolStripMenuItem.Click += new System.EventHandler(this.ExitToolStripMenuItem_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(227, 230, 232);
            this.WindowState = FormWindowState.Maximized;
            this.Controls.Add(this.Ribbon);
            this.Controls.Add(this.Grid);
            this.Controls.Add(this.StatusBar);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("Sellanex brilaLio")));
            this.Name = "MainForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "brilaLio Express";
            ((System.ComponentModel.ISupportInitialize)(this.Ribbon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ImageToPdfPage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.GrabAttachmentPage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MergePage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SplitPage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BurstPage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AddAttachmentPage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.GrabTextPage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.EncryptPage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DecryptPage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TextToPdfPage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TextWatermarkPage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ImageWatermarkPage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SignPage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.UploadPage)).EndInit();
            this.StatusBar.ResumeLayout(false);
            this.StatusBar.PerformLayout();
            this.StatusBarNotificationsArea.ResumeLayout(false);
            this.StatusBarNotificationsArea.PerformLayout();
            this.StatusBarNotificationsAreaPane.ResumeLayout(false);
            this.StatusBarNotificationsAreaPane.PerformLayout();
            this.StatusBarControlsArea.ResumeLayout(false);
            this.StatusBarControlsArea.PerformLayout();
            this.StatusBarControlsAreaPane.ResumeLayout(false);
            this.StatusBarControlsAreaPane.PerformLayout();
            this.NotifyIconContextMenu.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
