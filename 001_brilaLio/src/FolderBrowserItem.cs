/*
 * Defines the items behind tree nodes: drives and other top-level roots display their full path,
 * while subfolders display only their last segment. Identity is the regularized path compared
 * without case, so two items for the same folder are equal. That equality lets the model and the
 * history skip duplicates.
 */
using System;
using System.IO;

namespace brilaLio
{
    public abstract class BaseItem
    {
        private string _path = string.Empty;
        private BaseItem _parent;
        private FolderBrowserModel _owner;

        /// <summary>
        /// Stores the raw value and regularizes it on every read, so equality, hashing and display
        /// all see the same form.
        /// </summary>
        public string ItemPath
        {
            get
            {
                return Helper.RegularizeDirectory(_path);
            }
            set
            {
                _path = value;
            }
        }
        public BaseItem Parent
        {
            get
            {
                return _parent;
            }
            set
            {
                _parent = value;
            }
        }
        public FolderBrowserModel Owner
        {
            get
            {
                return _owner;
            }
            set
            {
                _owner = value;
            }
        }
        public abstract string Name { get; set; }
        public override string ToString()
        {
            return Name;
        }
        public override bool Equals(object obj)
        {
            if (!(obj is BaseItem))
            {
                return false;
            }
            return Equals(obj as BaseItem);
        }
        /// <summary>
        /// Uses the same culture-insensitive-case rule as Equals, so equal items hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return StringComparer.CurrentCultureIgnoreCase.GetHashCode(ItemPath);
        }
        public bool Equals(BaseItem rhs)
        {
            return ItemPath.Equals(rhs.ItemPath, StringComparison.CurrentCultureIgnoreCase);
        }
    }
    public class RootItem : BaseItem
    {
        public RootItem(string path, FolderBrowserModel owner)
        {
            ItemPath = path;
            Owner = owner;
            Name = path;
        }
        /// <summary>
        /// The setter ignores its value; the name is always the path.
        /// </summary>
        public override string Name
        {
            get { return ItemPath; }
            set { }
        }
        public override string ToString()
        {
            return Name;
        }
    }
    public class FolderItem : RootItem
    {
        /// <summary>
        /// Overrides only the getter and keeps RootItem's empty setter; for example, C:\Work\A
        /// displays as A.
        /// </summary>
        public override string Name
        {
            get
            {
                DirectoryInfo di = new DirectoryInfo(ItemPath);
                return di.Name;
            }
        }

        public FolderItem(string path, BaseItem parent, FolderBrowserModel owner)
            : base(path, owner)
        {
            Parent = parent;
        }
    }
}
