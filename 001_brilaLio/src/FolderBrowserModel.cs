/*
 * Supplies folders to the load-on-demand tree through ITreeModel. An empty path yields the top
 * level: existing logical drives, then the documents and desktop folders, then history items not
 * already listed. Any other path yields the subfolders of its last item, skipping system and
 * encrypted ones. Each item holds its parent, so GetPath can rebuild a node's tree path from the
 * item alone.
 */
using System;
using System.Collections.Generic;
using Aga.Controls.Tree;
using System.IO;

namespace brilaLio
{
    public class FolderBrowserModel : ITreeModel
    {
        /// <summary>
        /// Null when built with the parameterless constructor; the top level then holds only drives
        /// and the two special folders.
        /// </summary>
        private BrowseHistory history;
        public FolderBrowserModel()
        {
        }

        public FolderBrowserModel(BrowseHistory history)
        {
            this.history = history;
        }

        /// <summary>
        /// Pushes the item and then each ancestor, so ToArray returns them root first. Example: a
        /// folder A under C:\ gives [C:\, A].
        /// </summary>
        TreePath GetPath(BaseItem item)
        {
            if (item == null)
            {
                return TreePath.Empty;
            }

            Stack<object> stack = new Stack<object>();
            while (item != null)
            {
                stack.Push(item);
                item = item.Parent;
            }
            return new TreePath(stack.ToArray());
        }

        public System.Collections.IEnumerable GetChildren(TreePath treePath)
        {
            List<BaseItem> items = new List<BaseItem>();
            if (treePath.IsEmpty())
            {
                // The Directory.Exists check leaves out drives that cannot currently be read as
                // directories.
                foreach (string drive in Environment.GetLogicalDrives())
                {
                    if (Directory.Exists(drive))
                    {
                        items.Add(new RootItem(drive, this));
                    }
                }
                // Created with no parent, so they sit at the top level alongside drives.
                var myDocs = new FolderItem(Helper.MyDocuments, null, this);
                var desktop = new FolderItem(Helper.Desktop, null, this);
                items.Add(myDocs);
                items.Add(desktop);
                if (history != null)
                {
                    foreach (var item in history.Items)
                    {
                        // Contains relies on BaseItem.Equals, so a history entry whose path
                        // matches a drive or special folder, ignoring case, is not listed twice.
                        if (!items.Contains(item))
                        {
                            items.Add(item);
                        }
                    }
                }
            }
            else
            {
                var parent = treePath.LastNode as BaseItem;
                if (parent != null)
                {
                    items = new System.Collections.Generic.List<BaseItem>();
                    try
                    {
                        // If listing or inspecting any subfolder throws, for example when access
                        // is denied, the whole call returns null instead of a partial list.
                        string[] subs = System.IO.Directory.GetDirectories(parent.ItemPath);
                        for (int i = 0; i < subs.Length; ++i)
                        {
                            DirectoryInfo di = new DirectoryInfo(subs[i]);
                            FileAttributes attr = di.Attributes;
                            if ((attr & FileAttributes.Encrypted) != 0 || (attr & FileAttributes.System) != 0)
                            {
                                continue;
                            }
                            if ((attr & FileAttributes.Directory) == FileAttributes.Directory)
                            {
                                items.Add(new FolderItem(subs[i], parent, this));
                            }
                        }
                    }
                    catch
                    {
                        return null;
                    }
                }
            }
            return items;
        }

        /// <summary>
        /// Every node reports itself as a non-leaf, so the tree never reads a folder's contents
        /// just to decide whether to offer expansion.
        /// </summary>
        public bool IsLeaf(TreePath treePath)
        {
            return false;
        }

        public event EventHandler<TreeModelEventArgs> NodesChanged;
        /// <summary>
        /// Passes the parent's path, so the tree finds the changed item among that parent's
        /// children.
        /// </summary>
        internal void OnNodesChanged(BaseItem item)
        {
            if (NodesChanged != null)
            {
                var path = GetPath(item.Parent);
                NodesChanged(this, new TreeModelEventArgs(path, new object[] { item }));
            }
        }

        public event EventHandler<TreeModelEventArgs> NodesInserted;
        public event EventHandler<TreeModelEventArgs> NodesRemoved;
        public event EventHandler<TreePathEventArgs> StructureChanged;
        /// <summary>
        /// Raised with default TreePathEventArgs, which name no specific path.
        /// </summary>
        public void OnStructureChanged()
        {
            if (StructureChanged != null)
            {
                StructureChanged(this, new TreePathEventArgs());
            }
        }
    }
}
