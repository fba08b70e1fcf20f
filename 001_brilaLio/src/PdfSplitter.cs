/*
 * Writes one page range of a PDF to its own file with iTextSharp. It also defines FileFormat,
 * which describes a set of file types as a description plus semicolon-separated wildcards.
 * PdfSplitter.Work checks the source and destination, then either copies the whole file or copies
 * the range page by page through PdfCopy, carrying bookmarks over when the option asks for them.
 * FileFormat turns its filter into the Description|Filter pairs that Windows Forms file dialogs
 * take. It can also list its extensions, split itself into one format per extension and test file
 * names against them.
 */
using System;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.xml;
using iTextSharp.text.xml.simpleparser;
using iTextSharp.text.pdf;
using System.Collections;

namespace brilaLio
{
	/// <summary>
	/// Work reads the source, destination and From/To range from workItem, and the bookmark switch
	/// from pageOption. From and To are one-based and inclusive, as the full-range test shows.
	/// </summary>
	class PdfSplitter: Actor<SplitItem, PdfLetOption>
	{
		protected override void Work()
		{
			Helper.VerifyItem(workItem.Source, workItem.Destination);

			PdfReader reader = null;
			PdfCopy copy = null;
			Document doc = null;

			FileStream destinationStream = null;
			FileStream sourceStream = null;
			try {
				sourceStream = File.OpenRead(workItem.Source);
				// The full-range test needs the page count, so the reader is opened first. On a
				// 12-page source, From 1 and To 12 with bookmarks on is the whole document, so the
				// file is copied as it is instead of being rebuilt.
				reader = new PdfReader(sourceStream);

				// If this is a complete split and bookmarks option is on
				if (workItem.From == 1 &&
					workItem.To == reader.NumberOfPages &&
					pageOption.Bookmark) {
					// No need to carry out this clipping & bookmarks job!!
					SharpHelper.ClosePdf(reader, sourceStream);
					// File.Copy does not overwrite, so it throws if the destination already
					// exists.
					Helper.CollectGarbage();

					// simply copy
					File.Copy(workItem.Source, workItem.Destination);
					// Returning here still runs the finally block. The reader and source stream
					// were already closed, and doc, copy and destinationStream are still null.
					return;
				}

				// Only a partial range, or any range with bookmarks off, reaches this point; with
				// bookmarks off even a full range is rebuilt, without outlines.
				destinationStream = File.OpenWrite(workItem.Destination);

				// The page size and rotation of the output come from page 1 of the source,
				// whichever page the range starts at.
				doc = new Document(reader.GetPageSizeWithRotation(1));
				copy = new PdfCopy(doc, destinationStream);

				// The document has to be open before pages are added through copy.
				doc.Open();
				if (pageOption.Bookmark) {

					// Slave bookmark that point to slave pages
					Hashtable namedDestinations = PdfPageRearranger.GetNamedDestinations(reader);

					// This manages all the bookmark operation for each splitted file
					ArrayList newOutlines = PdfPageRearranger.ProcessBookmarks(SharpHelper.ToArrayList(SimpleBookmark.GetBookmark(reader)), 
						namedDestinations, workItem.From, workItem.To, reader.NumberOfPages, 1 - workItem.From);

					// ProcessBookmarks gets the named destinations, the range, the page count and
					// a shift of 1 - From. For From 5 the shift is -4, so a bookmark to source
					// page 7 lands on page 3 of the new file. A null result leaves the output
					// without outlines.
					if (newOutlines != null) {
						copy.Outlines = SharpHelper.ToOutlines(newOutlines);
					}
				}

				// add pages to the new pdf
				PdfPageRearranger.AddPages(reader, copy, workItem.From, workItem.To);
			}
			finally {
				// Every object goes to one close call, including any that are still null because
				// an earlier step threw.
				SharpHelper.ClosePdf(doc, copy, destinationStream, reader, sourceStream, true);
			}
		}
	}

    /// <summary>
    /// Equality and hashing go by Filter alone, ignoring case, so formats with different
    /// descriptions but the same wildcards count as equal.
    /// </summary>
    public class FileFormat
    {
        // MS Formats
        public static readonly FileFormat WordFormat = new FileFormat("Word Documents", "*.doc;*.docx");
        public static readonly FileFormat ExcelFormat = new FileFormat("Excel Documents", "*.xls;*.xlsx");
        public static readonly FileFormat PowerPointFormat = new FileFormat("Powerpoint Documents", "*.ppt;*.pps;*.pptx");
        public static readonly FileFormat OfficeFormats = new FileFormat("Office Documents", "*.doc;*.docx;*.xls;*.xlsx;*.ppt;*.pptx");

        public static readonly FileFormat XmlFormat = new FileFormat("Xml Documents", "*.xml");

        // Adobe Formats
        public static readonly FileFormat PdfFormat = new FileFormat("PDF Documents", "*.pdf");
        public static readonly FileFormat PostScriptFormat = new FileFormat("PostScript Documents", "*.ps");

        // Other Formats
        public static readonly FileFormat RichTextFormat = new FileFormat("Rich Text Format", "*.rtf");

        // Open Office Formats
        public static readonly FileFormat OpenOfficeTextDocument = new FileFormat("OpenOffice Text Document", "*.odt;*.sxw");
        public static readonly FileFormat OpenOfficePresentationDocument = new FileFormat("OpenOffice Presentation Document", "*.odp;*.sxi");
        public static readonly FileFormat OpenOfficeSpreadsheet = new FileFormat("OpenOffice Spreadsheet", "*.ods;*.sxc");

        // Open Formats
        public static readonly FileFormat OpenDocumentFormats = new FileFormat("OpenDocument Formats", "*.odt;*.odp;*.ods;*.odg");

        // Text File
        public static readonly FileFormat PlainTextFormat = new FileFormat("Plain text", "*.txt");
        public static readonly FileFormat PfxFormat = new FileFormat("PFX Files", "*.pfx;*.p12");

        // Image Files
        public static readonly FileFormat Images = new FileFormat("Image Files", "*.jpg;*.jpeg;*.png;*.bmp;*.gif;*.ico;*.icon;*.wmf;*.emf;*.exif;*.tif;*.tiff");
        public static readonly FileFormat JpegImages = new FileFormat("JPEG Images", "*.jpg;*.jpeg");
        public static readonly FileFormat PngImages = new FileFormat("PNG Images", "*.png");
        public static readonly FileFormat BmpImages = new FileFormat("BMP Images", "*.bmp");
        public static readonly FileFormat IconImages = new FileFormat("ICO Images", "*.ico;*.icon");
        public static readonly FileFormat WmfImages = new FileFormat("Windows Metafile Images", "*.wmf");
        public static readonly FileFormat EmfImages = new FileFormat("Enhanced Metafile Images", "*.emf");
        public static readonly FileFormat ExifImages = new FileFormat("Exchangable  Images", "*.exif");
        public static readonly FileFormat TiffImage = new FileFormat("TIFF Images", "*.tif;*.tiff");

        public static readonly FileFormat AllFiles = new FileFormat("All Files", "*.*");
        public static readonly FileFormat ScribdSupportedFormats = new FileFormat("Scribd Supported Formats", "*.doc;*.docs;*.xls;*.xlsx;*.ppt;*.pps;*.pptx;*.pdf;*.ps;*.rtf;*.txt;*.odt;*.sxw;*.ods;*.sxc;*.odp;*.sxi;*.odg");


        public string Description;
        public string Filter;

        public string SimpleFilterString
        {
            get
            {
                return Description + "|" + Filter;
            }
        }
        /// <summary>
        /// With one wildcard this is just the simple pair. For the Word format it gives "Word
        /// Documents|*.doc;*.docx|DOC Files|*.doc|DOCX Files|*.docx", so the dialog offers the
        /// group followed by each type on its own.
        /// </summary>
        public string DetailedFilterString
        {
            get
            {
                System.Collections.Generic.List<FileFormat> subs = this.SubFormats;
                string simpleFilter = this.SimpleFilterString;

                if (subs.Count == 1)
                    return simpleFilter;

                return simpleFilter + "|" + MergeFilterString(subs.ToArray());
            }
        }

        /// <summary>
        /// Each non-empty term is trimmed, loses its leading asterisk and is lowercased, so
        /// "*.DOCX" becomes ".docx". That matches the form Path.GetExtension returns, which IsOneOf
        /// depends on. Empty terms are left as they are.
        /// </summary>
        public string[] Extensions
        {
            get
            {
                string[] extensions = Filter.Split(';');

                for(int i = 0; i < extensions.Length; ++i)
                {
                    string trimmedString = extensions[i].Trim();

                    if(!string.IsNullOrEmpty(trimmedString))
                        extensions[i] = trimmedString.Substring(1).ToLower();
                }

                return extensions;
            }
        }
        public string Extension
        {
            get
            {
                string[] extensions = Extensions;

                return extensions.Length <= 0 ? string.Empty : extensions[0];
            }
        }
        /// <summary>
        /// Substring(2) strips the "*." prefix, so "*.pptx" gives a format named "PPTX Files" with
        /// filter "*.pptx". Every term must be at least two characters long, or Substring throws.
        /// </summary>
        public System.Collections.Generic.List<FileFormat> SubFormats
        {
            get
            {
                System.Collections.Generic.List<FileFormat> subFormats = new System.Collections.Generic.List<FileFormat>();

                string[] exts = Filter.Split(';');

                foreach(string ext in exts)
                {
                    string majorExtension = ext.Substring(2);
                    string subFormatDescription = majorExtension.ToUpper() + " Files";

                    subFormats.Add(new FileFormat(subFormatDescription, ext));
                }

                return subFormats;
            }
        }

        /// <summary>
        /// An existing directory never matches, and the all-files filter matches any other name.
        /// For "Report.PDF", ".pdf" is looked up in Extensions, so the PDF format returns true.
        /// </summary>
        public bool IsOneOf(string fileName)
        {
            if(System.IO.Directory.Exists(fileName))
                return false;

            if(this.Filter == AllFiles.Filter)
                return true;

            if(string.IsNullOrEmpty(this.Filter))
                return false;

            string fileType = System.IO.Path.GetExtension(fileName).ToLower();

            return Array.IndexOf(this.Extensions, fileType) != -1;
        }

        /// <summary>
        /// A term is dropped when an earlier kept term is its prefix. For "*.ico;*.icon", the term
        /// "*.icon" starts with "*.ico", so only "*.ico" is returned.
        /// </summary>
        public System.Collections.ObjectModel.Collection<string> Wildcards
        {
            get
            {
                System.Collections.ObjectModel.Collection<string> termSet = new System.Collections.ObjectModel.Collection<string>();

                string[] terms = this.Filter.Split(';');

                foreach(string term in terms)
                    termSet.Add(term);

                int countRemoved = 0;
                // Index pri - countRemoved is where the current term sits after earlier removals.
                // With two terms and one removed at pri 1, the next pass would look at index 1
                // again.
                for(int pri = 0, count = termSet.Count; pri < count; ++pri)
                {
                    int innerLimit = pri - countRemoved;
                    for(int sec = 0; sec < innerLimit; ++sec)
                    {
                        if(termSet[innerLimit].StartsWith(termSet[sec]))
                        {
                            termSet.RemoveAt(innerLimit);
                            ++countRemoved;
                            break;
                        }
                    }
                }

                return termSet;
            }
        }

        public FileFormat()
        {
            Description = string.Empty;
            Filter = string.Empty;
        }

        public FileFormat(string description, string filter)
        {
            this.Description = description;
            this.Filter = filter;
        }

        /// <summary>
        /// "scan.TIF" gives Description "TIF Files" and Filter "*.tif". A name with no extension
        /// leaves both strings empty.
        /// </summary>
        public FileFormat(string fileName)
        {
            string extension = System.IO.Path.GetExtension(fileName).ToLower();

            if(string.IsNullOrEmpty(extension))
            {
                this.Description = string.Empty;
                this.Filter = string.Empty;

                return;
            }

            string extDescription = extension.Substring(1).ToUpper();

            this.Description = extDescription + " Files";
            this.Filter = "*" + extension;
        }

        /// <summary>
        /// The whole filter string is compared, so the order of terms matters: "*.doc;*.docx" and
        /// "*.docx;*.doc" are not equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if(obj is FileFormat)
            {
                FileFormat fmt = (FileFormat) obj;

                return string.Compare(this.Filter, fmt.Filter, true) == 0;
            }

            return false;
        }
        /// <summary>
        /// Case-insensitive, as Equals is.
        /// </summary>
        public override int GetHashCode()
        {
            return StringComparer.CurrentCultureIgnoreCase.GetHashCode(Filter);
        }

        /// <summary>
        /// "docx" and ".docx" both become "*.docx". It is joined with a semicolon only when the
        /// filter already has text, so a filter of "*.doc" becomes "*.doc;*.docx".
        /// </summary>
        public void AddExtension(string extension)
        {
            if(!extension.StartsWith("."))
                extension = "." + extension;

            extension = "*" + extension;

            if(this.Filter.Length > 0)
                extension = ";" + extension;

            this.Filter += extension;
        }

        /// <summary>
        /// Each format adds "|Description|Filter" and the first bar is then removed. An empty array
        /// gives an empty string.
        /// </summary>
        public static string MergeFilterString(FileFormat[] fmts)
        {
            string mergedFilter = string.Empty;

            foreach(FileFormat format in fmts)
                mergedFilter += "|" + format.SimpleFilterString;

            if(mergedFilter.StartsWith("|"))
                mergedFilter = mergedFilter.Substring(1);

            return mergedFilter;
        }
    }
}
