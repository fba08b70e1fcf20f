/*
 * Builds the application menu: two shared static buttons for adding files and adding a folder, a
 * per-instance feedback button, and the recent-files control as the right pane. The static
 * constructor configures the two shared buttons once. The runtime runs it before the first
 * instance constructor, so InitializeComponent places buttons that are already configured into
 * Items. Instance setup sets its properties between BeginInit and EndInit, then InstallHandlers
 * wires the feedback click. The add buttons get command names here but no click handlers.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Security.Principal;

namespace brilaLio
{
    internal class SellanexApplicationMenu : Elegant.Ui.ApplicationMenu
    {
        /// <summary>
        /// There is one button per process, not one per menu: every SellanexApplicationMenu
        /// instance adds this same object to its Items.
        /// </summary>
        private static Elegant.Ui.Button AddFilesMenuItem = new Elegant.Ui.Button();
        private static Elegant.Ui.Button AddFolderMenuItem = new Elegant.Ui.Button();
        private Elegant.Ui.Button FeedbackMenuItem;

        /// <summary>
        /// Returns the shared static button whether or not a menu instance exists. Reading it
        /// triggers the static constructor first, so the button is already configured.
        /// </summary>
        public static Elegant.Ui.Button AddFilesButton
        {
            get
            {
                return AddFilesMenuItem;
            }
        }

        public static Elegant.Ui.Button AddFolderButton
        {
            get
            {
                return AddFolderMenuItem;
            }
        }

        public SellanexApplicationMenu()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The click handler is attached only after EndInit has closed the initialization bracket
        /// around the property setup.
        /// </summary>
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.FeedbackMenuItem = new Elegant.Ui.Button();

            this.Items.AddRange(new System.Windows.Forms.Control[]
			{
                AddFilesMenuItem,
                AddFolderMenuItem,
                this.FeedbackMenuItem});

            // 
            // FeedbackMenuItem
            // 
            this.FeedbackMenuItem.DescriptionText = "Tell us what you think or report a bug";
            this.FeedbackMenuItem.InformativenessMinimumLevel = "Elegant.Ui.ApplicationMenuButtonInformativenessLevel:LargeWithDescription";
            this.FeedbackMenuItem.Id = "2adb9288-888c-4e95-b8b8-331a4895f938";
            this.FeedbackMenuItem.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
															new Elegant.Ui.ControlImage("Normal", brilaLio.Properties.Resources.Feedback)});
            this.FeedbackMenuItem.Location = new System.Drawing.Point(0, 349);
            this.FeedbackMenuItem.Name = "FeedbackMenuItem";
            this.FeedbackMenuItem.Size = new System.Drawing.Size(167, 38);
            this.FeedbackMenuItem.TabIndex = 29;
            this.FeedbackMenuItem.Text = "Feedback";

            //
            // ApplicationMenu
            //
            this.ExitButtonCommandName = "Exit";
            this.ExitButtonText = "Exit brilaLio";
            this.OptionsButtonVisible = false;
            this.PlacementMode = Elegant.Ui.PopupPlacementMode.BelowAlignedLeft;
            this.RightPaneControl = Global.RecentFiles.Control;
            this.Size = new System.Drawing.Size(100, 100);

            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

            InstallHandlers();
        }

        /// <summary>
        /// The handler is an anonymous delegate, so it cannot be unsubscribed later. Each menu
        /// instance attaches its own.
        /// </summary>
        private void InstallHandlers()
        {
            this.FeedbackMenuItem.Click += delegate
            {
                Helper.OpenUrl(new Uri("http://www.feedback.example/ContactUs.aspx"));
            };
        }

        static SellanexApplicationMenu()
        {
            // 
            // AddFilesButton
            // 
            AddFilesMenuItem.CommandName = "AddFiles";
            AddFilesMenuItem.DescriptionText = "Add Files From File Systems";
            AddFilesMenuItem.Id = "13b3a3ce-d1c3-47ba-9cf0-cd7c18f7b4e2";
            AddFilesMenuItem.InformativenessMinimumLevel = "Elegant.Ui.ApplicationMenuButtonInformativenessLevel:LargeWithDescription";
            AddFilesMenuItem.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
                new Elegant.Ui.ControlImage("Normal", brilaLio.Properties.Resources.AddFiles)});
            AddFilesMenuItem.Location = new System.Drawing.Point(6, 0);
            AddFilesMenuItem.Name = "AddFilesMenuItem";
            // The shortcut appears only as caption text; nothing in this class binds the key.
            AddFilesMenuItem.ScreenTip.Caption = "Add Files (Ctrl + F)";
            AddFilesMenuItem.ScreenTip.Image = brilaLio.Properties.Resources.AddFiles;
            AddFilesMenuItem.ScreenTip.Text = "Add files to brilaLio";
            AddFilesMenuItem.Size = new System.Drawing.Size(42, 72);
            AddFilesMenuItem.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
                new Elegant.Ui.ControlImage("Normal", brilaLio.Properties.Resources.AddFiles16)});
            AddFilesMenuItem.TabIndex = 0;
            AddFilesMenuItem.Text = "Add Files";

            // 
            // AddFolderButton
            // 
            AddFolderMenuItem.CommandName = "AddFolder";
            AddFolderMenuItem.DescriptionText = "Add Files From A Folder";
            AddFolderMenuItem.Id = "4b428fc0-c933-4df1-b6c1-e4a127fe1be9";
            AddFolderMenuItem.InformativenessMinimumLevel = "Elegant.Ui.ApplicationMenuButtonInformativenessLevel:LargeWithDescription";
            AddFolderMenuItem.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
                new Elegant.Ui.ControlImage("Normal", brilaLio.Properties.Resources.AddFolder)});
            AddFolderMenuItem.Location = new System.Drawing.Point(6, 0);
            AddFolderMenuItem.Name = "AddFolderMenuItem";
            AddFolderMenuItem.ScreenTip.Caption = "Add Folder (Ctrl + D)";
            AddFolderMenuItem.ScreenTip.Image = brilaLio.Properties.Resources.AddFolder;
            AddFolderMenuItem.ScreenTip.Text = "Add files in a folder to brilaLio";
            AddFolderMenuItem.Size = new System.Drawing.Size(42, 72);
            AddFolderMenuItem.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
                new Elegant.Ui.ControlImage("Normal", brilaLio.Properties.Resources.AddFolder16)});
            AddFolderMenuItem.TabIndex = 0;
            AddFolderMenuItem.Text = "Add Folder";
        }
    }
}
