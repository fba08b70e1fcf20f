// Stand-in for the model side of TreeViewAdv (Aga.Controls.Tree): the ITreeModel interface a
// program implements to feed the tree, the path of model objects that names a node, and the
// event arguments the model and the tree raise.
using System;
using System.Collections;

namespace Aga.Controls.Tree
{
    public interface ITreeModel
    {
        IEnumerable GetChildren(TreePath treePath);
        bool IsLeaf(TreePath treePath);
        event EventHandler<TreeModelEventArgs> NodesChanged;
        event EventHandler<TreeModelEventArgs> NodesInserted;
        event EventHandler<TreeModelEventArgs> NodesRemoved;
        event EventHandler<TreePathEventArgs> StructureChanged;
    }

    // The chain of model objects from a top-level object down to a node; empty for the root.
    public class TreePath
    {
        static readonly TreePath empty = new TreePath(new object[0]);

        public TreePath(object[] path)
        {
            FullPath = path;
        }

        public static TreePath Empty
        {
            get { return empty; }
        }

        internal object[] FullPath { get; private set; }

        public object LastNode
        {
            get { return FullPath.Length > 0 ? FullPath[FullPath.Length - 1] : null; }
        }

        public bool IsEmpty()
        {
            return FullPath.Length == 0;
        }
    }

    public class TreePathEventArgs : EventArgs
    {
        // A change below the root.
        public TreePathEventArgs() : this(TreePath.Empty)
        {
        }

        internal TreePathEventArgs(TreePath path)
        {
            Path = path;
        }

        internal TreePath Path { get; private set; }
    }

    // Children of the node at parent that changed, were inserted or were removed.
    public class TreeModelEventArgs : TreePathEventArgs
    {
        public TreeModelEventArgs(TreePath parent, object[] children) : base(parent)
        {
            Children = children;
        }

        internal object[] Children { get; private set; }
    }

    public class TreeViewAdvEventArgs : EventArgs
    {
        internal TreeViewAdvEventArgs(TreeNodeAdv node)
        {
            Node = node;
        }

        public TreeNodeAdv Node { get; private set; }
    }

    // How a NodeStateIcon fits its image into the icon cell: Clip draws it unscaled, cut to the cell.
    public enum ImageScaleMode
    {
        Clip
    }
}
