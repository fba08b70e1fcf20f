/*
 * Extracts single pages from multi-page images with GDI+. GetPageCount counts page frames.
 * GetTiffImage selects the requested frame, saves it as TIFF into a memory stream and reloads it
 * from there.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

internal class TiffImageSplitter
{
    public static int GetPageCount(string fileName)
    {
        using (Image img = Image.FromFile(fileName))
        {
            return img.GetFrameCount(FrameDimension.Page);
        }
    }

    public static int GetPageCount(Image img)
    {
        return img.GetFrameCount(FrameDimension.Page);
    }

    public static Image GetTiffImage(string sourceFile, int pageNumber)
    {
        using (Image sourceImage = Image.FromFile(sourceFile))
        {
            return GetTiffImage(sourceImage, pageNumber);
        }
    }

    public static Image GetTiffImage(Image sourceImage, int pageNumber)
    {
        MemoryStream msTiff = new MemoryStream();
        FrameDimension objDimensionTiff = new FrameDimension(sourceImage.FrameDimensionsList[0]);
        int iTotFrames = GetPageCount(sourceImage);
        if (iTotFrames > 1)
        {
            // pageNumber is zero-based. A single-frame image ignores it.
            sourceImage.SelectActiveFrame(objDimensionTiff, pageNumber);
        }
        sourceImage.Save(msTiff, ImageFormat.Tiff);
        // The stream stays open because an Image loaded with FromStream needs its stream for its
        // whole lifetime. This also lets the file overload dispose of the source image.
        return Image.FromStream(msTiff);
    }
}
