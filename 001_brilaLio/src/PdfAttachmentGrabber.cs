/*
 * Extracts the embedded files of the current PDF into a new folder under the default output
 * folder, named from the source file and Helper.TimeStamp. The base SimpleActor opens the reader
 * before Manipulate runs. Manipulate then looks in two places: the document-level EmbeddedFiles
 * name tree and each page's FileAttachment annotations, passing each file specification to
 * SharpHelper.UnpackFile.
 */
using System;
using System.IO;
using iTextSharp.text.pdf;

namespace brilaLio
{
    class PdfAttachmentGrabber : SimpleActor<ActionItem, object>
    {
        protected override void Manipulate()
        {
            string fileName = Path.GetFileNameWithoutExtension(workItem.Source);

            string folderName = Path.Combine(
                Global.MainWindow.DefaultOutputFolder,
                "GrabbedAttachmentsFrom" + fileName + Helper.TimeStamp);

            PdfDictionary catalog = reader.Catalog;
            PdfDictionary names = (PdfDictionary)PdfReader.GetPdfObject(catalog.Get(PdfName.Names));

            // A PDF without a Names dictionary, or without EmbeddedFiles in it, goes straight to
            // the annotation pass.
            if (names != null)
            {
                PdfDictionary files = (PdfDictionary)PdfReader.GetPdfObject(names.Get(PdfName.Embeddedfiles));

                if (files != null)
                {
                    var fileTree = PdfNameTree.ReadTree(files);

                    //extract the attached files
                    foreach (PdfObject obj in fileTree.Values)
                    {
                        // A failure on one entry is swallowed, so the remaining entries are still
                        // extracted.
                        try
                        {
                            PdfDictionary fileDictionary
                                = (PdfDictionary)PdfReader.GetPdfObject(obj);

                            SharpHelper.UnpackFile(reader, fileDictionary, folderName);
                        }
                        catch
                        {
                        }
                    }
                }
            }

            // The reader numbers pages from 1, so the loop runs from 1 to NumberOfPages inclusive.
            for (int i = 1; i <= reader.NumberOfPages; ++i)
            {
                PdfArray annots = (PdfArray)PdfReader.GetPdfObject(reader.GetPageN(i).Get(PdfName.Annots));

                if (annots != null)
                {
                    for (int j = 0; j < annots.Length; j++)
                    {
                        try
                        {
                            PdfDictionary annot = annots.GetAsDict(j);

                            if (annot == null)
                                continue;

                            PdfName subType
                                = (PdfName)PdfReader.GetPdfObject(annot.Get(PdfName.Subtype));

                            // Only annotations whose subtype is FileAttachment carry a file
                            // specification under Fs; links and other annotations are skipped.
                            if (!PdfName.Fileattachment.Equals(subType))
                                continue;

                            // fetch file specification dictionary
                            PdfDictionary fileSpec
                                = (PdfDictionary)PdfReader.GetPdfObject(annot.Get(PdfName.Fs));

                            SharpHelper.UnpackFile(reader, fileSpec, folderName);
                        }
                        catch { }
                    }
                }
            }
        }
    }
}
