// Stand-in for ObjectListView's OLVColumn (BrightIdeasSoftware): a ListView column header that
// knows how to get a cell's value and image from a row object.
using System.Drawing;
using System.Windows.Forms;

namespace BrightIdeasSoftware
{
    public delegate object AspectGetterDelegate(object rowObject);
    public delegate object ImageGetterDelegate(object rowObject);
    public delegate object GroupKeyGetterDelegate(object rowObject);
    public delegate string GroupKeyToTitleConverterDelegate(object groupKey);

    public class OLVColumn : ColumnHeader
    {
        // A property of the row object, read by reflection when no AspectGetter is given.
        public string AspectName { get; set; }
        public AspectGetterDelegate AspectGetter { get; set; }
        // Returns an image index (int) or key (string) in the list's image lists.
        public ImageGetterDelegate ImageGetter { get; set; }
        // A property of the row object holding an image index or key.
        public string ImageAspectName { get; set; }
        public GroupKeyGetterDelegate GroupKeyGetter { get; set; }
        public GroupKeyToTitleConverterDelegate GroupKeyToTitleConverter { get; set; }
        public bool UseInitialLetterForGroup { get; set; }
        public int MinimumWidth { get; set; }

        // Kept only: headers use the list's font, cells are never edited, tile view shows the
        // columns the ListView shows, and header tool tips are not drawn.
        public Font HeaderFont { get; set; }
        public bool IsEditable { get; set; }
        public bool IsTileViewColumn { get; set; }
        public string ToolTipText { get; set; }

        internal object GetValue(object row)
        {
            if (AspectGetter != null)
                return AspectGetter(row);
            return ReadProperty(row, AspectName);
        }

        internal string GetText(object row)
        {
            object value = GetValue(row);
            return value == null ? string.Empty : value.ToString();
        }

        internal object GetImage(object row)
        {
            if (ImageGetter != null)
                return ImageGetter(row);
            return ReadProperty(row, ImageAspectName);
        }

        internal object GetGroupKey(object row)
        {
            object key = GroupKeyGetter != null ? GroupKeyGetter(row) : GetValue(row);
            string text = key as string;
            if (UseInitialLetterForGroup && !string.IsNullOrEmpty(text))
                return char.ToUpper(text[0]).ToString();
            return key;
        }

        internal string GetGroupTitle(object key)
        {
            if (GroupKeyToTitleConverter != null)
                return GroupKeyToTitleConverter(key);
            return key == null ? string.Empty : key.ToString();
        }

        static object ReadProperty(object row, string name)
        {
            if (row == null || string.IsNullOrEmpty(name))
                return null;
            var property = row.GetType().GetProperty(name);
            return property == null ? null : property.GetValue(row, null);
        }
    }
}
