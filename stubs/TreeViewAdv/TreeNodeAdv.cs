// Stand-in for TreeViewAdv's node (Aga.Controls.Tree): one model object (Tag) shown in the tree,
// with its parent and the children loaded so far.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Aga.Controls.Tree
{
    public class TreeNodeAdv
    {
        readonly TreeViewAdv tree;
        internal readonly List<TreeNodeAdv> ChildList = new List<TreeNodeAdv>();

        internal TreeNodeAdv(TreeViewAdv tree, TreeNodeAdv parent, object tag)
        {
            this.tree = tree;
            Parent = parent;
            Tag = tag;
            Children = ChildList.AsReadOnly();
        }

        public object Tag { get; internal set; }
        public TreeNodeAdv Parent { get; private set; }
        public ReadOnlyCollection<TreeNodeAdv> Children { get; private set; }

        internal bool IsLeaf { get; set; }
        internal bool IsExpanded { get; set; }
        internal bool ChildrenLoaded { get; set; }

        // -1 for the root, 0 for top-level nodes.
        internal int Level
        {
            get { return Parent == null ? -1 : Parent.Level + 1; }
        }

        internal TreePath Path
        {
            get
            {
                var chain = new List<object>();
                for (TreeNodeAdv node = this; node.Parent != null; node = node.Parent)
                    chain.Insert(0, node.Tag);
                return chain.Count == 0 ? TreePath.Empty : new TreePath(chain.ToArray());
            }
        }

        // Reads the children from the model (again, if the node was collapsed) and opens the node.
        public void Expand()
        {
            tree.ExpandNode(this);
        }

        // Closes the node and every node below it.
        public void CollapseAll()
        {
            tree.CollapseNode(this, true);
        }
    }
}
