/*
 * Stamps page navigation links onto every page of an existing PDF through an iText PdfStamper. The
 * constructor builds three link tables once: a four-cell First/Prev/Next/Last bar, a Next/Last
 * pair for page 1 and a Prev/First pair for the last page. AttachToDocument walks the pages, and
 * AttachToPage draws the matching table at the top and bottom of each page. When the document is
 * long enough, it also adds a table of ten-page jump links just inside each bar. Documents with
 * fewer than ten pages are left untouched.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using iTextSharp.text;
using iTextSharp.text.pdf;

namespace brilaLio
{
    class Navigator
    {
        /// <summary>
        /// Each navigator column is this many points wide, so the full bar is 4 × 70 = 280 points
        /// wide and the two-cell bars are 140.
        /// </summary>
        private const float cellWidth = 70;
        private const float cellHeight = 13;
        /// <summary>
        /// The upper bar's top edge sits 3 points below the page top, and the lower bar's top edge
        /// sits 17 points above the page bottom.
        /// </summary>
        private const float topOffset = 3;
        private const float bottomOffset = 17;
        private const int numberOfColumns = 4;
        /// <summary>
        /// Distance of a jump link in pages, also shown in its label.
        /// </summary>
        private const int numberOfPagesToJumpOver = 10;
        private const int minimumNumOfPagesToAddNavigator = 10;
        PdfPTable navigator;
        PdfPTable firstPageNavigator;
        PdfPTable lastPageNavigator;

        /// <summary>
        /// Shared styling for every link cell: fixed 13-point height, 1-point red border, blue fill
        /// and centered text.
        /// </summary>
        static private PdfPCell CreateNavigatorCell(Phrase phrase)
        {
            PdfPCell cell = new PdfPCell(phrase);
            cell.FixedHeight = cellHeight;
            cell.BorderWidth = 1;
            cell.BorderColor = BaseColor.Red;
            cell.UseBorderPadding = true;
            cell.BackgroundColor = BaseColor.Blue;

            //make the text center at the cell
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            return cell;
        }
        /// <summary>
        /// A field initializer runs before the constructor body, so this font is ready when the
        /// constructor builds its cells; jump cells use it too.
        /// </summary>
        Font cellFont = FontFactory.GetFont(FontFactory.HELVETICA, BaseFont.CP1252, false, 8);
        public Navigator()
        {
            navigator = new PdfPTable(numberOfColumns);
            navigator.TotalWidth = cellWidth * numberOfColumns;
            navigator.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

            // Each chunk carries a named PDF action, so the viewer resolves the link relative to
            // the page it is clicked on; the same cell objects are then reused in the two smaller
            // tables.
            PdfPCell firstPageCell = CreateNavigatorCell(new Phrase(new Chunk("First Page", cellFont).SetAction(new PdfAction(PdfAction.FIRSTPAGE))));            
            PdfPCell previousPageCell = CreateNavigatorCell(new Phrase(new Chunk("Prev Page", cellFont).SetAction(new PdfAction(PdfAction.PREVPAGE))));
            PdfPCell nextPageCell = CreateNavigatorCell(new Phrase(new Chunk("Next Page", cellFont).SetAction(new PdfAction(PdfAction.NEXTPAGE))));
            PdfPCell lastPageCell = CreateNavigatorCell(new Phrase(new Chunk("Last Page", cellFont).SetAction(new PdfAction(PdfAction.LASTPAGE))));

            navigator.AddCell(firstPageCell);
            navigator.AddCell(previousPageCell);
            navigator.AddCell(nextPageCell);
            navigator.AddCell(lastPageCell);


            // Page 1 has nothing before it, so it only gets Next and Last.
            firstPageNavigator = new PdfPTable(2);
            firstPageNavigator.TotalWidth = 2 * cellWidth;
            firstPageNavigator.AddCell(nextPageCell);
            firstPageNavigator.AddCell(lastPageCell);


            // The last page only gets Prev and First, in that order.
            lastPageNavigator = new PdfPTable(2);
            lastPageNavigator.TotalWidth = 2 * cellWidth;
            lastPageNavigator.AddCell(previousPageCell);
            lastPageNavigator.AddCell(firstPageCell);
         }

        /// <summary>
        /// Builds zero, one or two jump cells. With 25 pages, page 12 gets Previous to 2 (12 &gt;
        /// 10) and Next to 22 (12 &lt; 15), while page 5 gets only Next to 15.
        /// </summary>
        public List<PdfPCell> CreateJumpOverCells(PdfStamper stamper, int pageNo, int numberOfPages)
        {
            List<PdfPCell> cells = new List<PdfPCell>();
            if (pageNo > numberOfPagesToJumpOver)
            {
                cells.Add(CreateJumpOverCell(stamper, JumpDirection.Previous, pageNo - numberOfPagesToJumpOver));
            }
            if (pageNo < numberOfPages - numberOfPagesToJumpOver)
            {
                cells.Add(CreateJumpOverCell(stamper, JumpDirection.Next, pageNo + numberOfPagesToJumpOver));

            }
            return cells;
        }

        public PdfPCell CreateJumpOverCell(PdfStamper stamper, JumpDirection direction, int jumpToPageNo)
        {
            // FITH scrolls to the given top coordinate and fits the page width; the crop box
            // height of the target page is used as that top.
            float height = stamper.Reader.GetCropBox(jumpToPageNo).Height;
            PdfDestination jumpDestination = new PdfDestination(PdfDestination.FITH, height);
            PdfAction action = PdfAction.GotoLocalPage(jumpToPageNo, jumpDestination, stamper.Writer);
            // The label is the enum name plus the jump distance, for example "Next 10 Page".
            Phrase phrase = new Phrase(new Chunk(direction.ToString() + " " + numberOfPagesToJumpOver + " Page", cellFont).SetAction(action));
            return  CreateNavigatorCell(phrase);
        }

        /// <summary>
        /// Returns null when the document has ten pages or fewer, or when the page gets no jump
        /// cells. Otherwise it returns a table with one 70-point column per cell.
        /// </summary>
        public PdfPTable CreateJumpOverNavigator(PdfStamper stamper, int pageNo, int numberOfPages)
        {
            if (numberOfPages > numberOfPagesToJumpOver)
            {
                List<PdfPCell> jumpOverCells = CreateJumpOverCells(stamper, pageNo, numberOfPages);
                if (jumpOverCells.Count == 0)
                {
                    return null;
                }
                PdfPTable jumpNavigator = new PdfPTable(jumpOverCells.Count);
                jumpNavigator.TotalWidth = jumpOverCells.Count * (cellWidth);
                foreach (PdfPCell cell in jumpOverCells)
                {
                    jumpNavigator.AddCell(cell);
                }
                return jumpNavigator;    
            }
            return null;
        }

         
        public void AttachToDocument(PdfStamper stamper)
        {
            PdfReader reader = stamper.Reader;
            int numberOfPages = reader.NumberOfPages;
            // if the number of pages in this document is too small, we don't need the navigator
            if (numberOfPages < minimumNumOfPagesToAddNavigator)
            {
                return;
            }
            // iText numbers pages from 1, so the loop runs from 1 through NumberOfPages inclusive.
            for (int i = 1; i <= numberOfPages; i++)
            {
                AttachToPage(stamper, i, numberOfPages);
            }
        }

        private void AttachToPage(PdfStamper stamper, int pageNo, int numOfPages)
        {
            // Drawing on the over content puts the bars above the page's existing content.
            PdfContentByte dc = stamper.GetOverContent(pageNo);
            Rectangle pageSize = stamper.Reader.GetPageSizeWithRotation(pageNo);

            PdfPTable table;
            // Only the first and last pages get the two-cell tables; every page in between gets
            // the full four-cell bar.
            if (pageNo == 1)
            {
                table = firstPageNavigator;
            }
            else if (pageNo > 1 && pageNo < numOfPages)
            {
                table = navigator;
            }
            else
            {
                table = lastPageNavigator;
            }

            
            // The y passed to WriteSelectedRows is the table's top edge, and rows 0 to -1 mean all
            // rows. The x centers the table; on a 612-point-wide page the full bar starts at (612
            // − 280) / 2 = 166.
            table.WriteSelectedRows(0, -1, (pageSize.Width-table.TotalWidth)/2, pageSize.Height - topOffset, dc);
            table.WriteSelectedRows(0, -1, (pageSize.Width-table.TotalWidth)/2, pageSize.Bottom + bottomOffset, dc);

            // The jump table is offset by the bar's height, so it sits directly below the upper
            // bar and directly above the lower bar.
            PdfPTable jumpOverTable = CreateJumpOverNavigator(stamper,pageNo, numOfPages);
            if (jumpOverTable != null)
            {
                jumpOverTable.WriteSelectedRows(0, -1, (pageSize.Width - jumpOverTable.TotalWidth) / 2, pageSize.Height - topOffset - table.TotalHeight, dc);
                jumpOverTable.WriteSelectedRows(0, -1, (pageSize.Width - jumpOverTable.TotalWidth) / 2, pageSize.Bottom + bottomOffset + table.TotalHeight, dc);
            }
        }
    }
}
