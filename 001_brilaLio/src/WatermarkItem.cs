/*
 * A destination item plus the first and last pages to watermark.
 */
namespace brilaLio
{
    class WatermarkItem : DestinationItem
    {
        public int From;
        public int To;
    }
}
