/*
 * Image watermark for Watermarker: both its size and its drawing come from the image held in the
 * option's Element.
 */
using System.Drawing;

using PdfSharp.Drawing;

namespace brilaLio
{
    class ImageWatermarker : Watermarker
    {
        private XImage WatermarkImage
        {
            get
            {
                return pageOption.Element as XImage;
            }
        }

        protected override XSize ElementSize
        {
            get
            {
                return WatermarkImage.Size;
            }
        }

        protected override void AddWatermark(XGraphics gfx)
        {
            // The watermark page is sized to the image, so drawing at 0,0 fills it exactly.
            gfx.DrawImage(WatermarkImage, 0, 0);
        }
    }
}
