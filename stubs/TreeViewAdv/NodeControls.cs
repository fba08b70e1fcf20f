// Stand-in for TreeViewAdv's node controls (Aga.Controls.Tree.NodeControls): the parts each row of
// the tree draws, left to right, from a property of the node's model object.
using System.Drawing;
using System.Windows.Forms;

namespace Aga.Controls.Tree.NodeControls
{
    public abstract class NodeControl
    {
        // The property of the node's Tag to show, read by reflection; a missing one shows nothing.
        public string DataPropertyName { get; set; }
        public int LeftMargin { get; set; }
        // Kept only: this tree has no columns.
        public object ParentColumn { get; set; }

        internal object GetValue(TreeNodeAdv node)
        {
            if (node.Tag == null || string.IsNullOrEmpty(DataPropertyName))
                return null;
            var property = node.Tag.GetType().GetProperty(DataPropertyName);
            return property == null ? null : property.GetValue(node.Tag, null);
        }

        internal abstract int MeasureWidth(Graphics g, TreeNodeAdv node, Font font);
        internal abstract void Draw(Graphics g, TreeNodeAdv node, Rectangle bounds, Font font, Color color);
    }

    // The node's image (an Image or Icon property), in a 16x16 cell.
    public class NodeStateIcon : NodeControl
    {
        const int CellSize = 16;

        public ImageScaleMode ScaleMode { get; set; }

        internal override int MeasureWidth(Graphics g, TreeNodeAdv node, Font font)
        {
            return CellSize;
        }

        internal override void Draw(Graphics g, TreeNodeAdv node, Rectangle bounds, Font font, Color color)
        {
            object value = GetValue(node);
            var cell = new Rectangle(bounds.X, bounds.Y + (bounds.Height - CellSize) / 2, CellSize, CellSize);
            if (value is Icon)
            {
                g.DrawIconUnstretched((Icon)value, cell);
            }
            else if (value is Image)
            {
                var clip = g.Clip;
                g.SetClip(cell);
                g.DrawImage((Image)value, cell.X, cell.Y, ((Image)value).Width, ((Image)value).Height);
                g.Clip = clip;
            }
        }
    }

    // The node's text.
    public class NodeTextBox : NodeControl
    {
        public NodeTextBox()
        {
            Trimming = StringTrimming.EllipsisCharacter;
        }

        // Typing in the tree selects the next node whose text starts with the typed letters.
        public bool IncrementalSearchEnabled { get; set; }
        public StringTrimming Trimming { get; set; }
        // Draw with GDI+ (Graphics.DrawString) rather than GDI (TextRenderer).
        public bool UseCompatibleTextRendering { get; set; }

        internal string GetText(TreeNodeAdv node)
        {
            object value = GetValue(node);
            return value == null ? string.Empty : value.ToString();
        }

        internal override int MeasureWidth(Graphics g, TreeNodeAdv node, Font font)
        {
            string text = GetText(node);
            if (UseCompatibleTextRendering)
                return (int)System.Math.Ceiling(g.MeasureString(text, font).Width);
            return TextRenderer.MeasureText(g, text, font, Size.Empty, TextFormatFlags.NoPadding).Width;
        }

        internal override void Draw(Graphics g, TreeNodeAdv node, Rectangle bounds, Font font, Color color)
        {
            string text = GetText(node);
            if (UseCompatibleTextRendering)
            {
                using (var format = new StringFormat(StringFormatFlags.NoWrap) { Trimming = Trimming, LineAlignment = StringAlignment.Center })
                using (var brush = new SolidBrush(color))
                    g.DrawString(text, font, brush, bounds, format);
                return;
            }
            var flags = TextFormatFlags.NoPadding | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine;
            if (Trimming != StringTrimming.None)
                flags |= TextFormatFlags.EndEllipsis;
            TextRenderer.DrawText(g, text, font, bounds, color, flags);
        }
    }
}
