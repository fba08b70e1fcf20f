/*
 * Builds a ribbon page where the user collects attachment files in a gallery and runs a
 * PdfAttachmentAdder over the grid's rows. The gallery's file list is handed to the base page as
 * its option, and each row becomes a source path paired with a destination under the default
 * output folder. InitializeComponent configures the group, buttons and gallery, so NewUpObjects
 * must have created them first. Changes to the gallery's contents or selection all call
 * UpdatePage, which keeps the Remove and Clear buttons in step with the gallery.
 */
using Elegant.Ui;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Button = Elegant.Ui.Button;

namespace brilaLio {
    class AddAttachmentPage : ActionPage<DestinationItem, List<string>> {
        RibbonGroup AttachmentGroup;
        Button AddAttachment, RemoveAttachment, Clear;
        AttachmentGallery AttachmentGallery;

        public override bool ActionClipEnabled { get { return false; } }

        protected override List<string> PageOption => AttachmentGallery.Files;

        /// <summary>
        /// Acting needs at least one grid row and at least one gallery item.
        /// </summary>
        public override bool ReadyToAct => Global.Grid.HasItems && AttachmentGallery.Items.Count > 0;

        protected override string DestinationSuffix { get { return ".Attached"; } }

        public override string IntroInfo => Properties.Resources.AddAttachmentPageIntroInfo;

        public AddAttachmentPage() {
            visibleColumns.Add(Global.Grid.Destination);
        }

        protected override void InitializeActor() {
            actor = new PdfAttachmentAdder();
        }

        protected override DestinationItem GetIthActionItem(SellanexGrid grid, int i) {
            // Path.Combine joins the output folder with row i's Destination cell, so Out and a.pdf
            // give Out\a.pdf; a rooted cell value replaces the folder.
            return new DestinationItem {
                Source = (string)grid.Source.GetValueAt(i),
                Destination = Path.Combine(Global.MainWindow.DefaultOutputFolder, (string)grid.Destination.GetValueAt(i))
            };
        }

        protected override void NewUpObjects() {
            base.NewUpObjects();

            AttachmentGroup = new RibbonGroup();
            AddAttachment = new Button();
            RemoveAttachment = new Button();
            Clear = new Button();
            AttachmentGallery = new AttachmentGallery();
        }

        protected override void InitializeComponent() {
            base.InitializeComponent();
            AttachmentGroup.BeginInit();
            AttachmentGroup.SuspendLayout();
            AttachmentGallery.BeginInit();
            AttachmentGallery.Popup.BeginInit();
            SuspendLayout();

            Controls.Add(AttachmentGroup);
            AttachmentGroup.Controls.Add(AddAttachment);
            AttachmentGroup.Controls.Add(RemoveAttachment);
            AttachmentGroup.Controls.Add(Clear);
            AttachmentGroup.Controls.Add(AttachmentGallery);
            AttachmentGroup.DialogLauncherButtonVisible = false;
            AttachmentGroup.Id = "95645B87-BB00-488f-B74F-B7E5D2658F03";
            AttachmentGroup.Location = new Point(4, 3);
            AttachmentGroup.Name = "AttachmentGroup";
            AttachmentGroup.SmallImages.Images.AddRange(new ControlImage[] {
                new ControlImage("Normal", Properties.Resources.Attachment16)});
            AttachmentGroup.Size = new Size(28, 94);
            AttachmentGroup.TabIndex = 0;
            AttachmentGroup.Text = "Attachment";
            // 
            // AddAttachment
            // 
            AddAttachment.Id = "742A3A0F-F2AC-4117-865F-99C6937964E2";
            AddAttachment.InformativenessMinimumLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:LargeImageWithText";
            AddAttachment.LargeImages.Images.AddRange(new ControlImage[] {
                new ControlImage("Normal", Properties.Resources.AddAttachment)});
            AddAttachment.Location = new Point(143, 0);
            AddAttachment.Name = "AddAttachment";
            AddAttachment.ScreenTip.Caption = "Add Attachment(s)";
            AddAttachment.ScreenTip.Image = Properties.Resources.AddAttachment;
            AddAttachment.ScreenTip.Text = "Add attachment(s) to the attachments gallery";
            AddAttachment.Size = new Size(47, 72);
            AddAttachment.SmallImages.Images.AddRange(new ControlImage[] {
                new ControlImage("Normal", Properties.Resources.AddAttachment16)});
            AddAttachment.TabIndex = 3;
            AddAttachment.Text = "Add Attachment(s)";
            // 
            // RemoveAttachment
            // 
            RemoveAttachment.Enabled = false;
            RemoveAttachment.Id = "BE404E22-2D68-4ec5-AFB8-714D38E0004E";
            RemoveAttachment.InformativenessMinimumLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:LargeImageWithText";
            RemoveAttachment.LargeImages.Images.AddRange(new ControlImage[] {
                new ControlImage("Normal", Properties.Resources.RemoveAttachment)});
            RemoveAttachment.Location = new Point(143, 0);
            RemoveAttachment.Name = "RemoveAttachment";
            RemoveAttachment.ScreenTip.Caption = "Remove Attachment";
            RemoveAttachment.ScreenTip.Image = Properties.Resources.RemoveAttachment;
            RemoveAttachment.ScreenTip.Text = "Remove a attachment file from the attachments gallery";
            RemoveAttachment.Size = new Size(47, 72);
            RemoveAttachment.SmallImages.Images.AddRange(new ControlImage[] {
                new ControlImage("Normal", Properties.Resources.RemoveAttachment16)});
            RemoveAttachment.TabIndex = 3;
            RemoveAttachment.Text = "Remove Attachment";
            // 
            // Clear
            // 
            Clear.Enabled = false;
            Clear.Id = "9A3ABEB4-EBC9-40b1-A8C9-6676F66F424D";
            Clear.InformativenessMinimumLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:LargeImageWithText";
            Clear.LargeImages.Images.AddRange(new ControlImage[] {
                new ControlImage("Normal", Properties.Resources.Clear)});
            Clear.Location = new Point(143, 0);
            Clear.Name = "Clear";
            Clear.ScreenTip.Caption = "Clear";
            Clear.ScreenTip.Image = Properties.Resources.Clear;
            Clear.ScreenTip.Text = "Clear the attachments gallery";
            Clear.Size = new Size(47, 72);
            Clear.SmallImages.Images.AddRange(new ControlImage[] {
                new ControlImage("Normal", Properties.Resources.Clear16)});
            Clear.TabIndex = 3;
            Clear.Text = "Clear";
            // 
            // AttachmentGallery
            // 
            AttachmentGallery.Id = "DA3C75D1-50D5-41f3-8CFD-EC8B34917799";
            AttachmentGallery.Location = new Point(4, 5);
            AttachmentGallery.Name = "AttachmentGallery";
            AttachmentGallery.PopupMinimumItemsInRowCount = 3;
            AttachmentGallery.ExpandButtonVisible = false;
            AttachmentGallery.Size = new Size(19, 66);
            AttachmentGallery.TabIndex = 0;
            AttachmentGallery.Text = "AttachmentGallery";

            AttachmentGroup.EndInit();
            AttachmentGroup.ResumeLayout(false);
            AttachmentGroup.PerformLayout();
            AttachmentGallery.Popup.EndInit();
            AttachmentGallery.EndInit();
            ((System.ComponentModel.ISupportInitialize)this).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        public override void UpdatePage() {
            base.UpdatePage();
            // With no files, any leftover selection is dropped so Remove cannot stay enabled for
            // an item that is gone.
            if (!AttachmentGallery.HasFiles)
                AttachmentGallery.SelectedItem = null;
            RemoveAttachment.Enabled = AttachmentGallery.HasFiles && AttachmentGallery.SelectedItem != null;
            Clear.Enabled = AttachmentGallery.HasFiles;
        }

        protected override void InstallEventHandlers() {
            base.InstallEventHandlers();
            // One handler serves both add and remove, so the button states follow additions and
            // removals alike.
            ControlEventHandler handler = new ControlEventHandler((sender, e) => {
                UpdatePage();
            });
            AttachmentGallery.ControlAdded += handler;
            AttachmentGallery.ControlRemoved += handler;
            AttachmentGallery.SelectedItemChanged += (sender, e) => UpdatePage();
            AddAttachment.Click += (sender, e) => {
                FilesSelectorWrapper.GetFiles(FileFormat.AllFiles.Filter, true, files => {
                    // A null result means no files came back, and nothing is added.
                    if (files == null)
                        return;
                    foreach (var file in files)
                        AttachmentGallery.AddFile(file);
                });
            };
            RemoveAttachment.Click += (sender, e) => {
                if (AttachmentGallery.HasFiles && AttachmentGallery.SelectedItem != null)
                    AttachmentGallery.Items.Remove(AttachmentGallery.SelectedItem);
            };
            Clear.Click += (sender, e) => {
                AttachmentGallery.Items.Clear();
            };
        }
    }
}
