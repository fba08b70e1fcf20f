// Stand-in for ObjectListView's hot-item style and overlays (BrightIdeasSoftware): plain holders
// of the values the program gives them; this stand-in draws no hot item and no overlay.
using System.Drawing;

namespace BrightIdeasSoftware
{
    public class HotItemStyle
    {
        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }
        public Font Font { get; set; }
    }

    public class ImageOverlay
    {
        public ContentAlignment Alignment { get; set; }
    }

    public class TextOverlay
    {
        public ContentAlignment Alignment { get; set; }
        public Color BackColor { get; set; }
        public Color TextColor { get; set; }
        public float BorderWidth { get; set; }
        public int InsetX { get; set; }
        public int InsetY { get; set; }
        public int Rotation { get; set; }
    }
}
