/*
 * Saves the text of the source file as a text file with the same base name in the default output
 * folder, replacing any earlier one.
 */
using System.IO;
using EPocalipse.IFilter;

namespace brilaLio
{
    class PdfTextGrabber : Actor<ActionItem, object>
    {
        protected override void Work()
        {
            Helper.VerifyFile(workItem.Source);

            string baseName = Path.GetFileNameWithoutExtension(workItem.Source);
            string fileName = Path.Combine(Global.MainWindow.DefaultOutputFolder, baseName + Global.TxtExt);

            Helper.DeleteFile(fileName);

            // Any failure to read or write is reported as UnableToGrabText, carrying the base
            // name.
            try
            {
                using (FilterReader fr = new FilterReader(workItem.Source))
                using (TextWriter tw = new StreamWriter(fileName))
                    tw.Write(fr.ReadToEnd());
            }
            catch
            {
                throw new UnableToGrabText(baseName);
            }
        }
    }
}
