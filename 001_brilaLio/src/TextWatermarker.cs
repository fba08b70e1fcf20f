/*
 * Text watermark for Watermarker: its size comes from the Text in the option's Element, and
 * SharpHelper does the drawing.
 */
using System.Drawing;

using PdfSharp.Drawing;
using PdfSharp.Drawing.Layout;

namespace brilaLio
{
    class TextWatermarker : Watermarker
    {
        private Text WaterText
        {
            get
            {
                // Element must hold a Text; otherwise this is null.
                return pageOption.Element as Text;
            }
        }

        protected override XSize ElementSize
        {
            get
            {
                return WaterText.Size;
            }
        }

        protected override void AddWatermark(XGraphics gfx)
        {
            SharpHelper.DrawTextToXGraphics(gfx, WaterText);
        }
    }
}
