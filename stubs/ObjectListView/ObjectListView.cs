// Stand-in for ObjectListView (BrightIdeasSoftware): a WinForms ListView that shows a collection of
// objects, one item per object, with each column's text and image taken from the object through
// its OLVColumn; it reports selection as objects and shows a message while it is empty.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BrightIdeasSoftware
{
    public class ObjectListView : ListView, ISupportInitialize
    {
        IEnumerable objects;
        string emptyListMsg;
        Font emptyListMsgFont;
        bool selectionChangePending, liftPending, lifting;
        readonly Label emptyLabel = new Label { AutoSize = true, ForeColor = SystemColors.GrayText };

        public ObjectListView()
        {
            AllColumns = new List<OLVColumn>();
            OverlayImage = new ImageOverlay();
            OverlayText = new TextOverlay();
        }

        public List<OLVColumn> AllColumns { get; private set; }
        public Color AlternateRowBackColor { get; set; }
        public bool ShowItemCountOnGroups { get; set; }

        // Kept only: no hot-item tracking, overlays, translucency, command menu or sub-item images.
        public ImageOverlay OverlayImage { get; private set; }
        public TextOverlay OverlayText { get; private set; }
        public bool UseHotItem { get; set; }
        public bool UseTranslucentHotItem { get; set; }
        public bool UseTranslucentSelection { get; set; }
        public bool ShowCommandMenuOnRightClick { get; set; }
        public bool ShowImagesOnSubItems { get; set; }

        public string EmptyListMsg
        {
            get { return emptyListMsg; }
            set { emptyListMsg = value; UpdateEmptyMessage(); }
        }

        public Font EmptyListMsgFont
        {
            get { return emptyListMsgFont; }
            set { emptyListMsgFont = value; UpdateEmptyMessage(); }
        }

        // Raised once after a burst of selection changes, when they have settled.
        public event EventHandler SelectionChanged;

        public void SetObjects(IEnumerable collection)
        {
            objects = collection;
            BuildList();
        }

        public void ClearObjects()
        {
            SetObjects(null);
        }

        // Rebuilds the items from the objects, keeping the objects that were selected selected.
        public void BuildList()
        {
            IList selected = SelectedObjects;
            var items = new List<ListViewItem>();
            if (objects != null)
                foreach (object row in objects)
                    items.Add(MakeItem(row, items.Count));

            BeginUpdate();
            Items.Clear();
            Groups.Clear();
            var first = Columns.Count > 0 ? Columns[0] as OLVColumn : null;
            if (ShowGroups && first != null)
                Groups.AddRange(MakeGroups(first, items));
            Items.AddRange(items.ToArray());
            foreach (ListViewItem item in items)
                if (selected.Contains(item.Tag))
                    item.Selected = true;
            EndUpdate();
            UpdateEmptyMessage();
        }

        public object SelectedObject
        {
            get { return SelectedItems.Count > 0 ? SelectedItems[0].Tag : null; }
            set
            {
                ListViewItem match = null;
                foreach (ListViewItem item in Items)
                    if (match == null && value != null && value.Equals(item.Tag))
                        match = item;
                foreach (ListViewItem item in Items)
                    item.Selected = item == match;
                if (match != null)
                {
                    match.Focused = true;
                    match.EnsureVisible();
                }
            }
        }

        public IList SelectedObjects
        {
            get
            {
                var list = new ArrayList();
                foreach (ListViewItem item in SelectedItems)
                    list.Add(item.Tag);
                return list;
            }
        }

        public ListViewItem SelectedItem
        {
            get { return SelectedItems.Count > 0 ? SelectedItems[0] : null; }
        }

        public int SelectedIndex
        {
            get { return SelectedIndices.Count > 0 ? SelectedIndices[0] : -1; }
            set
            {
                foreach (ListViewItem item in Items)
                    item.Selected = item.Index == value;
            }
        }

        ListViewItem MakeItem(object row, int index)
        {
            var item = new ListViewItem { Tag = row };
            for (int i = 0; i < Columns.Count; i++)
            {
                var column = Columns[i] as OLVColumn;
                string text = column == null ? string.Empty : column.GetText(row);
                if (i == 0)
                    item.Text = text;
                else
                    item.SubItems.Add(text);
            }
            var first = Columns.Count > 0 ? Columns[0] as OLVColumn : null;
            object image = first == null ? null : first.GetImage(row);
            if (image is int)
                item.ImageIndex = (int)image;
            else if (image is string)
                item.ImageKey = (string)image;
            if (!AlternateRowBackColor.IsEmpty && index % 2 == 1)
                item.BackColor = AlternateRowBackColor;
            return item;
        }

        // Groups the items by the first column's group key, ordered by key.
        ListViewGroup[] MakeGroups(OLVColumn first, List<ListViewItem> items)
        {
            var keys = new List<object>();
            var members = new Dictionary<object, List<ListViewItem>>();
            foreach (ListViewItem item in items)
            {
                object key = first.GetGroupKey(item.Tag);
                object slot = key ?? DBNull.Value;
                if (!members.ContainsKey(slot))
                {
                    keys.Add(key);
                    members[slot] = new List<ListViewItem>();
                }
                members[slot].Add(item);
            }
            keys.Sort(Comparer.Default.Compare);

            var groups = new List<ListViewGroup>();
            foreach (object key in keys)
            {
                List<ListViewItem> groupItems = members[key ?? DBNull.Value];
                string title = first.GetGroupTitle(key);
                if (ShowItemCountOnGroups)
                    title += string.Format(" [{0} item{1}]", groupItems.Count, groupItems.Count == 1 ? "" : "s");
                var group = new ListViewGroup(title);
                foreach (ListViewItem item in groupItems)
                    item.Group = group;
                groups.Add(group);
            }
            return groups.ToArray();
        }

        // The empty-list message is a label on the list, there only while the list is empty.
        void UpdateEmptyMessage()
        {
            emptyLabel.Text = emptyListMsg;
            emptyLabel.Font = emptyListMsgFont ?? Font;
            if (Items.Count > 0 || string.IsNullOrEmpty(emptyListMsg))
                Controls.Remove(emptyLabel);
            else if (!Controls.Contains(emptyLabel))
                Controls.Add(emptyLabel);
            PlaceEmptyMessage();
        }

        void PlaceEmptyMessage()
        {
            emptyLabel.Location = new Point(Math.Max(0, (ClientSize.Width - emptyLabel.Width) / 2),
                                            Math.Max(0, (ClientSize.Height - emptyLabel.Height) / 2));
        }

        // Mono lays the list's own item area over the message when it lays the items out again
        // (items or view changed) and invalidates the list: the message is then added anew, which
        // puts it on top again.
        protected override void OnInvalidated(InvalidateEventArgs e)
        {
            base.OnInvalidated(e);
            if (lifting || liftPending || !Controls.Contains(emptyLabel) || !IsHandleCreated)
                return;
            liftPending = true;
            BeginInvoke((MethodInvoker)delegate
            {
                liftPending = false;
                if (!Controls.Contains(emptyLabel))
                    return;
                lifting = true;
                Controls.Remove(emptyLabel);
                Controls.Add(emptyLabel);
                lifting = false;
            });
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            PlaceEmptyMessage();
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (!IsHandleCreated)
            {
                SelectionChanged?.Invoke(this, EventArgs.Empty);
                return;
            }
            if (selectionChangePending)
                return;
            selectionChangePending = true;
            BeginInvoke((MethodInvoker)delegate
            {
                selectionChangePending = false;
                SelectionChanged?.Invoke(this, EventArgs.Empty);
            });
        }

        protected override void OnColumnWidthChanging(ColumnWidthChangingEventArgs e)
        {
            base.OnColumnWidthChanging(e);
            var column = Columns[e.ColumnIndex] as OLVColumn;
            if (column != null && e.NewWidth < column.MinimumWidth)
                e.NewWidth = column.MinimumWidth;
        }

        // OwnerDraw is switched on by the program's designer code; the default drawing is used.
        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
            e.DrawDefault = true;
            base.OnDrawColumnHeader(e);
        }

        protected override void OnDrawItem(DrawListViewItemEventArgs e)
        {
            e.DrawDefault = true;
            base.OnDrawItem(e);
        }

        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
        {
            e.DrawDefault = true;
            base.OnDrawSubItem(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                emptyLabel.Dispose();
            base.Dispose(disposing);
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }
}
