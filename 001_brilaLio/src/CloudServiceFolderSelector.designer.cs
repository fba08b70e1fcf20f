using System;
using System.Windows.Forms;
using Elegant.Ui;
using System.ComponentModel;
using BrightIdeasSoftware;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace brilaLio
{
	partial class CloudServiceFolderSelector
	{
		#region Define components
		
		private IContainer components;
		private OfficePanel panel;
		private Elegant.Ui.Button closeButton;
		private Elegant.Ui.Button makeNewFolderButton;
		private Elegant.Ui.Button reload;
		private Elegant.Ui.CheckBox showGroup;
		private CNPOPSOFT.Controls.LoadingCircle loadingCircle;
		private Elegant.Ui.Button cancelLoading;
		private ImageList smallImageList;
		private HotItemStyle hotItemStyle;
		private ObjectListView folderList;
		private OLVColumn nameColumn;
		private Elegant.Ui.TextBox searchTextBox;
		private Elegant.Ui.Button okButton;
		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(CloudServiceFolderSelector));
			this.smallImageList = new ImageList(components);
			this.hotItemStyle = new HotItemStyle();
			this.panel = new OfficePanel();
			this.okButton = new Elegant.Ui.Button();
			this.searchTextBox = new Elegant.Ui.TextBox();
			this.cancelLoading = new Elegant.Ui.Button();
			this.loadingCircle = new CNPOPSOFT.Controls.LoadingCircle();
			this.showGroup = new Elegant.Ui.CheckBox();
			this.makeNewFolderButton = new Elegant.Ui.Button();
			this.reload = new Elegant.Ui.Button();
			this.folderList = new BrightIdeasSoftware.ObjectListView();
			this.nameColumn = new BrightIdeasSoftware.OLVColumn();
			this.closeButton = new Elegant.Ui.Button();
			this.panel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.folderList)).BeginInit();
			this.SuspendLayout();
			// 
			// smallImageList
			// 
			this.smallImageList.ImageStream = ((ImageListStreamer)(resources.GetObject("smallImageList.ImageStream")));
			this.smallImageList.TransparentColor = Color.Transparent;
			this.smallImageList.Images.SetKeyName(0, "Folder16.png");
			// 
			// hotItemStyle
			// 
			this.hotItemStyle.BackColor = Color.PeachPuff;
			this.hotItemStyle.Font = null;
			this.hotItemStyle.ForeColor = Color.MediumBlue;
			// 
			// panel
			// 
			this.panel.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
			this.panel.AutoSize = true;
			this.panel.BackColor = Color.FromArgb(220, 236, 248);
			this.panel.BaseColor = Color.FromArgb(215, 227, 242);
			this.panel.BaseColorOn = Color.FromArgb(215, 227, 242);
			this.panel.Caption = "Select Folder";
			this.panel.Controls.Add(this.okButton);
			this.panel.Controls.Add(this.searchTextBox);
			this.panel.Controls.Add(this.cancelLoading);
			this.panel.Controls.Add(this.loadingCircle);
			this.panel.Controls.Add(this.showGroup);
			this.panel.Controls.Add(this.makeNewFolderButton);
			this.panel.Controls.Add(this.reload);
			this.panel.Controls.Add(this.folderList);
			this.panel.Controls.Add(this.closeButton);
			this.panel.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			this.panel.Location = new Point(0, 0);
			this.panel.Name = "panel";
			this.panel.Opacity = 255;
			this.panel.Size = new Size(469, 329);
			this.panel.Speed = 8;
			this.panel.TabIndex = 0;
			// 
			// okButton
			// 
			this.okButton.Id = "5bc6b5c6-6c5c-4b52-8741-b1233d34d326";
			this.okButton.Location = new Point(385, 257);
			this.okButton.Name = "okButton";
			this.okButton.Size = new Size(75, 23);
			this.okButton.TabIndex = 9;
			this.okButton.Text = "OK";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// searchTextBox
			// 
			this.searchTextBox.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) 
            | AnchorStyles.Right)));
			this.searchTextBox.BannerText = "Search/Make New Folder";
			this.searchTextBox.Id = "c8c250d8-2be1-4afa-bf8e-2d70b1d2fc8b";
			this.searchTextBox.Location = new Point(157, 290);
			this.searchTextBox.Name = "searchTextBox";
			this.searchTextBox.Size = new Size(173, 23);
			this.searchTextBox.TabIndex = 8;
			this.searchTextBox.TextEditorWidth = 150;
			this.searchTextBox.TextChanged += new System.EventHandler(this.searchTextBox_TextChanged);
			// 
			// cancelLoading
			// 
			this.cancelLoading.Id = "00b09f23-1467-400c-9564-7dc5a79db907";
			this.cancelLoading.Location = new Point(157, 159);
			this.cancelLoading.Name = "cancelLoading";
			this.cancelLoading.ScreenTip.Caption = "Cancel";
			this.cancelLoading.ScreenTip.Text = "Cancel loading folders info";
			this.cancelLoading.Size = new Size(77, 27);
			this.cancelLoading.TabIndex = 7;
			this.cancelLoading.Text = "Cancel";
			this.cancelLoading.Click += new System.EventHandler(this.CancelLoading_Click);
			// 
			// loadingCircle
			// 
			this.loadingCircle.Active = true;
			this.loadingCircle.BackColor = Color.White;
			this.loadingCircle.Color = Color.Black;
			this.loadingCircle.InnerCircleRadius = 8;
			this.loadingCircle.Location = new Point(184, 128);
			this.loadingCircle.Name = "loadingCircle";
			this.loadingCircle.NumberSpoke = 24;
			this.loadingCircle.OuterCircleRadius = 9;
			this.loadingCircle.RotationSpeed = 100;
			this.loadingCircle.Size = new Size(23, 23);
			this.loadingCircle.SpokeThickness = 4;
			this.loadingCircle.StylePreset = CNPOPSOFT.Controls.LoadingCircle.StylePresets.IE7;
			this.loadingCircle.TabIndex = 6;
			// 
			// showGroup
			// 
			this.showGroup.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
			this.showGroup.Id = "55634ba5-372c-4abc-b49e-dea6336c92de";
			this.showGroup.Location = new Point(12, 290);
			this.showGroup.Name = "showGroup";
			this.showGroup.ScreenTip.Caption = "Group";
			this.showGroup.ScreenTip.Text = "Check to show in group view";
			this.showGroup.Size = new Size(61, 23);
			this.showGroup.TabIndex = 4;
			this.showGroup.Text = "Group";
			this.showGroup.CheckedChanged += new System.EventHandler(this.ShowGroup_CheckedChanged);
			// 
			// makeNewFolderButton
			// 
			this.makeNewFolderButton.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
			this.makeNewFolderButton.Enabled = false;
			this.makeNewFolderButton.Id = "f9469d67-9c64-49dc-859d-ebcc7b4cb55e";
			this.makeNewFolderButton.Location = new Point(342, 290);
			this.makeNewFolderButton.Name = "makeNewFolderButton";
			this.makeNewFolderButton.ScreenTip.Caption = "Make New Folder";
			this.makeNewFolderButton.ScreenTip.Text = "Create a new folder";
			this.makeNewFolderButton.Size = new Size(119, 23);
			this.makeNewFolderButton.TabIndex = 3;
			this.makeNewFolderButton.Text = "Make New Folder";
			this.makeNewFolderButton.Click += new System.EventHandler(this.MakeNewFolder_Click);
			// 
			// reload
			// 
			this.reload.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
			this.reload.Id = "cd2ef477-6fe4-4692-83b7-4c8270a1d94f";
			this.reload.Location = new Point(81, 290);
			this.reload.Name = "reload";
			this.reload.ScreenTip.Caption = "Reload Folders";
			this.reload.ScreenTip.Text = "Refresh and reload folder info";
			this.reload.Size = new Size(75, 23);
			this.reload.TabIndex = 2;
			this.reload.Text = "Reload";
			this.reload.Click += new System.EventHandler(this.Reload_Click);
			// 
			// folderList
			// 
			this.folderList.AllColumns.AddRange(new OLVColumn[] {
            this.nameColumn});
			this.folderList.AlternateRowBackColor = Color.FromArgb(255, 240, 220);
			this.folderList.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
			this.folderList.Columns.AddRange(new ColumnHeader[] {
            this.nameColumn});
			this.folderList.Cursor = Cursors.Default;
			this.folderList.EmptyListMsg = "";
			this.folderList.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.folderList.FullRowSelect = true;
			this.folderList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.folderList.HideSelection = false;
			this.folderList.LargeImageList = this.smallImageList;
			this.folderList.Location = new Point(9, 25);
			this.folderList.MultiSelect = false;
			this.folderList.Name = "folderList";
			this.folderList.OverlayImage.Alignment = ContentAlignment.BottomLeft;
			this.folderList.OverlayText.Alignment = ContentAlignment.TopRight;
			this.folderList.OverlayText.BackColor = Color.DarkRed;
			this.folderList.OverlayText.BorderWidth = 4F;
			this.folderList.OverlayText.InsetX = 10;
			this.folderList.OverlayText.InsetY = 35;
			this.folderList.OverlayText.Rotation = 20;
			this.folderList.OverlayText.TextColor = Color.FromArgb(64, 64, 64);
			this.folderList.OwnerDraw = true;
			this.folderList.ShowCommandMenuOnRightClick = true;
			this.folderList.ShowGroups = false;
			this.folderList.ShowImagesOnSubItems = true;
			this.folderList.ShowItemCountOnGroups = true;
			this.folderList.ShowItemToolTips = true;
			this.folderList.Size = new Size(373, 255);
			this.folderList.SmallImageList = this.smallImageList;
			this.folderList.TabIndex = 1;
			this.folderList.UseCompatibleStateImageBehavior = false;
			this.folderList.UseHotItem = true;
			this.folderList.UseTranslucentHotItem = true;
			this.folderList.UseTranslucentSelection = true;
			this.folderList.View = System.Windows.Forms.View.Details;
			this.folderList.SelectionChanged += new System.EventHandler(this.FolderList_SelectionChanged);
			// 
			// nameColumn
			// 
			this.nameColumn.AspectName = "Name";
			this.nameColumn.HeaderFont = null;
			this.nameColumn.ImageAspectName = "";
			this.nameColumn.IsEditable = false;
			this.nameColumn.MinimumWidth = 100;
			this.nameColumn.Text = "Name";
			this.nameColumn.ToolTipText = "Folder Title";
			this.nameColumn.UseInitialLetterForGroup = true;
			this.nameColumn.Width = 430;
			// 
			// closeButton
			// 
			this.closeButton.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.closeButton.Font = new Font("Microsoft Sans Serif", 6F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			this.closeButton.Id = "65e81579-779f-4691-a47f-b6deaf913e87";
			this.closeButton.Location = new Point(449, 4);
			this.closeButton.Name = "closeButton";
			this.closeButton.ScreenTip.Caption = "Close";
			this.closeButton.ScreenTip.Text = "Done selecting folder and close";
			this.closeButton.Size = new Size(16, 16);
			this.closeButton.TabIndex = 0;
			this.closeButton.Text = "X";
			this.closeButton.Click += new System.EventHandler(this.CloseButton_Click);
			// 
			// CloudServiceFolderSelector
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.panel);
			this.Name = "CloudServiceFolderSelector";
			this.Size = new Size(467, 335);
			this.panel.ResumeLayout(false);
			this.panel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.folderList)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
