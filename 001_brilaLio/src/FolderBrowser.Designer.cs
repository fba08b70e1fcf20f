using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Aga.Controls.Tree;
using Aga.Controls.Tree.NodeControls;

namespace brilaLio
{
    partial class FolderBrowser
    {
        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private TreeViewAdv _treeView;
        private NodeStateIcon _icon;
        private NodeTextBox _name;
        private ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem refreshToolStripMenuItem;
        private ToolStripMenuItem largeIconsToolStripMenuItem;
        private ToolStripMenuItem listToolStripMenuItem;
        private ToolStripMenuItem detailsToolStripMenuItem;
        private ToolStripMenuItem tilesToolStripMenuItem;

        private LocationBar locationBar;
        private ChoiceBar choiceBar;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FolderBrowser));
            this._treeView = new Aga.Controls.Tree.TreeViewAdv();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.refreshToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._icon = new Aga.Controls.Tree.NodeControls.NodeStateIcon();
            this._name = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.largeIconsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.listToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.detailsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tilesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.locationBar = new brilaLio.LocationBar();
            this.choiceBar = new brilaLio.ChoiceBar();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // _treeView
            // 
            this._treeView.Anchor = System.Windows.Forms.AnchorStyles.None;
            this._treeView.AutoRowHeight = true;
            this._treeView.BackColor = System.Drawing.SystemColors.Window;
            this._treeView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._treeView.ContextMenuStrip = this.contextMenuStrip;
            this._treeView.Cursor = System.Windows.Forms.Cursors.Default;
            this._treeView.DefaultToolTipProvider = null;
            this._treeView.DragDropMarkColor = System.Drawing.Color.Black;
            this._treeView.FullRowSelect = true;
            this._treeView.LineColor = System.Drawing.Color.LightSkyBlue;
            this._treeView.LoadOnDemand = true;
            this._treeView.Location = new System.Drawing.Point(3, 45);
            this._treeView.Margin = new Padding(3, 2, 3, 2);
            this._treeView.Model = null;
            this._treeView.Name = "_treeView";
            this._treeView.NodeControls.Add(this._icon);
            this._treeView.NodeControls.Add(this._name);
            this._treeView.SelectedNode = null;
            this._treeView.ShowLines = false;
            this._treeView.ShowNodeToolTips = true;
            this._treeView.Size = new System.Drawing.Size(334, 266);
            this._treeView.TabIndex = 0;
            this._treeView.SelectionChanged += new System.EventHandler(this._treeView_SelectionChanged);
            this._treeView.Expanded += new System.EventHandler<Aga.Controls.Tree.TreeViewAdvEventArgs>(this._treeView_Expanded);
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.refreshToolStripMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(114, 26);
            // 
            // refreshToolStripMenuItem
            // 
            this.refreshToolStripMenuItem.Name = "refreshToolStripMenuItem";
            this.refreshToolStripMenuItem.Size = new System.Drawing.Size(113, 22);
            this.refreshToolStripMenuItem.Text = "Refresh";
            this.refreshToolStripMenuItem.Click += new System.EventHandler(this.refreshToolStripMenuItem_Click);
            // 
            // _icon
            // 
            this._icon.DataPropertyName = "Icon";
            this._icon.LeftMargin = 1;
            this._icon.ParentColumn = null;
            this._icon.ScaleMode = Aga.Controls.Tree.ImageScaleMode.Clip;
            // 
            // _name
            // 
            this._name.DataPropertyName = "Name";
            this._name.IncrementalSearchEnabled = true;
            this._name.LeftMargin = 3;
            this._name.ParentColumn = null;
            this._name.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this._name.UseCompatibleTextRendering = true;
            // 
            // largeIconsToolStripMenuItem
            // 
            this.largeIconsToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("largeIconsToolStripMenuItem.Image")));
            this.largeIconsToolStripMenuItem.Name = "largeIconsToolStripMenuItem";
            this.largeIconsToolStripMenuItem.Size = new System.Drawing.Size(134, 22);
            this.largeIconsToolStripMenuItem.Text = "Large Icons";
            // 
            // listToolStripMenuItem
            // 
            this.listToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("listToolStripMenuItem.Image")));
            this.listToolStripMenuItem.Name = "listToolStripMenuItem";
            this.listToolStripMenuItem.Size = new System.Drawing.Size(134, 22);
            this.listToolStripMenuItem.Text = "List";
            // 
            // detailsToolStripMenuItem
            // 
            this.detailsToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("detailsToolStripMenuItem.Image")));
            this.detailsToolStripMenuItem.Name = "detailsToolStripMenuItem";
            this.detailsToolStripMenuItem.Size = new System.Drawing.Size(134, 22);
            this.detailsToolStripMenuItem.Text = "Details";
            // 
            // tilesToolStripMenuItem
            // 
            this.tilesToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("tilesToolStripMenuItem.Image")));
            this.tilesToolStripMenuItem.Name = "tilesToolStripMenuItem";
            this.tilesToolStripMenuItem.Size = new System.Drawing.Size(134, 22);
            this.tilesToolStripMenuItem.Text = "Tiles";
            // 
            // locationBar
            // 
            this.locationBar.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.locationBar.BackColor = System.Drawing.Color.LightSkyBlue;
            this.locationBar.Location = new System.Drawing.Point(3, 4);
            this.locationBar.LocationText = "";
            this.locationBar.Margin = new System.Windows.Forms.Padding(4);
            this.locationBar.Name = "locationBar";
            this.locationBar.Size = new System.Drawing.Size(333, 35);
            this.locationBar.TabIndex = 1;
            // 
            // choiceBar
            // 
            this.choiceBar.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.choiceBar.BackColor = System.Drawing.Color.LightSkyBlue;
            this.choiceBar.Location = new System.Drawing.Point(3, 317);
            this.choiceBar.Margin = new System.Windows.Forms.Padding(4);
            this.choiceBar.Name = "choiceBar";
            this.choiceBar.Size = new System.Drawing.Size(332, 36);
            this.choiceBar.TabIndex = 2;
            this.choiceBar.ChoiceMade += new System.EventHandler(this.choiceBar_ChoiceMade);
            // 
            // FolderBrowser
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.LightSkyBlue;
            this.Controls.Add(this._treeView);
            this.Controls.Add(this.locationBar);
            this.Controls.Add(this.choiceBar);
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.Name = "FolderBrowser";
            this.Size = new System.Drawing.Size(340, 368);
            this.Resize += new System.EventHandler(this.FolderBrowser_Resize);
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
