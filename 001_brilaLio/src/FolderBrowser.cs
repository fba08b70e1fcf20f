/*
 * Hosts a folder tree between an address bar and a choice bar, and keeps the three in step. The
 * tree loads lazily from a FolderBrowserModel, and every instance shares one static BrowseHistory.
 * Each time the parent becomes visible, the model is reattached and the tree walks down to
 * InitialDirectory. Typing a path in the address bar walks the tree again, and a tree selection
 * writes the path back to the bar and turns the up and select buttons on or off. Confirming with
 * Select records the folder in the history before SelectionDone is raised.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Aga.Controls.Tree;

namespace brilaLio
{
    public partial class FolderBrowser : UserControl
    {
        /// <summary>
        /// Created once per control in the constructor and reattached on each showing, so the tree
        /// asks it for the top level again and picks up history added since.
        /// </summary>
        private FolderBrowserModel model = null;
        public event EventHandler SelectionDone;
        /// <summary>
        /// Forwards subscriptions straight to the tree's SelectionChanged, so handlers also fire
        /// when ChangeCurrentDirectory clears the selection.
        /// </summary>
        public event EventHandler FolderSelectionChanged { add { _treeView.SelectionChanged += value; } remove { _treeView.SelectionChanged -= value; } }

        [DefaultValue(FolderViewMode.MainView)]
        public FolderViewMode Mode { get; set; }

        public UserChoice Choice
        {
            get { return choiceBar.Choice; }
        }

        internal ChoiceBar ChoiceBar
        {
            get
            {
                return choiceBar;
            }
        }

        TreeNodeAdv SelectedNode
        {
            get
            {
                return _treeView.SelectedNode;
            }
            set
            {
                _treeView.SelectedNode = value;
            }
        }
        /// <summary>
        /// Returns an empty string when nothing is selected; otherwise it returns the item path,
        /// already regularized by BaseItem.ItemPath.
        /// </summary>
        public string SelectedFolder
        {
            get
            {
                if (SelectedNode == null)
                {
                    return string.Empty;
                }
                var item = SelectedNode.Tag as BaseItem;
                return item.ItemPath;
            }
        }

        /// <summary>
        /// Read by OnParentVisibleChanged; a path that does not exist leaves the tree with no
        /// selection.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [DefaultValue(@"C:\")]
        public string InitialDirectory { protected get; set; }

        private ReadOnlyCollection<TreeNodeAdv> TopLevelNodes
        {
            get
            {
                return _treeView.Root.Children;
            }
        }

        /// <summary>
        /// Builds a fresh list on each read from whatever top-level nodes the tree currently holds;
        /// choiceBar_ChoiceMade uses it to keep roots out of the history.
        /// </summary>
        private ReadOnlyCollection<BaseItem> TopLevelItems
        {
            get
            {
                List<BaseItem> items = new List<BaseItem>();
                foreach (TreeNodeAdv node in TopLevelNodes)
                {
                    items.Add(node.Tag as BaseItem);
                }
                return new ReadOnlyCollection<BaseItem>(items);
            }
        }

        /// <summary>
        /// False with no selection or at a top-level node, since neither has a folder above it in
        /// the tree.
        /// </summary>
        public bool CanGoUp
        {
            get
            {
                if (SelectedNode == null)
                {
                    return false;
                }
                return !TopLevelNodes.Contains(SelectedNode);
            }
        }

        /// <summary>
        /// Static, so every FolderBrowser and its model read and write one shared history.
        /// </summary>
        public static BrowseHistory History
        {
            get;
            protected set;
        }

        static FolderBrowser()
        {
            History = new BrowseHistory();
        }

        /// <summary>
        /// The location bar handlers are attached after InitializeComponent because locationBar is
        /// created there.
        /// </summary>
        public FolderBrowser()
        {
            Mode = FolderViewMode.MainView;
            InitializeComponent();
            model = new FolderBrowserModel(FolderBrowser.History);
            locationBar.GoUp += new EventHandler(locationBar_GoUp);
            locationBar.LocationTextChanged += new EventHandler(locationBar_LocationTextChanged);
        }

        protected override void OnParentVisibleChanged(EventArgs e)
        {
            base.OnParentVisibleChanged(e);
            // Runs on every showing of the parent, so the choice is reset and the tree rebuilt
            // each time.
            if (!DesignMode && Parent.Visible)
            {
                choiceBar.ResetChoice();
                // refresh model
                _treeView.Model = null;
                _treeView.Model = model;
                ChangeCurrentDirectory(InitialDirectory);
                _treeView.Select();
            }

        }

        /// <summary>
        /// Walks from curNode toward targetDir, one level per call. Expanding curNode makes the
        /// load-on-demand tree fetch its children. The child whose path is the longest
        /// case-insensitive prefix of targetDir is chosen. Example: for C:\Work\A with top-level
        /// children C:\ and C:\Work, C:\Work wins over C:\. It is not equal to the target, so the
        /// call recurses into it and looks among its subfolders. If no child matches, the walk
        /// stops without a selection.
        /// </summary>
        protected void RefreshFolderNode(TreeNodeAdv curNode, string targetDir)
        {
            curNode.Expand();
            string longestPath = string.Empty;
            TreeNodeAdv longestPathNode = null;
            foreach (TreeNodeAdv node in curNode.Children)
            {
                var sub = node.Tag as RootItem;
                string subPath = sub.ItemPath;
                if (targetDir.StartsWith(subPath, StringComparison.CurrentCultureIgnoreCase) && subPath.Length > longestPath.Length)
                {
                    longestPath = subPath;
                    longestPathNode = node;
                }
            }
            if (longestPathNode != null)
            {
                // An exact match ends the walk by selecting that node.
                if (targetDir.Equals(longestPath, StringComparison.CurrentCultureIgnoreCase))
                {
                    _treeView.SelectedNode = longestPathNode;
                }
                else
                {
                    RefreshFolderNode(longestPathNode, targetDir);
                }
            }
        }

        /// <summary>
        /// Clears the selection first, so a missing directory leaves nothing selected. dir is
        /// regularized the same way ItemPath is, so the prefix and equality tests in
        /// RefreshFolderNode compare like forms.
        /// </summary>
        public void ChangeCurrentDirectory(string dir)
        {
            SelectedNode = null;
            if (!Directory.Exists(dir))
            {
                return;
            }
            dir = Helper.RegularizeDirectory(dir);
            RefreshFolderNode(_treeView.Root, dir);
        }

        /// <summary>
        /// SelectedFolder is evaluated as the argument before ChangeCurrentDirectory clears the
        /// selection.
        /// </summary>
        private void refreshToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _treeView.CollapseAll();
            this.ChangeCurrentDirectory(SelectedFolder);
        }

        TreeNodeAdv GetLastChild(TreeNodeAdv node)
        {
            if (node == null || node.Children == null || node.Children.Count == 0)
            {
                return null;
            }
            return node.Children[node.Children.Count - 1];
        }

        /// <summary>
        /// Scrolls the last child into view first and then the node itself, so an expanded node
        /// shows as many of its children as fit while staying visible.
        /// </summary>
        void EnsureVisible(TreeNodeAdv node)
        {
            if (node == null)
            {
                return;
            }

            TreeNodeAdv last = GetLastChild(node);
            if (last != null)
            {
                _treeView.EnsureVisible(last);
            }
            _treeView.EnsureVisible(node);
        }

        /// <summary>
        /// In MainView the select button is enabled only while a folder is selected. The address
        /// text is only overwritten for a non-empty selection, so clearing the selection leaves the
        /// typed text in place.
        /// </summary>
        private void _treeView_SelectionChanged(object sender, EventArgs e)
        {
            if (Mode == FolderViewMode.MainView)
            {
                choiceBar.SelectionEnabled = !string.IsNullOrEmpty(SelectedFolder);
            }
            locationBar.CanGoUp = CanGoUp;
            if (!string.IsNullOrEmpty(SelectedFolder))
            {
                locationBar.LocationText = SelectedFolder;
            }
        }

        /// <summary>
        /// Collapses the parent's subtree and selects the parent. The up button is only enabled
        /// when the last selection change found CanGoUp true.
        /// </summary>
        private void locationBar_GoUp(object sender, EventArgs e)
        {
            TreeNodeAdv parentNode = SelectedNode.Parent;
            parentNode.CollapseAll();
            SelectedNode = parentNode;
        }

        /// <summary>
        /// Runs on each key release in the address box, so the tree follows the text as soon as it
        /// names an existing directory. A trailing separator, as in C:\Work\, also expands the
        /// folder that was reached.
        /// </summary>
        void locationBar_LocationTextChanged(object sender, EventArgs e)
        {
            string newPath = locationBar.LocationText;
            if (string.IsNullOrEmpty(newPath) || !Directory.Exists(newPath))
            {
                return;
            }

            ChangeCurrentDirectory(newPath);
            if (newPath.EndsWith(Helper.DirectorySeparator) || newPath.EndsWith(Helper.AltDirectorySeparator))
            {
                if (_treeView.SelectedNode != null)
                {
                    _treeView.SelectedNode.Expand();
                }
            }
        }

        /// <summary>
        /// Only a Select choice records the folder, and top-level items are left out of the
        /// history. The history shows up in the tree the next time the model is reattached.
        /// SelectionDone is raised for any choice, with the choice bar's sender.
        /// </summary>
        private void choiceBar_ChoiceMade(object sender, EventArgs e)
        {
            if (Choice == UserChoice.Select)
            {
                var item = SelectedNode.Tag as BaseItem;
                if (!TopLevelItems.Contains(item))
                {
                    FolderBrowser.History.Add(item);
                }
            }
            if (SelectionDone != null)
            {
                SelectionDone(sender, e);
            }
        }

        /// <summary>
        /// Skips the tree's root node and scrolls only real folder nodes.
        /// </summary>
        private void _treeView_Expanded(object sender, TreeViewAdvEventArgs e)
        {
            if (e.Node != null && e.Node != _treeView.Root)
            {
                EnsureVisible(e.Node);
            }
        }

        /// <summary>
        /// Lays the controls out by hand with a 5-pixel margin. Example: a 340x368 control with a
        /// 35-high location bar and a 36-high choice bar puts the choice bar at 368-5-36 = 327 and
        /// the tree at top 45. That gives the tree a width of 330 and a height of 327-5-45 = 277.
        /// </summary>
        private void FolderBrowser_Resize(object sender, EventArgs e)
        {
            locationBar.Location = new Point(5, 5);
            locationBar.Width = Width - 5 - 5;
            choiceBar.Location = new Point(5, Height - 5 - choiceBar.Height);
            choiceBar.Width = Width - 5 - 5;
            _treeView.Location = new Point(5, locationBar.Bottom + 5);
            _treeView.Width = Width - 5 - 5;
            _treeView.Height = choiceBar.Top - 5 - _treeView.Top;
        }

    }
}
