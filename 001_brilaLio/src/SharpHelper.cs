using System;
using System.Collections;
using iTextSharp.text;
using iTextSharp.text.pdf;
using iTextSharp.text.xml.xmp;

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
			string page = pageNo + " FitV 0";
			bookmark["Page"] = page;
			bookmark["Title"] = title;
			return bookmark;
		}
		/// <summary>
		/// Returns 0 for any file that cannot be opened or parsed, so 0 means either empty or
		/// unreadable.
		/// </summary>
		public static int GetNumberOfPagesOfPdfFile(string pdfFileName)
		{
			PdfReader r = null;
			try
			{
				r = new PdfReader(new RandomAccessFileOrArray(pdfFileName), null);
				int numOfPages = r.NumberOfPages;
				return numOfPages;
			}
			catch
			{
				return 0;
			}
			finally
			{
				if(r != null)
				{
					r.Close();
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
			if(!PdfName.F.Equals(type) && !PdfName.FILESPEC.Equals(type))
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

			PRStream str = (PRStream)PdfReader.GetPdfObject(refs.Get(PdfName.F));
			if(str == null)
				return;
	
			byte[] fileData = PdfReader.GetStreamBytes(str);

			if(!System.IO.Directory.Exists(outPath))
				System.IO.Directory.CreateDirectory(outPath);

			System.IO.FileStream file = System.IO.File.OpenWrite(fileName);
			file.Write(fileData, 0, fileData.Length);
			file.Close();
		}
		public static void RemoveAttachments(PdfReader reader)
		{
			PdfDictionary catalog = reader.Catalog;
			PdfDictionary embFiles = (PdfDictionary)PdfReader.GetPdfObject(catalog.Get(PdfName.NAMES));

			if(embFiles != null)
			{
				PdfDictionary nameTree = (PdfDictionary)PdfReader.GetPdfObject(embFiles.Get(PdfName.EMBEDDEDFILES));
				if(nameTree != null)
				{
					// The keys are copied first because removing entries while enumerating the
					// dictionary's own key collection would invalidate the enumeration.
					foreach(PdfName embFileName in new ArrayList(nameTree.Keys))
					{
						nameTree.Remove(embFileName);
					}
				}
			}


			for(int pageNo = 1; pageNo <= reader.NumberOfPages; pageNo++)
			{
				PdfArray annotations = (PdfArray)PdfReader.GetPdfObject(reader.GetPageN(pageNo).Get(PdfName.ANNOTS));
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
							annotationDict.Remove(PdfName.FILEATTACHMENT);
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
			ArrayList signatures = acroFields.GetSignatureNames();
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
			AcroFields af = stamper.AcroFields;
			int pages = stamper.Reader.NumberOfPages;
			// Pages are 1-based in iTextSharp, hence the loop from 1 to the page count inclusive.
			for (int i=1; i<=pages; i++)
				af.RemoveFieldsFromPage(i);

		}
		public static void RemoveAnnotations(PdfReader reader)
		{
			reader.RemoveAnnotations();
			reader.RemoveUnusedObjects();
		}
	}
}
