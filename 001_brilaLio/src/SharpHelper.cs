using System;
using System.Collections;
using System.Collections.Generic;
using System.util;
using iTextSharp.text;
using iTextSharp.text.pdf;
using iTextSharp.text.xml.xmp;
using PdfSharp.Drawing;

namespace brilaLio
{
	/// <summary>
	/// Static helpers over iTextSharp for closing PDF objects, building bookmark maps and stripping
	/// attachments, fields, signatures and annotations.
	/// </summary>
	internal class SharpHelper
	{
		/// <summary>
		/// Close all input and output stream of pdf processing
		/// </summary>
		public static void ClosePdf(Document document,PdfWriter writer,System.IO.Stream outputStream,PdfReader reader,System.IO.Stream inputStream,bool collectGarbage)
		{
			// Document and writer are closed before the stream they write to, so buffered output
			// is flushed before the stream is disposed; reader and input stream go last.
			if(document != null)
			{
				document.Close();
			}
			if(writer != null)
			{
				writer.Close();
			}
			if(outputStream != null)
			{
				outputStream.Dispose();
			}
			if(reader != null)
			{
				reader.Close();
			}
			if(inputStream != null)
			{
				inputStream.Dispose();
			}
			if(collectGarbage)
			{
				Helper.CollectGarbage();
			}
		}
		public static void ClosePdf(PdfStamper stamper,System.IO.Stream outputStream,PdfReader reader,System.IO.Stream inputStream,bool collectGarbage)
		{
			// The stamper is closed first because closing it writes the result; disposing the
			// output stream first would lose that data.
			if(stamper != null)
			{
				stamper.Close();
			}
			if(outputStream != null)
			{
				outputStream.Dispose();
			}
			if(reader != null)
			{
				reader.Close();
			}
			if(inputStream != null)
			{
				inputStream.Dispose();
			}
			if(collectGarbage)
			{
				Helper.CollectGarbage();
			}
		}
		public static void ClosePdf(Document document,PdfWriter writer,System.IO.Stream outputStream,PdfReader reader,System.IO.Stream inputStream)
		{
			ClosePdf(document,writer,outputStream,reader,inputStream,false);
		}
		public static void ClosePdf(Document document,PdfWriter writer,System.IO.Stream outputStream)
		{
			ClosePdf(document,writer,outputStream,null,null);
		}
		public static void ClosePdf(PdfWriter writer,System.IO.Stream outputStream)
		{
			ClosePdf(null,writer,outputStream);
		}
		public static void ClosePdf(PdfReader reader,System.IO.Stream inputStream)
		{
			ClosePdf(null,null,null,reader,inputStream);
		}
		public static void ClosePdf(PdfStamper stamper)
		{
			// The stamper's own reader is closed too, so callers must not use that reader
			// afterwards.
			ClosePdf(stamper,null,stamper.Reader,null);
		}
		public static void ClosePdf(PdfStamper stamper,System.IO.Stream outputStream,PdfReader reader,System.IO.Stream inputStream)
		{
			ClosePdf(stamper,outputStream,reader,inputStream,false);
		}
		/// <summary>
		/// Builds an outline entry in the map form SimpleBookmark uses; for page 5 the "Page" value
		/// is "5 FitV 0", a jump to page 5 fitted vertically at left 0.
		/// </summary>
		public static Hashtable CreateBookmarkByPageNo(int pageNo,string title)
		{
			Hashtable bookmark = new Hashtable();
			bookmark["Action"] = "GoTo";
			bookmark["Page"] = pageNo + " FitV 0";
			bookmark["Title"] = title;
			return bookmark;
		}
		/// <summary>
		/// SimpleBookmark gives and takes outlines as lists of generic maps; the page rearranger
		/// works on ArrayList and Hashtable, so bookmarks are turned into those and back, with
		/// their "Kids" lists turned the same way.
		/// </summary>
		public static ArrayList ToArrayList(IList<INullValueDictionary<string,object>> outlines)
		{
			if(outlines == null)
				return null;
			ArrayList bookmarks = new ArrayList();
			foreach(INullValueDictionary<string,object> map in outlines)
			{
				Hashtable bookmark = new Hashtable();
				foreach(KeyValuePair<string,object> entry in map)
					bookmark[entry.Key] = entry.Key == "Kids" ? ToArrayList((IList<INullValueDictionary<string,object>>)entry.Value) : entry.Value;
				bookmarks.Add(bookmark);
			}
			return bookmarks;
		}
		public static IList<INullValueDictionary<string,object>> ToOutlines(ArrayList bookmarks)
		{
			if(bookmarks == null)
				return null;
			List<INullValueDictionary<string,object>> outlines = new List<INullValueDictionary<string,object>>();
			foreach(Hashtable bookmark in bookmarks)
			{
				NullValueDictionary<string,object> map = new NullValueDictionary<string,object>();
				foreach(DictionaryEntry entry in bookmark)
					map[(string)entry.Key] = "Kids".Equals(entry.Key) ? ToOutlines((ArrayList)entry.Value) : entry.Value;
				outlines.Add(map);
			}
			return outlines;
		}
		/// <summary>
		/// Returns 0 for any file that cannot be opened or parsed, so 0 means either empty or
		/// unreadable.
		/// </summary>
		public static int GetNumberOfPagesOfPdfFile(string pdfFileName)
		{
			PdfReader reader = null;
			try
			{
				reader = new PdfReader(new RandomAccessFileOrArray(pdfFileName), null);
				return reader.NumberOfPages;
			}
			catch
			{
				return 0;
			}
			finally
			{
				if(reader != null)
				{
					reader.Close();
				}
			}
		}
		public static System.Drawing.SizeF RectangleToSizeF(Rectangle rect)
		{
			return new System.Drawing.SizeF(rect.Width,rect.Height);
		}
		/// <summary>
		/// Writes one embedded file from a file specification into outPath; silently does nothing
		/// if any part of the spec is missing or the target file exists.
		/// </summary>
		public static void UnpackFile(PdfReader reader,PdfDictionary fileSpec,string outPath)
		{
			if(fileSpec == null)
				return;
			PdfName type = (PdfName)PdfReader.GetPdfObject(fileSpec.Get(PdfName.TYPE));
			if(!PdfName.F.Equals(type) && !PdfName.Filespec.Equals(type))
				return;
			PdfDictionary refs = (PdfDictionary)PdfReader.GetPdfObject(fileSpec.Get(PdfName.EF));
			if(refs == null)
				return;
			PdfString pdfFileName = (PdfString)PdfReader.GetPdfObject(fileSpec.Get(PdfName.F));
			if(pdfFileName == null)
				return;

			// Only the file name part is kept, so a path stored in the PDF cannot place the file
			// outside outPath.
			System.IO.FileInfo fi = new System.IO.FileInfo(pdfFileName.ToUnicodeString());
			string fileName = System.IO.Path.Combine(outPath,fi.Name);

			if(System.IO.File.Exists(fileName))	// don't overwrite files
				return;

			PrStream embeddedStream = (PrStream)PdfReader.GetPdfObject(refs.Get(PdfName.F));
			if(embeddedStream == null)
				return;
	
			byte[] fileData = PdfReader.GetStreamBytes(embeddedStream);

			if(!System.IO.Directory.Exists(outPath))
				System.IO.Directory.CreateDirectory(outPath);

			using(System.IO.FileStream file = System.IO.File.OpenWrite(fileName))
				file.Write(fileData, 0, fileData.Length);
		}
		public static void RemoveAttachments(PdfReader reader)
		{
			PdfDictionary catalog = reader.Catalog;
			PdfDictionary names = (PdfDictionary)PdfReader.GetPdfObject(catalog.Get(PdfName.Names));

			if(names != null)
			{
				PdfDictionary nameTree = (PdfDictionary)PdfReader.GetPdfObject(names.Get(PdfName.Embeddedfiles));
				if(nameTree != null)
				{
					// The keys are copied first because removing entries while enumerating the
					// dictionary's own key collection would invalidate the enumeration.
					foreach(PdfName embFileName in new List<PdfName>(nameTree.Keys))
					{
						nameTree.Remove(embFileName);
					}
				}
			}


			for(int pageNo = 1; pageNo <= reader.NumberOfPages; pageNo++)
			{
				PdfArray annotations = (PdfArray)PdfReader.GetPdfObject(reader.GetPageN(pageNo).Get(PdfName.Annots));
				if(annotations != null)
				{
					// Errors on a single annotation are swallowed so one malformed entry does not
					// stop the rest of the pages.
					for(int idx = 0; idx < annotations.Length; idx++)
					{
						try
						{
							PdfDictionary annotationDict = annotations.GetAsDict(idx);
							if(annotationDict == null)
							{
								continue;
							}
							// A file attachment annotation is taken out of the page with its file.
							if(PdfName.Fileattachment.Equals(annotationDict.Get(PdfName.Subtype)))
								annotations.Remove(idx--);
						}
						catch
						{
						}
					}
				}
			}
		}
		public static void FlattenForm(PdfStamper stamper)
		{
			stamper.FormFlattening = true;
		}
		/// <summary>
		/// Removes every signature field by name through the stamper's form fields.
		/// </summary>
		public static void RemoveDigitalSignature(PdfStamper stamper)
		{
			AcroFields acroFields = stamper.AcroFields;
			IList<string> signatures = acroFields.GetSignatureNames();
			foreach(string signatureField in signatures)
				acroFields.RemoveField(signatureField);
		}
		public static void RemoveFields(PdfReader reader)
		{
			reader.RemoveFields();
			// Dropping the now unreferenced objects keeps the removed fields' data out of the
			// output.
			reader.RemoveUnusedObjects();
		}
		/**
* Removes the fields from all pages.
		 * @param stamper
*/
		public static void RemoveAcroFields(PdfStamper stamper)
		{
			AcroFields acroFields = stamper.AcroFields;
			int pages = stamper.Reader.NumberOfPages;
			// Pages are 1-based in iTextSharp, hence the loop from 1 to the page count inclusive.
			for (int i=1; i<=pages; i++)
				acroFields.RemoveFieldsFromPage(i);

		}
		/// <summary>
		/// The visible box of a page (its crop box), turned as the page is shown, so a rotated
		/// page gives its width and height swapped.
		/// </summary>
		public static Rectangle GetActualPageSize(PdfReader reader,int pageNo)
		{
			Rectangle box = reader.GetCropBox(pageNo);
			if(reader.GetPageRotation(pageNo) % 180 != 0)
				box = box.Rotate();
			return box;
		}
		/// <summary>
		/// Draws the text with its font and colour, its top-left corner at the origin.
		/// </summary>
		public static void DrawTextToXGraphics(XGraphics gfx,Text text)
		{
			gfx.DrawString(text.String,text.Font,new XSolidBrush(text.Color),0,0,XStringFormats.TopLeft);
		}
		/// <summary>
		/// Draws the text on a preview page where the layout places it.
		/// </summary>
		public static void AddTextToXGraphics(XGraphics gfx,Text text,SellanexLayout layout)
		{
			XGraphicsState state = gfx.Save();
			gfx.MultiplyTransform(layout.PerformLayoutOnPreviewPage(ToSizeF(gfx.PageSize),ToSizeF(text.Size)));
			DrawTextToXGraphics(gfx,text);
			gfx.Restore(state);
		}
		/// <summary>
		/// Draws the image on a preview page where the layout places it.
		/// </summary>
		public static void AddImageToXGraphics(XGraphics gfx,XImage image,SellanexLayout layout)
		{
			XGraphicsState state = gfx.Save();
			gfx.MultiplyTransform(layout.PerformLayoutOnPreviewPage(ToSizeF(gfx.PageSize),ToSizeF(image.Size)));
			gfx.DrawImage(image,0,0);
			gfx.Restore(state);
		}
		/// <summary>
		/// PDFsharp takes images from a stream: the bitmap goes in as PNG, keeping its alpha. The
		/// stream stays open, as the image reads from it.
		/// </summary>
		public static XImage ToXImage(System.Drawing.Image image)
		{
			System.IO.MemoryStream stream = new System.IO.MemoryStream();
			image.Save(stream,System.Drawing.Imaging.ImageFormat.Png);
			stream.Position = 0;
			return XImage.FromStream(stream);
		}
		public static System.Drawing.SizeF ToSizeF(XSize size)
		{
			return new System.Drawing.SizeF((float)size.Width,(float)size.Height);
		}
		/// <summary>
		/// Frees what the last preview render left behind.
		/// </summary>
		public static void OptimizeMemoryUsage()
		{
			Helper.CollectGarbage();
		}
		public static void RemoveAnnotations(PdfReader reader)
		{
			reader.RemoveAnnotations();
			reader.RemoveUnusedObjects();
		}
	}
}
