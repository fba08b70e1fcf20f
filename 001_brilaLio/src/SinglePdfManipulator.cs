using System.IO;
using iTextSharp.text.pdf;

namespace brilaLio
{
    /// <summary>
    /// single pdf page manipulator base class, which will produce a pdf as its output
    /// </summary>
    /// <typeparam name="OptionType">the page option type</typeparam>
    class SinglePdfManipulator<OptionType> : SimpleActor<DestinationItem, OptionType>
    {
        /// <summary>
        /// destination file stream
        /// </summary>
        protected FileStream destFileStream;

        /// <summary>
        /// the pdf stamper
        /// </summary>
        protected PdfStamper stamper;

        /// <summary>
        /// nullfy all objects
        /// </summary>
        protected override void NullfyObjects()
        {
            // Calls the base first so the reader is cleared along with the stamper and stream.
            base.NullfyObjects();

            destFileStream = null;
            stamper = null;
        }

        /// <summary>
        /// open the stamper
        /// </summary>
        protected virtual void OpenStamper()
        {
            // Virtual so that derived manipulators can open the stamper in another way.
            stamper = new PdfStamper(reader, destFileStream);
        }

        /// <summary>
        /// all preparations before main process are inited here instead in 'Manipulate()'
        /// </summary>
        protected override void PreProcess()
        {
            // Verification comes before OpenWrite, so a rejected item never creates or touches the
            // destination.
            Helper.VerifyItem(workItem.Source, workItem.Destination);

            destFileStream = File.OpenWrite(workItem.Destination);

            // The stamper is opened here so Manipulate only edits the document.
            OpenStamper();
        }

        /// <summary>
        /// close all leaked objects
        /// </summary>
        protected override void ClosePdf()
        {
            // The stamper writes the output when it is closed, so it is passed along with the
            // stream and reader.
            SharpHelper.ClosePdf(stamper, destFileStream, reader, null, true);
        }
    }
}
