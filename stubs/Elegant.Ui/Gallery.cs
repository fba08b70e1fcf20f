// Stand-in for the Elegant.Ui ribbon library: the gallery. It shows its items as a grid of
// images (or owner-drawn cells) with buttons to scroll rows and to open a popup holding all items,
// grouped by category, above the popup's own menu items.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using WinControl = System.Windows.Forms.Control;

namespace Elegant.Ui
{
    public enum GalleryItemDrawMode { Normal, OwnerDraw }

    public enum GalleryInteractionMode { Default }

    public class GalleryItem
    {
        public GalleryItem() { }

        public GalleryItem(object data, Image image, string text, string tooltipText)
            : this(data, image, text, tooltipText, null) { }

        public GalleryItem(object data, Image image, string text, string tooltipText, string categoryName)
        {
            Data = data;
            Image = image;
            Text = text;
            TooltipText = tooltipText;
            CategoryName = categoryName;
        }

        public object Data { get; set; }
        public Image Image { get; }
        public string TooltipText { get; set; }
        public string CategoryName { get; }
        internal string Text { get; }
    }

    public class GalleryItemCategory
    {
        public GalleryItemCategory(string name, string text, bool collapsed, bool visible, string description)
        {
            Name = name;
            Text = text;
        }

        public string Name { get; }
        internal string Text { get; }
    }

    public class GalleryDrawItemEventArgs : EventArgs
    {
        internal GalleryDrawItemEventArgs(Graphics graphics, GalleryItem item, Rectangle contentBounds)
        {
            Graphics = graphics;
            Item = item;
            ContentBounds = contentBounds;
        }

        public Graphics Graphics { get; }
        public GalleryItem Item { get; }
        public Rectangle ContentBounds { get; }
    }

    public class GallerySelectedItemChangedEventArgs : EventArgs
    {
        internal GallerySelectedItemChangedEventArgs() { }
    }

    public class GalleryHoveredItemChangedEventArgs : EventArgs
    {
        internal GalleryHoveredItemChangedEventArgs() { }
    }

    public class Gallery : Control
    {
        const int ButtonWidth = 16;
        readonly GalleryView popupView;
        GalleryItem selected, hovered;
        int firstRow, itemCount;

        public Gallery()
        {
            SetStyle(ControlStyles.Selectable, false);
            Items = new ListWithEvents<GalleryItem>();
            Items.Changed += Items_Changed;
            ItemCategories = new ListWithEvents<GalleryItemCategory>();
            SmallImages = new ControlImageSet(this);
            Popup = new PopupMenu();
            popupView = new GalleryView(this);
            Popup.Header = popupView;
            Popup.AnchorBounds = () => { var r = RectangleToScreen(ClientRectangle); return new Rectangle(r.X, r.Y, r.Width, 0); };
        }

        public ListWithEvents<GalleryItem> Items { get; }
        public ListWithEvents<GalleryItemCategory> ItemCategories { get; }
        public PopupMenu Popup { get; }
        public ControlImageSet SmallImages { get; }

        public int ItemWidth { get; set; } = 48;
        public int ItemHeight { get; set; } = 48;
        public Padding ItemContentPadding { get; set; }
        public Color ItemContentBackgroundColor { get; set; }
        public int MaximumItemsInRowCount { get; set; } = 3;
        public int MinimumItemsInRowCount { get; set; } = 1;
        public int PopupMinimumItemsInRowCount { get; set; } = 3;
        public int PopupMaximumItemsInRowCount { get; set; }
        public bool ExpandButtonVisible { get; set; } = true;
        public GalleryItemDrawMode ItemDrawMode { get; set; }
        public GalleryInteractionMode InteractionMode { get; set; }

        public GalleryItem SelectedItem
        {
            get => selected;
            set
            {
                if (selected == value)
                    return;
                selected = value;
                Invalidate();
                popupView.Invalidate();
                SelectedItemChanged?.Invoke(this, new GallerySelectedItemChangedEventArgs());
            }
        }

        public GalleryItem HoveredItem => hovered;

        public event EventHandler<GallerySelectedItemChangedEventArgs> SelectedItemChanged;
        public event EventHandler<GalleryHoveredItemChangedEventArgs> HoveredItemChanged;

        public void EnsureItemVisible(GalleryItem item)
        {
            int index = Items.IndexOf(item);
            if (index < 0)
                return;
            int row = index / Columns;
            if (row < firstRow)
                firstRow = row;
            else if (row >= firstRow + VisibleRows)
                firstRow = row - VisibleRows + 1;
            Invalidate();
        }

        // Draws an item's content: its image fitted into the content bounds, or its text.
        protected virtual void OnDrawItem(GalleryDrawItemEventArgs e)
        {
            var item = e.Item;
            if (item.Image != null)
                e.Graphics.DrawImage(item.Image, Theme.Fit(item.Image, e.ContentBounds));
            else
                Theme.Text(e.Graphics, item.Text ?? Convert.ToString(item.Data), Font, e.ContentBounds, ForeColor,
                           TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
        }

        // Items added or removed show as ControlAdded / ControlRemoved, as the gallery's items are its content.
        void Items_Changed(object sender, EventArgs e)
        {
            if (selected != null && !Items.Contains(selected))
                SelectedItem = null;
            if (hovered != null && !Items.Contains(hovered))
                SetHovered(null);
            firstRow = Math.Max(0, Math.Min(firstRow, RowCount - VisibleRows));
            Invalidate();
            int count = Items.Count;
            if (count > itemCount)
                OnControlAdded(new ControlEventArgs(this));
            else if (count < itemCount)
                OnControlRemoved(new ControlEventArgs(this));
            itemCount = count;
        }

        int Columns => Math.Max(1, Math.Max(MinimumItemsInRowCount, Math.Min(MaximumItemsInRowCount, (Width - ButtonWidth - 2) / Math.Max(1, ItemWidth))));
        int VisibleRows => Math.Max(1, (Height - 2) / Math.Max(1, ItemHeight));
        int RowCount => (Items.Count + Columns - 1) / Columns;

        internal override bool FillsColumn => true;
        internal override Size GetRibbonSize(int rowHeight, int columnHeight) => new Size(MaximumItemsInRowCount * ItemWidth + ButtonWidth + 3, columnHeight);

        Rectangle CellBounds(int index)
        {
            int cols = Columns;
            return new Rectangle(1 + index % cols * ItemWidth, 1 + (index / cols - firstRow) * ItemHeight, ItemWidth, ItemHeight);
        }

        Rectangle ButtonBounds(int i)
        {
            int n = ExpandButtonVisible ? 3 : 2, h = Height / n;
            return new Rectangle(Width - ButtonWidth, i * h, ButtonWidth, i == n - 1 ? Height - i * h : h);
        }

        GalleryItem ItemAt(Point p)
        {
            if (p.X >= Width - ButtonWidth)
                return null;
            for (int i = firstRow * Columns; i < Items.Count && i < (firstRow + VisibleRows) * Columns; i++)
                if (CellBounds(i).Contains(p))
                    return Items[i];
            return null;
        }

        internal void PaintItem(Graphics g, GalleryItem item, Rectangle cell)
        {
            if (item == hovered || item == selected)
                Theme.Highlight(g, cell, item == hovered, false, item == selected);
            var pad = ItemContentPadding;
            var content = new Rectangle(cell.X + pad.Left, cell.Y + pad.Top, cell.Width - pad.Horizontal, cell.Height - pad.Vertical);
            if (ItemContentBackgroundColor.A > 0)
                using (var brush = new SolidBrush(ItemContentBackgroundColor))
                    g.FillRectangle(brush, content);
            OnDrawItem(new GalleryDrawItemEventArgs(g, item, content));
        }

        internal void SetHovered(GalleryItem item)
        {
            if (hovered == item)
                return;
            hovered = item;
            Invalidate();
            popupView.Invalidate();
            ScreenTip.Tips.SetToolTip(this, item?.TooltipText);
            HoveredItemChanged?.Invoke(this, new GalleryHoveredItemChangedEventArgs());
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var g = e.Graphics;
            using (var window = new SolidBrush(SystemColors.Window))
                g.FillRectangle(window, 0, 0, Width - ButtonWidth, Height);
            for (int i = firstRow * Columns; i < Items.Count && i < (firstRow + VisibleRows) * Columns; i++)
                PaintItem(g, Items[i], CellBounds(i));
            using (var pen = new Pen(Theme.Border))
            {
                g.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
                g.DrawLine(pen, Width - ButtonWidth, 0, Width - ButtonWidth, Height);
                for (int i = 0; i < (ExpandButtonVisible ? 3 : 2); i++)
                {
                    var b = ButtonBounds(i);
                    bool enabled = Enabled && (i == 0 ? firstRow > 0 : i == 1 ? firstRow + VisibleRows < RowCount : true);
                    var color = enabled ? ForeColor : SystemColors.GrayText;
                    var c = new Point(b.X + b.Width / 2, b.Y + b.Height / 2);
                    if (i == 0)
                        using (var brush = new SolidBrush(color))
                            g.FillPolygon(brush, new[] { new Point(c.X - 3, c.Y + 2), new Point(c.X + 4, c.Y + 2), new Point(c.X, c.Y - 2) });
                    else
                        Theme.Arrow(g, c, color);
                    if (i == 2)
                        g.DrawLine(pen, c.X - 3, c.Y - 4, c.X + 3, c.Y - 4);
                    if (i > 0)
                        g.DrawLine(pen, b.X, b.Y, b.Right, b.Y);
                }
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            SetHovered(ItemAt(e.Location));
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            SetHovered(null);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left || !Enabled)
                return;
            if (e.X < Width - ButtonWidth)
            {
                var item = ItemAt(e.Location);
                if (item != null)
                    SelectedItem = item;
            }
            else if (ButtonBounds(0).Contains(e.Location))
                firstRow = Math.Max(0, firstRow - 1);
            else if (ButtonBounds(1).Contains(e.Location))
                firstRow = Math.Max(0, Math.Min(firstRow + 1, RowCount - VisibleRows));
            else if (!Popup.JustClosed)
            {
                popupView.Size = popupView.Measure();
                Popup.Show();
            }
            Invalidate();
        }

        internal override string SaveState() => selected != null ? Items.IndexOf(selected).ToString() : null;

        internal override void LoadState(string state)
        {
            if (int.TryParse(state, out int index) && index >= 0 && index < Items.Count)
                SelectedItem = Items[index];
        }

        // All the items of a gallery, by category, in its popup.
        sealed class GalleryView : WinControl
        {
            const int HeaderHeight = 20;
            readonly Gallery gallery;
            readonly List<KeyValuePair<object, Rectangle>> cells = new List<KeyValuePair<object, Rectangle>>();

            public GalleryView(Gallery gallery)
            {
                this.gallery = gallery;
                SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
                BackColor = SystemColors.Window;
            }

            // Lays out category headers and item cells; gives the size they need.
            public Size Measure()
            {
                int cols = Math.Max(gallery.PopupMinimumItemsInRowCount, gallery.MaximumItemsInRowCount);
                if (gallery.PopupMaximumItemsInRowCount > 0)
                    cols = Math.Min(cols, gallery.PopupMaximumItemsInRowCount);
                cols = Math.Max(1, cols);
                int width = cols * gallery.ItemWidth, y = 0;
                cells.Clear();
                var placed = new HashSet<GalleryItem>();
                foreach (var category in gallery.ItemCategories)
                {
                    var members = gallery.Items.Where(i => i.CategoryName == category.Name).ToList();
                    if (members.Count == 0)
                        continue;
                    cells.Add(new KeyValuePair<object, Rectangle>(category, new Rectangle(0, y, width, HeaderHeight)));
                    y = Place(members, cols, y + HeaderHeight);
                    placed.UnionWith(members);
                }
                y = Place(gallery.Items.Where(i => !placed.Contains(i)).ToList(), cols, y);
                return new Size(width, Math.Max(y, gallery.ItemHeight));
            }

            int Place(List<GalleryItem> items, int cols, int y)
            {
                for (int i = 0; i < items.Count; i++)
                    cells.Add(new KeyValuePair<object, Rectangle>(items[i],
                        new Rectangle(i % cols * gallery.ItemWidth, y + i / cols * gallery.ItemHeight, gallery.ItemWidth, gallery.ItemHeight)));
                return y + (items.Count + cols - 1) / cols * gallery.ItemHeight;
            }

            GalleryItem ItemAt(Point p)
            {
                foreach (var cell in cells)
                    if (cell.Key is GalleryItem item && cell.Value.Contains(p))
                        return item;
                return null;
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                foreach (var cell in cells)
                    if (cell.Key is GalleryItem item)
                        gallery.PaintItem(e.Graphics, item, cell.Value);
                    else
                    {
                        e.Graphics.FillRectangle(SystemBrushes.Control, cell.Value);
                        using (var bold = new Font(Font, FontStyle.Bold))
                            Theme.Text(e.Graphics, ((GalleryItemCategory)cell.Key).Text, bold, Rectangle.Inflate(cell.Value, -4, 0), ForeColor,
                                       TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
                    }
            }

            protected override void OnMouseMove(MouseEventArgs e)
            {
                base.OnMouseMove(e);
                gallery.SetHovered(ItemAt(e.Location));
            }

            protected override void OnMouseLeave(EventArgs e)
            {
                base.OnMouseLeave(e);
                gallery.SetHovered(null);
            }

            protected override void OnClick(EventArgs e)
            {
                base.OnClick(e);
                var item = ItemAt(PointToClient(Cursor.Position));
                if (item == null)
                    return;
                Elegant.Ui.Popup.CloseAround(this);
                gallery.SelectedItem = item;
                gallery.EnsureItemVisible(item);
            }
        }
    }
}
