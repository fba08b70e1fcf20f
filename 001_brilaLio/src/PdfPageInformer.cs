/*
 * Opens a PDF file, records its page count and the page size measured on its middle page, closes
 * the reader, and registers the result in a static cache keyed by path. The constructor does all
 * of this work. If the file fails to open, the reader is left null, nothing is cached, and the
 * page count stays zero.
 */
using System.Collections.Generic;
using System.Drawing;

using iTextSharp.text.pdf;
using iTextSharp.text;

using Rectangle = iTextSharp.text.Rectangle;

namespace brilaLio
{
    class PdfPageInformer
    {
        private PdfReader reader;

        private int numberOfPages;

        private Rectangle pageSize;

        /// <summary>
        /// Dictionary.Add throws if an informer for the same path is cached a second time.
        /// </summary>
        public static Dictionary<string, PdfPageInformer> Cache = new Dictionary<string, PdfPageInformer>();

        public string Path
        {
            get;
            protected set;
        }

        public bool IsValid
        {
            get
            {
                return (reader != null);
            }
        }

        public PdfPageInformer(string path)
        {
            this.Path = path;
            try
            {
                this.reader = new PdfReader(new iTextSharp.text.pdf.RandomAccessFileOrArray(path), null);
            }
            catch
            {
                this.reader = null;
            }
            this.Initialize();
        }

        public int NumberOfPages
        {
            get
            {
                return this.numberOfPages;
            }
        }

        public Rectangle GetPageRectange(int pageNo)
        {
            return this.pageSize;
        }

        private void Initialize()
        {
            if (this.reader == null)
                return;

            this.numberOfPages = this.reader.NumberOfPages;
            // Integer division picks the middle page: 5 pages gives page 3, 4 pages gives page 2,
            // 1 page gives page 1.
            int middlePageNo = (1 + this.reader.NumberOfPages) / 2;
            this.pageSize = SharpHelper.GetActualPageSize(this.reader, middlePageNo);
            this.reader.Close();

            PdfPageInformer.Cache.Add(this.Path, this);
        }
    }
}
