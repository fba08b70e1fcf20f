using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

internal class TiffImageSplitter
{
    /// <summary>
    /// Opens the file only to count its page frames; the file is released when the using block
    /// ends.
    /// </summary>
    public static int GetPageCount(string fileName)
    {
        int iPageCount = -1;
        using (Image img = Image.FromFile(fileName))
        {
            iPageCount = img.GetFrameCount(FrameDimension.Page);
            img.Dispose();
        }
        return iPageCount;
    }

    public static int GetPageCount(Image img)
    {
        int iPageCount = -1;
        iPageCount = img.GetFrameCount(FrameDimension.Page);
        return iPageCount;
    }

    public static Image GetTiffImage(string sourceFile, int pageNumber)
    {
        Image tiffImage;

        using (Image sourceImage = Image.FromFile(sourceFile))
        {
            tiffImage = GetTiffImage(sourceImage, pageNumber);
        }
        return tiffImage;
    }

    /// <summary>
    /// Saving the chosen frame to TIFF in memory and reloading it gives an image that outlives
    /// sourceImage. The stream stays open because GDI+ needs it for the image's lifetime.
    /// </summary>
    public static Image GetTiffImage(Image sourceImage, int pageNumber)
    {
        MemoryStream msTiff = new MemoryStream();
        Image tiffImage = null;
        Guid objGuidTiff;
        FrameDimension objDimensionTiff;
        objGuidTiff = sourceImage.FrameDimensionsList[0];
        objDimensionTiff = new FrameDimension(objGuidTiff);
        int iTotFrames = GetPageCount(sourceImage);
        // Single-frame images are saved as they are, whatever pageNumber says.
        if (iTotFrames > 1)
        {
            // pageNumber is zero-based and must be below the frame count.
            sourceImage.SelectActiveFrame(objDimensionTiff, pageNumber);
        }
        sourceImage.Save(msTiff, ImageFormat.Tiff);
        tiffImage = Image.FromStream(msTiff);
        return tiffImage;
    }
}
