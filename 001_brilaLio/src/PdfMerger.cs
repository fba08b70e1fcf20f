/*
 * Merges PDF files into one timestamped file in the default output folder. Prepare opens the
 * output stream and resets the bookmark list and page count. Work is run once per work item: it
 * copies that item's page range and gathers its bookmarks, moved to where its pages land. Finish
 * sets the outline, writes a message page if no pages were counted, closes everything and passes
 * the path to Helper.StartFile. The fields carry this state across calls, so Work needs the stream
 * that Prepare opened.
 */
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.Collections;

namespace brilaLio
{
	internal class PdfMerger : Actor<MergeItem,PdfLetOption>
	{
		protected string path;
		protected FileStream outputStream;
		protected PdfCopy copyCat;
		protected Document document;
		protected ArrayList bookmarks;
		protected int totalNumOfPages;

		protected override void Prepare()
		{
			// The file name is "Merged", then Helper.TimeStamp, then the PDF extension.
			path = Path.Combine(Global.MainWindow.DefaultOutputFolder,"Merged" + Helper.TimeStamp + Global.PdfExt);
			outputStream = System.IO.File.OpenWrite(path);
			bookmarks = new ArrayList();

			totalNumOfPages = 0;
		}

		protected override void Work()
		{
			Helper.VerifyFile(workItem.Source);

			PdfReader reader = null;
			try
			{
				reader = GetReader();
				// The document and copier are made at the first item whose reader opens. If no
				// item ever gets this far, copyCat stays null and totalNumOfPages stays 0, the
				// case Finish handles.
				if(copyCat == null)
				{
					document = new Document();
					copyCat = new PdfCopy(document,outputStream);
					document.Open();
				}
				int numOfExtractedPages = AddPages(reader);
				// Process bookmarks
				if(pageOption.Bookmark)
				{
					Hashtable namedDestinations = PdfPageRearranger.GetNamedDestinations(reader);
					// The last argument is the offset from source page numbers to output page
					// numbers. With 10 pages already written and an item covering 3 to 5, it is 10
					// + 1 - 3 = 8, so source page 3 becomes output page 11.
					ArrayList rearrangedBookmarks = PdfPageRearranger.ProcessBookmarks(SharpHelper.ToArrayList(SimpleBookmark.GetBookmark(reader)),
						namedDestinations,
						workItem.From,
						workItem.To,
						numOfExtractedPages,
						totalNumOfPages + 1 - workItem.From);
					if(rearrangedBookmarks != null && rearrangedBookmarks.Count > 0)
						bookmarks.AddRange(rearrangedBookmarks);
					else
						bookmarks.Add(SharpHelper.CreateBookmarkByPageNo(totalNumOfPages + 1,Path.GetFileNameWithoutExtension(workItem.Source)));
				}
				// This is added only after the bookmarks are handled, because the offset above
				// needs the count from before this file.
				totalNumOfPages += numOfExtractedPages;

			}
			finally
			{
				SharpHelper.ClosePdf(reader,null);
			}
		}
		protected virtual PdfReader GetReader()
		{
			// The reader takes the whole file in, so the file is closed at once.
			using(System.IO.FileStream source = System.IO.File.OpenRead(workItem.Source))
				return new PdfReader(source);
		}
		protected virtual int AddPages(PdfReader reader)
		{
			PdfPageRearranger.AddPages(reader,copyCat,workItem.From,workItem.To);
			// A reversed range is copied in reverse and counts as many pages.
			return (System.Math.Abs(workItem.To - workItem.From) + 1);	// has to return the number of added pages
		}
		protected override void Finish()
		{
			// The outline is set here because the close below writes the file.
			if(copyCat != null && bookmarks != null && bookmarks.Count > 0)
			{
				copyCat.Outlines = SharpHelper.ToOutlines(bookmarks);
			}
			// Nothing was counted, so a one-paragraph document goes to the same stream. The fields
			// are then nulled, and the ClosePdf call below receives only nulls and does nothing.
			if(totalNumOfPages == 0)	// no pages has been added in copycat
			{
				Document tempDoc = new Document();
				PdfWriter writer = PdfWriter.GetInstance(tempDoc,outputStream);
				tempDoc.Open();
				tempDoc.Add(new Paragraph("Oops, it seems that brilaLio couldn't merge these files. Please make sure that all the files is accessible and not encrypted without page extraction permission."));
				SharpHelper.ClosePdf(tempDoc,writer,outputStream);
				document = null;
				outputStream = null;
				copyCat = null;
			}
			// Closes the document, the copier and the stream before the path is passed on.
			SharpHelper.ClosePdf(document,copyCat,outputStream);
			outputStream = null;
			copyCat = null;
			document = null;
			bookmarks = null;
			base.Finish();
			Helper.StartFile(path);						
		}
	}
}
