/*
 * Shows a list of files in a SourceGrid, one file per row under a header row, with columns for Id,
 * Source, Destination, a From/To page range and Status. InitializeColumns pairs each column with a
 * create callback, which AddItem runs for the row it just appended, and an update callback, which
 * UpdateColumn runs for every row. Column visibility, destination names and formats come from
 * Global.CurrentPage, so UpdateCells reruns the update callbacks when the page changes. Page
 * counts for From/To are computed on a BackgroundWorker and passed back to the UI thread through
 * Invoke. Nested controllers handle keys, the right-click menu, file tooltips and clicks on error
 * cells.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Text;
using System.ComponentModel;
using System.Windows.Forms;
using SourceGrid;
using SourceGrid.Cells;
using SourceGrid.Cells.Controllers;
using SourceGrid.Cells.Editors;
using LANTEVIO.Controls;
using NumericUpDown = SourceGrid.Cells.Editors.NumericUpDown;
using TextBox = System.Windows.Forms.TextBox;
using Button = SourceGrid.Cells.Controllers.Button;
using ColumnHeader = SourceGrid.Cells.ColumnHeader;
using AutoSizeMode = SourceGrid.AutoSizeMode;

namespace brilaLio {
    /// <summary>
    /// Each grid item is a file path string (the base class's type argument), held as the value of
    /// the row's Source cell.
    /// </summary>
    [ToolboxItem(true)]
    class SellanexGrid : SellanexGridBase<string> {
        #region Declarations

        // Controllers and editors
        KeyController keyController;
        /// <summary>
        /// One instance of each controller and editor, created lazily by the properties below, is
        /// shared by every cell that uses it, so FreezeCells can switch it on or off for all cells
        /// at once.
        /// </summary>
        ContextMenuController popupMenuController;
        ErrorController errorController;
        FilePathEditor destinationCellEditor;
        TooltipController sourceCellTooltip;
        TooltipController destinationCellTooltip;

        // Columns
        public SellanexGridColumnInfo Id;
        public SellanexGridColumnInfo Source;
        public SellanexGridColumnInfo Destination;
        /// <summary>
        /// To has no create or update callback of its own; CreateFromToCell builds its cells
        /// together with From's, and UpdateFromToColumn sets both columns' visibility.
        /// </summary>
        public SellanexGridColumnInfo From, To; // Page Range
        public SellanexGridColumnInfo Status;

        /// <summary>
        /// Created on first use. Load attaches it to the whole grid's controller, not to single
        /// cells.
        /// </summary>
        KeyController KeyProcessor
        {
            get
            {
                if (keyController == null)
                    keyController = new KeyController();
                return keyController;
            }
        }

        ContextMenuController PopupMenuProcessor
        {
            get
            {
                if (popupMenuController == null)
                    popupMenuController = new ContextMenuController();
                return popupMenuController;
            }
        }

        ErrorController ErrorProcessor
        {
            get
            {
                if (errorController == null)
                    errorController = new ErrorController();
                return errorController;
            }
        }

        /// <summary>
        /// Starts with Global.PdfExt as its extension. UpdateCells and UpdateOutputExtension later
        /// overwrite that with the current page's destination format. editorFont must already be
        /// set when this is first read.
        /// </summary>
        FilePathEditor DestinationCellEditor
        {
            get
            {
                if (destinationCellEditor == null)
                {
                    destinationCellEditor = new FilePathEditor(Global.PdfExt);
                    destinationCellEditor.Control.Font = editorFont;
                }
                return destinationCellEditor;
            }
        }

        /// <summary>
        /// The title is built from Source.Name on first access and never rebuilt, so
        /// InitializeColumns must have assigned Source before any source cell is created.
        /// </summary>
        SellanexGrid.TooltipController SourceCellTooltip
        {
            get
            {
                if (sourceCellTooltip == null)
                {
                    sourceCellTooltip = new TooltipController();
                    sourceCellTooltip.ToolTipIcon = ToolTipIcon.Info;
                    sourceCellTooltip.ToolTipTitle = Source.Name + Properties.Resources.SourceCellTip;
                }
                return sourceCellTooltip;
            }
        }

        /// <summary>
        /// Same as SourceCellTooltip, but for Destination, which must exist before the first
        /// destination cell is built.
        /// </summary>
        SellanexGrid.TooltipController DestinationCellTooltip
        {
            get
            {
                if (destinationCellTooltip == null)
                {
                    destinationCellTooltip = new TooltipController();
                    destinationCellTooltip.ToolTipIcon = ToolTipIcon.Info;
                    destinationCellTooltip.ToolTipTitle = Destination.Name + Properties.Resources.DestinationCellTip;
                }
                return destinationCellTooltip;
            }
        }

        #endregion

        #region Grid Initialization and Updating

        #region Column Creators

        /// <summary>
        /// Every create callback runs right after AddItem has appended a row, so RowsCount - 1 is
        /// the new row. The Id header shows that index: the first item lands in row 1 and shows 1.
        /// </summary>
        void CreateIdColumn(string item)
        {
            Id[RowsCount - 1] = CreateRowHeader(RowsCount - 1);
        }

        void CreateSourceColumn(string item)
        {
            Source[RowsCount - 1] = CreateFileNameCell(SourceCellTooltip, null, item);
        }

        /// <summary>
        /// A row added while Destination is hidden gets no destination cell.
        /// UpdateDestinationColumn later creates one when the tab changes and the column becomes
        /// visible.
        /// </summary>
        void CreateDestinationColumn(string item)
        {
            if (IsColumnVisible(Destination))
            {
                string dest = GetDestination(item);
                CreateDestinationCell(RowsCount - 1, dest);
            }
        }

        /// <summary>
        /// From and To cells are created only while From is visible. Their values are filled in
        /// later, after the page count is known.
        /// </summary>
        void CreateFromToColumns(string item)
        {
            if (IsColumnVisible(From))
                CreateFromToCell(RowsCount - 1, item);
        }

        void CreateStatusColumn(string item)
        {
            Status[RowsCount - 1] = CreateRegularCell(ItemStatus.Idle.ToString());
        }

        #endregion

        /// <summary>
        /// Auto-size, the popup and key controllers, destination editing and header sorting are
        /// turned off or on together. UpdateCells freezes the grid while the main window is busy.
        /// </summary>
        public void FreezeCells(Boolean freeze)
        {
            EnableAutoSize(!freeze);
            EnableControllerAndEditor(!freeze);
            EnableSorting(!freeze);
        }

        /// <summary>
        /// The order matters. The editor extension is set first, the column update callbacks may
        /// then remove rows, auto-sizing runs on what is left, and JustifyCells runs last so its
        /// widths replace the auto-sized ones.
        /// </summary>
        public void UpdateCells()
        {
            if (Global.MainWindow.IsBusy)
            {
                FreezeCells(true);
                return;
            }

            DestinationCellEditor.Extension = Global.CurrentPage.DestinationFormat.Extension;
            // A selection left over from the previous tab is dropped before the rows are rechecked
            // for the new page.
            if (SelectionExists && Global.MainWindow.TabPageChanging)
                Selection.ResetSelection(false);

            FreezeCells(false);
            UpdateColumns();
            AutoSizeCells();
            JustifyCells();
            PerformLayout();
            Helper.CollectGarbage();
        }

        /// <summary>
        /// Row heights are reset for the data rows only. The width that remains after the visible
        /// fixed-width columns is split two thirds to Source and the rest to Destination. Example:
        /// Width 802 gives 800; Id, From, To and Status visible at 100 each leave 400; Source gets
        /// 400*2/3 = 266 and Destination 134. With Destination hidden, Source takes all 400.
        /// </summary>
        private void JustifyCells()
        {
            int width = Width - 2;
            for (int i = 1; i < RowsCount; i++)
                Rows[i].Height = gridRowHeight;

            foreach (SellanexGridColumnInfo colInfo in Columns)
            {
                if (colInfo != Source && colInfo != Destination && IsColumnVisible(colInfo))
                    width -= colInfo.Width;
            }

            Source.Width = IsColumnVisible(Destination) ? width * 2 / 3 : width;
            if (IsColumnVisible(Destination))
                Destination.Width = width - Source.Width;
        }

        public void UpdateColumns()
        {
            foreach (SellanexGridColumnInfo colInfo in Columns)
                UpdateColumn(colInfo);
        }

        /// <summary>
        /// Runs the column's update callback for each original row, header included. A callback
        /// that returns false has removed its row, so every later row has moved up by one.
        /// Subtracting the number removed keeps pos on the next row not yet visited. Example: with
        /// rows 0 to 3, if row 1 is removed, i = 2 checks pos 1, which is the former row 2.
        /// </summary>
        public void UpdateColumn(SellanexGridColumnInfo colInfo)
        {
            int numOfRemovedRows = 0;
            int rowsCount = RowsCount;
            for (var i = 0; i < rowsCount; i++)
            {
                var pos = i - numOfRemovedRows;
                if (!colInfo.Update(pos))
                    numOfRemovedRows++;
            }
        }

        #region Column Updators

        /// <summary>
        /// Renumbers the Id header so it matches the row's current position after removals, moves
        /// or sorts. Row 0 is the column header and is skipped.
        /// </summary>
        private Boolean UpdateIdColumn(int row)
        {
            if (row == 0)
                return true;

            Id.SetValueAt(row, row);
            return true;
        }

        /// <summary>
        /// Runs only when there was a previous page. A row whose source already matches the current
        /// format is kept. Otherwise the source is repointed to its destination file in
        /// DefaultOutputFolder, but only if Destination is visible, that file matches the format
        /// and it exists. Failing that, the row is removed and false is returned so UpdateColumn
        /// adjusts its index. Example: a source a.docx with destination a.pdf becomes &lt;output
        /// folder&gt;\a.pdf when the format is pdf and that file exists.
        /// </summary>
        private Boolean UpdateSourceColumn(int row)
        {
            if (row > 0 && Global.MainWindow.PreviousPage != null)
            {
                // The current item's extension doesn't match the current page's source format file
                FileFormat format = Global.MainWindow.Format;
                string src = (string)Source.GetValueAt(row);

                if (format.IsOneOf(src))
                    return true;

                // Sources of the Split tab are pointed as the pdf-derived files already in the destination folder
                object dest = Destination.GetValueAt(row);

                if (IsColumnVisible(Destination) && dest != null)
                {
                    string outputPath = Path.Combine(Global.MainWindow.DefaultOutputFolder, dest.ToString());
                    if (format.IsOneOf(outputPath) && File.Exists(outputPath))
                        Source.SetValueAt(row, outputPath);
                    else
                    {
                        RemoveRow(row);
                        return false;
                    }
                }
                else
                {
                    RemoveRow(row);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Row 0 only applies the page's visibility to the column. When the tab changes, each
        /// visible row gets a destination recomputed from its source, storing just the file name.
        /// The cell is created if the row was added while the column was hidden.
        /// </summary>
        private Boolean UpdateDestinationColumn(int row)
        {
            Boolean visible = IsColumnVisible(Destination);
            if (row == 0)
                Destination.Visible = visible;

            // If the current page's source format changes
            if (row > 0 && Global.MainWindow.TabPageChanging)
            {
                if (visible)
                {
                    // The item in the source cell
                    string item = (string)Source.GetValueAt(row);

                    // The item in the destination cell
                    string dest = GetDestination(item);
                    string fileName = Path.GetFileName(dest);

                    if (Destination.ExistsAt(row))
                        Destination.SetValueAt(row, fileName);
                    else
                        CreateDestinationCell(row, fileName);
                }
            }

            return true;
        }

        /// <summary>
        /// Row 0 sets the visibility of both From and To. When the tab changes, the cells of each
        /// visible row are rebuilt, which starts a new page count or takes over the range from an
        /// identical file in the row above.
        /// </summary>
        private Boolean UpdateFromToColumn(int row)
        {
            Boolean visible = IsColumnVisible(From);
            if (row == 0)
            {
                From.Visible = visible;
                To.Visible = visible;
                return true;
            }

            if (row > 0 && Global.MainWindow.TabPageChanging)
            {
                if (visible)
                    CreateFromToCell(row, (string)Source.GetValueAt(row));
            }

            return true;
        }

        /// <summary>
        /// Status goes back to Idle when the tab changes, so results from the previous page do not
        /// carry over.
        /// </summary>
        private Boolean UpdateStatusColumn(int row)
        {
            if (row > 0 && Global.MainWindow.TabPageChanging)
                Status.SetValueAt(row, ItemStatus.Idle.ToString());
            return true;
        }
        #endregion

        /// <summary>
        /// The first argument is the column width; 0 marks Source and Destination as the auto-sized
        /// columns that EnableAutoSize and JustifyCells work on.
        /// </summary>
        protected override void InitializeColumns()
        {
            Id = CreateColumn(100, Properties.Resources.IdColumnName,
                              Properties.Resources.IdColumnDescription,
                              CreateIdColumn, UpdateIdColumn, false);
            Source = CreateColumn(0, Properties.Resources.SourceColumnName,
                                     Properties.Resources.SourceColumnDescription,
                                     CreateSourceColumn, UpdateSourceColumn);
            Destination = CreateColumn(0, Properties.Resources.DestinationColumnName,
                                        Properties.Resources.DestinationColumnDescription,
                                        CreateDestinationColumn, UpdateDestinationColumn);
            From = CreateColumn(100, Properties.Resources.FromColumnName,
                                     Properties.Resources.FromColumnDescription,
                                     CreateFromToColumns, UpdateFromToColumn);
            To = CreateColumn(100, Properties.Resources.ToColumnName,
                                   Properties.Resources.ToColumnDescription);
            Status = CreateColumn(100, Properties.Resources.StatusColumnName,
                                        Properties.Resources.StatusColumnDescription,
                                        CreateStatusColumn, UpdateStatusColumn);
        }

        /// <summary>
        /// The spinner runs from 1 to numOfPages in steps of 1, over decimal values.
        /// CreateFromToCell later reads Maximum back as the page count. The same editor object is
        /// shared by a row's From and To cells.
        /// </summary>
        NumericUpDown CreatePageNumbericEditor(int numOfPages)
        {
            var pagesEditor = new NumericUpDown(typeof(Decimal), numOfPages, 1, 1);
            pagesEditor.EditableMode = EditableMode.SingleClick;
            pagesEditor.UseCellViewProperties = false;
            pagesEditor.Control.Font = editorFont;
            
            // The cast assumes the spinner's second child control is its text box.
            var textBox = (TextBox)pagesEditor.Control.Controls[1];
            // Every change in the text is copied into the cell being edited, so a value typed in
            // is stored even before the editor is closed. Because the editor is shared, EditCell
            // decides whether From or To gets the value.
            textBox.TextChanged += (sender, e) =>
            {
                Cell cell = (Cell)pagesEditor.EditCell;
                cell.Value = pagesEditor.GetEditedValue();
            };
            return pagesEditor;
        }

        void UpdateFromToCells(SellanexGridItem item, int numOfPages)
        {
            lock (this)
            {
                // Rows move or go while the pages are counted, so the file's row is looked up
                // again (waiting here on the UI thread would never end); a file no longer in the
                // grid is left alone.
                if (item.RowIndex >= RowsCount || item.FileName != (string)Source.GetValueAt(item.RowIndex))
                {
                    // Scans upward from the last row and stops at the first row holding the same
                    // file name, or at header row 0. With duplicate files, the lowest matching row
                    // is the one updated.
                    for (item.RowIndex = RowsCount - 1; item.RowIndex > 0 && item.FileName != (string)Source.GetValueAt(item.RowIndex); item.RowIndex--) ;
                    if (item.RowIndex == 0) return;
                }

                // Complex associations of columns, values and objects. Attribute this to my laziness.
                Cell fromCell = From[item.RowIndex];
                Cell toCell = To[item.RowIndex];
                
                // Reset the values of From and To cells while sharing the Editor objects
                if (numOfPages > 0)
                {
                    NumericUpDown pagesNumric = CreatePageNumbericEditor(numOfPages);
                    // A value of 0 means the cell has not been filled yet. Cells that already hold
                    // another value are left as they are.
                    if ((int)fromCell.Value == 0) // It may be reset by the user
                    {
                        fromCell.Value = 1;
                        fromCell.Editor = pagesNumric;
                    }
                    if ((int)toCell.Value == 0)
                    {
                        toCell.Value = numOfPages;
                        toCell.Editor = pagesNumric;
                    }
                }
                else
                {
                    // A count of 0 or less means the pages could not be read. Both cells are set
                    // to 0, the file name replaces {file} in the warning, and the row is selected.
                    fromCell.Value = toCell.Value = 0;

                    // Warn the user
                    string message = brilaLio.Properties.Resources.InvalidFileItemsTip;
                    message = message.Replace("{file}", Path.GetFileName(item.FileName));
                    Global.ShowNotification(message);

                    // The misfit file item should be selected
                    Selection.SelectRow(item.RowIndex, true);
                }
            }
        }

        /// <summary>
        /// Runs on the worker thread, where the slow page count happens. Invoke then waits while
        /// UpdateFromToCells runs on the UI thread, which owns the cells.
        /// </summary>
        void CalculateNumberOfPagesAndUpdateCells(object sender, DoWorkEventArgs e)
        {
            SellanexGridItem item = (SellanexGridItem)e.Argument;
            int numOfPages = SharpHelper.GetNumberOfPagesOfPdfFile(item.FileName);
            if (InvokeRequired)
            {
                Invoke(new FromToCellsUpdator(UpdateFromToCells), item, numOfPages);
            }
            else
                UpdateFromToCells(item, numOfPages);
        }

        /// <summary>
        /// Both cells start at 0, the "not counted yet" mark that UpdateFromToCells checks. Only
        /// rows below row 1 look at the row above, since row 0 is the header.
        /// </summary>
        void CreateFromToCell(int row, string item)
        {
            Cell fromCell = CreateRegularCell(0);
            Cell toCell = CreateRegularCell(0);
            From[row] = fromCell;
            To[row] = toCell;

            // If this item is equal to the item before it, share its value and editor
            if (row > 1)
            {
                var prevItem = (string)Source.GetValueAt(row-1);
                if (prevItem == item)
                {
                    Cell prevFromCell = From[row - 1];
                    Cell prevToCell = To[row - 1];
                    if (prevFromCell != null && prevToCell != null)
                    {
                        var editor = (NumericUpDown)prevFromCell.Editor;
                        // A null editor means the previous row's page count has not come back yet,
                        // so this row starts its own count below.
                        if (editor != null)
                        {
                            fromCell.Editor = toCell.Editor = editor;
                            // The maximum of the shared spinner is the file's page count.
                            int numOfPages = int.Parse(editor.Control.Maximum.ToString());

                            // The page range starts after the previous item's page range, or from 1 if that reaches the last page
                            int fromPage = int.Parse(prevFromCell.Value.ToString());
                            int toPage = int.Parse(prevToCell.Value.ToString());
                            // A reversed range is put in order first. Example with 10 pages:
                            // previous 1 to 5 gives From 6, To 10; previous 7 to 3 is read as 3 to
                            // 7 and gives From 8; previous 8 to 10 reaches the last page, so From
                            // starts again at 1.
                            if (fromPage > toPage)
                            {
                                int page = fromPage;
                                fromPage = toPage;
                                toPage = page;
                            }
                            if (toPage < numOfPages)
                                fromCell.Value = toPage + 1;
                            else
                                fromCell.Value = 1;

                            toCell.Value = numOfPages;
                            return;
                        }
                    }
                }
            }

            // This item is the only one and thus New or the others are all distinct
            // Start a worker thread to calculate the number of pages of this pdf file
            var worker = new BackgroundWorker();
            worker.DoWork += CalculateNumberOfPagesAndUpdateCells;
            // The item carries the file name and the row at this moment, so the callback can find
            // the row again if rows moved in the meantime.
            worker.RunWorkerAsync(new SellanexGridItem(item, row));
        }

        static string GetDestination(string item)
        {
            return Global.CurrentPage.GetDestination(item);
        }

        static Boolean IsColumnVisible(SellanexGridColumnInfo colInfo)
        {
            return Global.CurrentPage.IsColumnVisible(colInfo);
        }

        void CreateDestinationCell(int row, string item)
        {
            Destination[row] = CreateFileNameCell(DestinationCellTooltip, DestinationCellEditor, item);
        }

        #endregion

        #region Manipulations of grid items

        /// <summary>
        /// Cached results of UpdateSelectionRelatedMembers. The public properties below recompute
        /// them on every read.
        /// </summary>
        Boolean canSelectionMoveUp, canSelectionMoveDown;

        /// <summary>
        /// Treats the selected row indexes as ascending. Moving up is impossible only when the
        /// selection is a single block starting at row 1, and moving down only when it is a block
        /// ending at the last row. Example with rows 1 to 5 and {4,5} selected: 4 is not 1, so up
        /// is possible; 5 and 4 match the tail, so down is not. With {1,2}, up is not possible and
        /// down is.
        /// </summary>
        void UpdateSelectionRelatedMembers()
        {
            var rows = SelectedRowsIndex;
            if (!SelectionExists || AllSelected)
            {
                canSelectionMoveUp = canSelectionMoveDown = false;
                return;
            }

            // If the selection can move up or down
            int lastSelectedRow = 0;
            int selectedCount = rows.Length;
            canSelectionMoveUp = false;
            for (int i = 0; i < selectedCount; i++)
            {
                int currSelRow = rows[i];

                // CanSelMoveUp not set yet and current isn't the smallest row index
                if (currSelRow != lastSelectedRow + 1)
                {
                    canSelectionMoveUp = true;
                    break;
                }

                lastSelectedRow = currSelRow;
            }
            // Nothing is selected past that top block and not everything is selected, so there is
            // always a row below to move into.
            if (!canSelectionMoveUp) // All selected rows form a block starting from the first row
            {
                canSelectionMoveDown = true;
                return;
            }

            canSelectionMoveDown = false;
            int rowCnt = RowsCount;
            for (int i = selectedCount - 1; i >= 0; i--)
            {
                int currSelRow = rows[i];

                // CanSelMoveDown not set yet and current isn't the largest row index
                if (currSelRow != rowCnt - 1)
                {
                    canSelectionMoveDown = true;
                    break;
                }

                rowCnt = currSelRow;
            }
        }

        public Boolean CanSelectionMoveUp { get { UpdateSelectionRelatedMembers(); return canSelectionMoveUp; } }

        public Boolean CanSelectionMoveDown { get { UpdateSelectionRelatedMembers(); return canSelectionMoveDown; } }

        /// <summary>
        /// Returns an item when exactly one row is selected or when the grid holds a single item
        /// (RowsCount 2 counts the header). The single item wins over the selection. The item must
        /// be an existing pdf file; otherwise an empty string is returned.
        /// </summary>
        public string OperateItem
        {
            get
            {
                string rv = String.Empty;

                // Only one row is selected. Ignore Selection.SingleSelectedRow
                int row = -1;
                if (SingleSelected)
                    row = SelectedRowsIndex[0];

                // The only row in the grid
                if (RowsCount == 2)
                    row = 1;

                // The item must be an existing pdf file
                if (row != -1)
                {
                    var item = (string)Source.GetValueAt(row);
                    if (File.Exists(item) && FileFormat.PdfFormat.IsOneOf(item))
                        rv = item;
                }

                return rv;
            }
        }

        #region SourceGrid.Cells.ICellVirtual implementations
        Header CreateHeader(Object value)
        {
            return new Header(value) { View = { Font = gridFont } };
        }

        RowHeader CreateRowHeader(Object value)
        {
            return new RowHeader(value) { View = { Font = gridFont } };
        }

        /// <summary>
        /// The tooltip first shows the plain text; TooltipController replaces it with the full
        /// path, status and size when it is shown. Source cells get a null editor.
        /// </summary>
        Cell CreateFileNameCell(ToolTipText tooltip, EditorBase editor, string text)
        {
            Cell cell = CreateRegularCell(text);
            cell.ToolTipText = text;
            cell.AddController(tooltip);
            cell.Editor = editor;
            return cell;
        }

        /// <summary>
        /// Every data cell gets the shared popup controller, so the right-click menu works anywhere
        /// in the data area.
        /// </summary>
        Cell CreateRegularCell(Object value)
        {
            var cell = new Cell(value);
            cell.View.Font = gridFont;
            cell.AddController(PopupMenuProcessor);
            return cell;
        }
        #endregion

        /// <summary>
        /// Loading circle
        /// </summary>
        LoadingCircle loadingCircle;

        /// <summary>
        /// Built only on the first call to AddLoadingCircle; that one instance is then reused by
        /// every later call.
        /// </summary>
        void CreateLoadingCircle()
        {
            // 
            // LoadingCircle
            // 
            this.loadingCircle = new LANTEVIO.Controls.LoadingCircle();
            this.loadingCircle.BackColor = System.Drawing.Color.Transparent;
            this.loadingCircle.Color = System.Drawing.Color.Black;
            this.loadingCircle.ForeColor = System.Drawing.Color.Black;
            this.loadingCircle.InnerCircleRadius = 8;
            this.loadingCircle.Name = "LoadingCircle";
            this.loadingCircle.NumberSpoke = 24;
            this.loadingCircle.OuterCircleRadius = 9;
            this.loadingCircle.RotationSpeed = 80;
            this.loadingCircle.Size = new System.Drawing.Size(38, 23);
            this.loadingCircle.SpokeThickness = 4;
            this.loadingCircle.StylePreset = LANTEVIO.Controls.LoadingCircle.StylePresets.IE7;
            this.loadingCircle.TabIndex = 0;
        }

        /// <summary>
        /// Rebuilds each row's destination name from the current page, keeping the base name and
        /// appending the destination format's extension exactly as given. The extension string must
        /// therefore carry its own leading dot.
        /// </summary>
        public void UpdateOutputExtension()
        {
            // The new extension
            string pdfExt = Global.CurrentPage.DestinationFormat.Extension;

            // Update all existing items
            for (int i = 1; i < RowsCount; ++i)
            {
                Cell dest = Destination[i];
                string item = (string)Source.GetValueAt(i);
                string outputFilePath = Global.CurrentPage.GetDestination(item);
                dest.Value = Path.GetFileNameWithoutExtension(outputFilePath) + pdfExt;
            }

            // Update the default extension of all new items
            DestinationCellEditor.Extension = pdfExt;
        }

        /// <summary>
        /// Moves the row down to the end by swapping it with each row below in turn, then removes
        /// the last row. Example with rows 1 to 4 and row 2 removed: MoveUpOneRow(3) moves it to 3,
        /// MoveUpOneRow(4) moves it to 4, and row 4 is removed. Selection follows each swap.
        /// </summary>
        protected void RemoveRow(int rowPos)
        {
            for (int i = rowPos + 1; i < RowsCount; i++)
            {
                MoveUpOneRow(i);
            }
            Rows.Remove(RowsCount - 1);
            Global.MainWindow.UpdateRibbon();
        }

        public override void RemoveSelection()
        {
            base.RemoveSelection();
            Global.MainWindow.UpdateRibbon();
        }

        /// <summary>
        /// Calls the selection handler directly so the move flags and any selection-sensitive page
        /// are refreshed for the now empty grid.
        /// </summary>
        public override void RemoveAll()
        {
            base.RemoveAll();
            Global.MainWindow.UpdateRibbon();
            Selection_SelectionChanged(null, null);
        }

        /// <summary>
        /// Row 1 cannot move up into the header, and the last valid index is RowsCount - 1. After
        /// the swap the two rows exchange their selected state, and focus moves to the Source cell
        /// of the row that is now selected.
        /// </summary>
        protected void MoveUpOneRow(int rowIndex)
        {
            if (rowIndex > 1 && rowIndex < RowsCount)
            {
                Boolean sel = Selection.IsSelectedRow(rowIndex);
                Boolean selAbove = Selection.IsSelectedRow(rowIndex - 1);

                Rows.Move(rowIndex, rowIndex - 1);

                Selection.SelectRow(rowIndex, selAbove);
                if (selAbove)
                    Selection.Focus(new Position(rowIndex, Source.Index), false);

                Selection.SelectRow(rowIndex - 1, sel);
                if (sel)
                    Selection.Focus(new Position(rowIndex - 1, Source.Index), false);
            }
        }

        /// <summary>
        /// Selected rows that form a block from row 1 down cannot move and are skipped. From the
        /// first gap on, every selected row moves up by one. Example with {1,2,4,5}: 1 and 2 stay,
        /// 4 moves to 3, and 5 moves to 4 because focusRow is already set.
        /// </summary>
        public void MoveUpSelection()
        {
            var rows = Selection.GetSelectionRegion().GetRowsIndex();

            int lastSelectedRow = 0;
            var focusRow = false;
            for (int i = 0; i < rows.Length; i++)
            {
                int currSelRow = rows[i];

                // Selection of rows forms a block
                if (currSelRow != lastSelectedRow + 1)
                {
                    MoveUpOneRow(currSelRow);
                    focusRow = true;
                }
                else if (focusRow)
                {
                    MoveUpOneRow(currSelRow);
                }

                lastSelectedRow = currSelRow;
            }
        }

        /// <summary>
        /// Mirrors MoveUpOneRow. Only data rows above the last row can move down, and the selected
        /// state of the two rows is exchanged.
        /// </summary>
        protected void MoveDownOneRow(int rowIndex)
        {
            if (rowIndex < RowsCount - 1 && rowIndex >= 1)
            {
                Boolean sel = Selection.IsSelectedRow(rowIndex);
                Boolean selBelow = Selection.IsSelectedRow(rowIndex + 1);

                Selection.SelectRow(rowIndex, selBelow);
                if (selBelow)
                    Selection.Focus(new Position(rowIndex, Source.Index), false);

                Selection.SelectRow(rowIndex + 1, sel);
                if (sel)
                    Selection.Focus(new Position(rowIndex + 1, Source.Index), false);

                Rows.Move(rowIndex, rowIndex + 1);
            }
        }

        /// <summary>
        /// Walks the selection from the bottom. A block touching the last row stays, and from the
        /// first gap on, every selected row moves down. Example with rows 1 to 5 and {1,2,5}
        /// selected: 5 stays, 2 moves to 3, and 1 moves to 2.
        /// </summary>
        public void MoveDownSelection()
        {
            var rows = Selection.GetSelectionRegion().GetRowsIndex();

            int lastSelectedRow = RowsCount;
            var focusRow = false;
            for (int i = rows.Length - 1; i >= 0; i--)
            {
                int currSelRow = rows[i];

                // Selection of rows forms a block
                if (currSelRow != lastSelectedRow - 1)
                {
                    MoveDownOneRow(currSelRow);
                    focusRow = true;
                }
                else if (focusRow)
                {
                    MoveDownOneRow(currSelRow);
                }

                lastSelectedRow = currSelRow;
            }
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// An empty grid shows the help text in place of rows.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!HasItems)
                DrawTip(e.Graphics);
        }

        /// <summary>
        /// The page's intro text, the action clip tip when enabled, and the grid tip are joined
        /// with blank lines, then drawn centred inside a 20-pixel margin. The font, brush and
        /// format are disposed after each paint.
        /// </summary>
        void DrawTip(Graphics graphics)
        {
            string tip = Global.CurrentPage.IntroInfo;
            if (Global.CurrentPage.ActionClipEnabled)
                tip += "\r\n\r\n" + Properties.Resources.ActionClipTip;
            tip += "\r\n\r\n" + Properties.Resources.GridToolTip;

            graphics.TextRenderingHint = TextRenderingHint.AntiAlias;
            using (var format = new StringFormat())
            {
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;

                var rect = new Rectangle(new Point(0, 0), Size);
                rect.Inflate(-20, -20);
                using (var family = new FontFamily("Microsoft Sans Serif"))
                using (var font = new Font(family, 18, FontStyle.Bold))
                using (var brush = new SolidBrush(Color.Blue))
                    graphics.DrawString(tip, font, brush, rect, format);
            }
        }

        void EnableControllerAndEditor(Boolean enabled)
        {
            PopupMenuProcessor.Enabled = enabled;
            KeyProcessor.Enabled = enabled;
            DestinationCellEditor.EnableEdit = enabled;
        }

        /// <summary>
        /// Only width-0 columns, Source and Destination, get auto-size and stretch modes; the
        /// fixed-width columns are left untouched.
        /// </summary>
        void EnableAutoSize(Boolean enabled)
        {
            AutoSize = enabled;
            AutoStretchColumnsToFitWidth = enabled;

            AutoSizeMode mode = enabled ? AutoSizeMode.EnableAutoSize | AutoSizeMode.EnableStretch : AutoSizeMode.None;
            foreach (SellanexGridColumnInfo colInfo in Columns)
            {
                if (colInfo.Width == 0) // Source and Destination will be resized automatically
                    colInfo.AutoSizeMode = mode;
            }
        }

        /// <summary>
        /// Reads row 0 as the column header, so Load must already have created the headers. A
        /// column that is not sortable stays unsortable even when sorting is enabled.
        /// </summary>
        void EnableSorting(Boolean enabled)
        {
            foreach (SellanexGridColumnInfo colInfo in Columns)
            {
                ColumnHeader header = (ColumnHeader)colInfo[0];
                header.AutomaticSortEnabled = colInfo.Sortable ? enabled : false;
            }
        }

        /// <summary>
        /// Also called directly with null arguments by AddItem and RemoveAll. The page is refreshed
        /// only when it depends on the selection and the main window is not busy.
        /// </summary>
        void Selection_SelectionChanged(object sender, RangeRegionChangedEventArgs e)
        {
            UpdateSelectionRelatedMembers();
            Global.MainWindow.UpdateMoveGroup();

            // Some operation's sensitive to selection changes
            if (Global.CurrentPage.SelectionSensitive && !Global.MainWindow.IsBusy)
                Global.CurrentPage.UpdatePage();
        }

        /// <summary>
        /// Sorting reorders whole rows, so only the Id numbers need redoing afterwards.
        /// </summary>
        protected override void OnSortedRangeRows(SortRangeRowsEventArgs e)
        {
            base.OnSortedRangeRows(e);
            for (int i = 1; i < RowsCount; i++)
                Id.Update(i);
        }
        #endregion

        #region Controllers and Editors
        // Controllers and editors

        class KeyController : ControllerBase
        {
            Boolean enabled = true;
            public Boolean Enabled { set { enabled = value; } }

            /// <summary>
            /// Delete removes the whole selection when the focused cell's row is selected, and only
            /// that row otherwise. Ctrl+A with no other modifier selects all. FreezeCells stops
            /// both.
            /// </summary>
            public override void OnKeyDown(CellContext sender, KeyEventArgs e)
            {
                if (!enabled)
                    return;

                base.OnKeyDown(sender, e);
                var grid = (SellanexGrid)sender.Grid;
                if (e.KeyCode == Keys.Delete)
                {
                    var rowPos = sender.Position.Row;

                    // You can remove only one row at a time even if multiple rows are selected
                    if (grid.Selection.IsSelectedRow(rowPos))
                        grid.RemoveSelection();
                    else
                        grid.RemoveRow(rowPos);

                    // Rows below the removed ones have shifted up, so the Id numbers are
                    // renumbered.
                    grid.UpdateColumn(grid.Id);
                }
                else if (e.KeyCode == Keys.A && e.Control && !e.Shift && !e.Alt)
                    grid.SelectAll();
            }
        }

        /// <summary>
        /// One menu serves every cell. UpdateMenuItems stores the clicked cell's context, grid, row
        /// and selected state at right-click time, and the click handlers act on those stored
        /// values.
        /// </summary>
        class ContextMenuController : ControllerBase
        {
            Elegant.Ui.ContextMenu PopUpMenu;
            Elegant.Ui.Button RemoveMenuItem;
            Elegant.Ui.Button InvertRemoveMenuItem;

            Elegant.Ui.Separator Separator1;

            Elegant.Ui.Button MoveUpMenuItem;
            Elegant.Ui.Button MoveDownMenuItem;

            Elegant.Ui.Separator Separator2;

            Elegant.Ui.Button OpenMenuItem;
            Elegant.Ui.Button OpenFileLocationMenuItem;

            SourceGrid.CellContext cellContext;

            SellanexGrid grid;
            int rowPos;
            bool isSelected;

            delegate void OperationOnRow(int itemIndex);
            delegate void OperationOnSelection();

            public Boolean Enabled { set { enabled = value; } }
            Boolean enabled = true;

            public ContextMenuController()
            {
                InitializeComponent();
            }

            /// <summary>
            /// Builds the menu items in display order and connects each one's Click handler to the
            /// matching operation below.
            /// </summary>
            private void InitializeComponent()
            {
                this.PopUpMenu = new Elegant.Ui.ContextMenu();
                this.RemoveMenuItem = new Elegant.Ui.Button();
                this.InvertRemoveMenuItem = new Elegant.Ui.Button();
                this.Separator1 = new Elegant.Ui.Separator();
                this.MoveUpMenuItem = new Elegant.Ui.Button();
                this.MoveDownMenuItem = new Elegant.Ui.Button();
                this.Separator2 = new Elegant.Ui.Separator();
                this.OpenMenuItem = new Elegant.Ui.Button();
                this.OpenFileLocationMenuItem = new Elegant.Ui.Button();
                ((System.ComponentModel.ISupportInitialize)(this.PopUpMenu)).BeginInit();
                this.PopUpMenu.Items.AddRange(new System.Windows.Forms.Control[] {
            this.RemoveMenuItem,
            this.InvertRemoveMenuItem,
            this.Separator1,
            this.MoveUpMenuItem,
            this.MoveDownMenuItem,
            this.Separator2,
            this.OpenMenuItem,
            this.OpenFileLocationMenuItem});
                this.PopUpMenu.PlacementMode = Elegant.Ui.PopupPlacementMode.MouseRelativeWithAlignment;
                this.PopUpMenu.PlacementOffset = new System.Drawing.Size(265, 125);
                this.PopUpMenu.Size = new System.Drawing.Size(100, 100);
                this.PopUpMenu.Visible = true;
                // 
                // RemoveMenuItem
                // 
                this.RemoveMenuItem.Id = "d2c50305-55b8-462e-ba38-7454fbbdee40";
                this.RemoveMenuItem.Location = new System.Drawing.Point(2, 2);
                this.RemoveMenuItem.Name = "RemoveMenuItem";
                this.RemoveMenuItem.Size = new System.Drawing.Size(138, 23);
                this.RemoveMenuItem.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::brilaLio.Properties.Resources.Remove16)});
                this.RemoveMenuItem.TabIndex = 3;
                this.RemoveMenuItem.Text = "Remove";
                this.RemoveMenuItem.Click += new System.EventHandler(this.RemoveMenuItem_Click);
                // 
                // InvertRemoveMenuItem
                // 
                this.InvertRemoveMenuItem.Id = "ea4980a1-75aa-4eaf-b911-aa4ecb1b9d5d";
                this.InvertRemoveMenuItem.Location = new System.Drawing.Point(2, 25);
                this.InvertRemoveMenuItem.Name = "InvertRemoveMenuItem";
                this.InvertRemoveMenuItem.Size = new System.Drawing.Size(138, 23);
                this.InvertRemoveMenuItem.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::brilaLio.Properties.Resources.InvertRemove16)});
                this.InvertRemoveMenuItem.TabIndex = 4;
                this.InvertRemoveMenuItem.Text = "Invert Remove";
                this.InvertRemoveMenuItem.Click += new System.EventHandler(this.InvertRemoveMenuItem_Click);
                // 
                // Separator1
                // 
                this.Separator1.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
                this.Separator1.Id = "ed3a7b5b-db59-4a23-9964-e0e1ed7f0e6e";
                this.Separator1.Location = new System.Drawing.Point(0, 149);
                this.Separator1.Name = "Separator1";
                this.Separator1.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
                this.Separator1.Size = new System.Drawing.Size(167, 5);
                this.Separator1.Text = "Separator1";
                // 
                // MoveUpMenuItem
                // 
                this.MoveUpMenuItem.Id = "cc79f896-0a8c-42cd-b98d-b0889ce48ca5";
                this.MoveUpMenuItem.Location = new System.Drawing.Point(2, 53);
                this.MoveUpMenuItem.Name = "MoveUpMenuItem";
                this.MoveUpMenuItem.Size = new System.Drawing.Size(138, 23);
                this.MoveUpMenuItem.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::brilaLio.Properties.Resources.MoveUp16)});
                this.MoveUpMenuItem.TabIndex = 6;
                this.MoveUpMenuItem.Text = "Move Up";
                this.MoveUpMenuItem.Click += new System.EventHandler(this.MoveUpMenuItem_Click);
                // 
                // MoveDownMenuItem
                // 
                this.MoveDownMenuItem.Id = "19a5823b-e64e-49ba-932e-e503582f2fea";
                this.MoveDownMenuItem.Location = new System.Drawing.Point(2, 76);
                this.MoveDownMenuItem.Name = "MoveDownMenuItem";
                this.MoveDownMenuItem.Size = new System.Drawing.Size(138, 23);
                this.MoveDownMenuItem.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::brilaLio.Properties.Resources.MoveDown16)});
                this.MoveDownMenuItem.TabIndex = 8;
                this.MoveDownMenuItem.Text = "Move Down";
                this.MoveDownMenuItem.Click += new System.EventHandler(this.MoveDownMenuItem_Click);
                // 
                // Separator2
                // 
                this.Separator2.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
                this.Separator2.Id = "ed3a7b5b-db59-4a23-9964-e0e1ed7f0e6e";
                this.Separator2.Location = new System.Drawing.Point(0, 149);
                this.Separator2.Name = "Separator2";
                this.Separator2.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
                this.Separator2.Size = new System.Drawing.Size(167, 5);
                this.Separator2.TabIndex = 8;
                this.Separator2.Text = "Separator2";
                // 
                // OpenMenuItem
                // 
                this.OpenMenuItem.Id = "0699d53d-e28e-4497-b7e8-ca788492dc54";
                this.OpenMenuItem.Location = new System.Drawing.Point(2, 76);
                this.OpenMenuItem.Name = "OpenMenuItem";
                this.OpenMenuItem.Size = new System.Drawing.Size(138, 23);
                this.OpenMenuItem.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::brilaLio.Properties.Resources.OpenDocument16)});
                this.OpenMenuItem.TabIndex = 9;
                this.OpenMenuItem.Text = "Open";
                this.OpenMenuItem.Click += new System.EventHandler(this.OpenMenuItem_Click);
                // 
                // OpenFileLocationMenuItem
                // 
                this.OpenFileLocationMenuItem.Id = "67af924b-7e12-4852-87a7-d57c9898474f";
                this.OpenFileLocationMenuItem.Location = new System.Drawing.Point(2, 76);
                this.OpenFileLocationMenuItem.Name = "OpenFileLocationMenuItem";
                this.OpenFileLocationMenuItem.Size = new System.Drawing.Size(138, 23);
                this.OpenFileLocationMenuItem.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::brilaLio.Properties.Resources.OpenFileLocation16)});
                this.OpenFileLocationMenuItem.TabIndex = 10;
                this.OpenFileLocationMenuItem.Text = "Open File Location";
                this.OpenFileLocationMenuItem.Click += new System.EventHandler(this.OpenFileLocationMenuItem_Click);
                ((System.ComponentModel.ISupportInitialize)(this.PopUpMenu)).EndInit();
            }

            /// <summary>
            /// For a selected row, moving follows the grid's selection flags; for an unselected
            /// row, only its own position counts. Invert Remove needs at least two items and a
            /// selection that is not the whole grid. Relative file names, as destination cells
            /// hold, are resolved against DefaultOutputFolder before the existence checks.
            /// </summary>
            private void UpdateMenuItems(SourceGrid.CellContext context)
            {
                cellContext = context;
                grid = (SellanexGrid)context.Grid;
                rowPos = context.Position.Row;
                isSelected = grid.Selection.IsSelectedRow(rowPos);

                // Move Up/Down
                MoveUpMenuItem.Enabled = (isSelected && grid.CanSelectionMoveUp) || (!isSelected && rowPos > 1);
                MoveDownMenuItem.Enabled = (isSelected && grid.CanSelectionMoveDown) || (!isSelected && rowPos < grid.RowsCount - 1);

                // Invert Remove
                InvertRemoveMenuItem.Enabled = grid.RowsCount > 2 && !grid.AllSelected;

                // Open and Open File Location
                var column = (SellanexGridColumnInfo)Global.Grid.Columns[context.Position.Column];
                if (column == Global.Grid.Source || column == Global.Grid.Destination)
                {
                    var cell = (Cell)grid.GetCell(context.Position);
                    string fileName = cell.DisplayText;
                    if (!Path.IsPathRooted(fileName))
                        fileName = Path.Combine(Global.MainWindow.DefaultOutputFolder, fileName);
                    Boolean fileExists = File.Exists(fileName);
                    Boolean directoryExists = Directory.Exists(Path.GetDirectoryName(fileName));
                    OpenMenuItem.Enabled = fileExists;
                    OpenFileLocationMenuItem.Enabled = directoryExists;
                }
                else // Operations on other cells
                {
                    OpenFileLocationMenuItem.Enabled = false;
                }
            }

            /// <summary>
            /// The menu opens on a right-button release only when the cell is not being edited, and
            /// only after the menu items are brought up to date for that cell.
            /// </summary>
            public override void OnMouseUp(CellContext sender, MouseEventArgs e)
            {
                if (!enabled)
                    return;

                base.OnMouseUp(sender, e);
                if (e.Button == MouseButtons.Right && !sender.IsEditing())
                {
                    UpdateMenuItems(sender);
                    Elegant.Ui.ContextMenu.ShowContextMenu(PopUpMenu, Control.MousePosition);
                }
            }

            /// <summary>
            /// Applies the operation to the whole selection when the clicked row is selected,
            /// otherwise to that row alone, then renumbers the Id column.
            /// </summary>
            private void DoOperation(OperationOnSelection opOnSel, OperationOnRow opOnRow)
            {
                if (isSelected)
                    opOnSel();
                else
                    opOnRow(rowPos);
                grid.UpdateColumn(grid.Id);
            }

            public void RemoveMenuItem_Click(object sender, EventArgs e)
            {
                DoOperation(grid.RemoveSelection, grid.RemoveRow);
            }

            private void InvertRemoveMenuItem_Click(object sender, EventArgs e)
            {
                DoOperation(grid.InvertRemoveSelection, grid.InvertRemoveRow);
                Global.MainWindow.UpdateRibbon();
            }

            private void MoveUpMenuItem_Click(object sender, EventArgs e)
            {
                DoOperation(grid.MoveUpSelection, grid.MoveUpOneRow);
            }

            private void MoveDownMenuItem_Click(object sender, EventArgs e)
            {
                DoOperation(grid.MoveDownSelection, grid.MoveDownOneRow);
            }

            /// <summary>
            /// Returns an empty string for a missing or blank cell. A bare file name is resolved
            /// against DefaultOutputFolder, as in UpdateMenuItems.
            /// </summary>
            string GetFileName()
            {
                Cell cell = (Cell)cellContext.Cell;
                if (cell == null || String.IsNullOrEmpty(cell.DisplayText))
                    return String.Empty;
                string fileName = cell.DisplayText;
                if (!Path.IsPathRooted(fileName))
                    fileName = Path.Combine(Global.MainWindow.DefaultOutputFolder, fileName);
                return fileName;
            }

            private void OpenMenuItem_Click(object sender, EventArgs e)
            {
                Helper.StartFile(GetFileName());
            }

            private void OpenFileLocationMenuItem_Click(object sender, EventArgs e)
            {
                Helper.OpenFileLocation(GetFileName());
            }
        }

        /// <summary>
        /// The tooltip is rebuilt each time it is shown, so it reflects the file's status at that
        /// moment: full path, a status line, and the size only when the status is Normal.
        /// </summary>
        class TooltipController : ToolTipText
        {
            protected override void ApplyToolTipText(CellContext sender, EventArgs e)
            {
                Cell cell = (Cell)sender.Cell;
                string fileName = cell.DisplayText;
                if (!Path.IsPathRooted(fileName))
                    fileName = Path.Combine(Global.MainWindow.DefaultOutputFolder, fileName);

                // File Name
                cell.ToolTipText = brilaLio.Properties.Resources.FileName + fileName;

                // File Status
                string status = "\r\n" + brilaLio.Properties.Resources.FileStatus;
                FileStatus fs = Helper.CheckFileStatus(fileName);
                switch (fs)
                {
                    case FileStatus.NotExist:
                        status += brilaLio.Properties.Resources.FileNonExistent;
                        break;
                    case FileStatus.InUse:
                        status += brilaLio.Properties.Resources.FileNotAccessible;
                        break;
                    case FileStatus.Normal:
                        status += "Normal";
                        break;
                }
                cell.ToolTipText += status;
                if (fs == FileStatus.Normal)
                {
                    var info = new FileInfo(fileName);
                    string size = "\r\n" + brilaLio.Properties.Resources.FileSize + Helper.GetFileSizeString(info.Length);
                    cell.ToolTipText += size;
                }

                base.ApplyToolTipText(sender, e);
            }
        }

        /// <summary>
        /// Clicking a status cell shows the exception that RemoveLoadingCircle stored in the cell's
        /// Tag.
        /// </summary>
        class ErrorController : Button
        {
            public override void OnClick(CellContext sender, EventArgs e)
            {
                base.OnClick(sender, e);
                var cell = (Cell)sender.Cell;
                SellanexException ex = (SellanexException)cell.Tag;
                Helper.ShowError(ex);
            }
        }
        #endregion

        #region Grid item and updater

        /// <summary>
        /// Passed by value to the worker and to UpdateFromToCells, so the RowIndex that
        /// UpdateFromToCells searches for changes only that call's copy.
        /// </summary>
        struct SellanexGridItem
        {
            public string FileName;
            public int RowIndex;

            public SellanexGridItem(string fileName, int row)
            {
                FileName = fileName;
                RowIndex = row;
            }
        }

        delegate void FromToCellsUpdator(SellanexGridItem item, int numOfPages);

        #endregion

        #region Loading and Unloading Tatagrid

        /// <summary>
        /// Makes sure an existing selection is cleared only once per AddItems batch while From is
        /// visible. AddItems sets it back to true at the end; AddItem calls made outside a batch
        /// leave it false after the first clear.
        /// </summary>
        bool firstAddItem = true;

        /// <summary>
        /// Starts the grid with just the header row and Id as the one fixed column, and creates
        /// each column header with the page's visibility. InitializeColumns must already have
        /// filled Columns.
        /// </summary>
        public void Load()
        {
            RowsCount   = 1;
            FixedRows   = 1;
            FixedColumns= 1;

            Controller.AddController(KeyProcessor);

            foreach (SellanexGridColumnInfo colInfo in Columns)
            {
                CreateColumnHeader(colInfo);
                colInfo.Visible = IsColumnVisible(colInfo);
            }
            AutoSizeCells();

            // Handlers
            Selection.EnableMultiSelection = true;
            Selection.SelectionChanged += Selection_SelectionChanged;
        }

        /// <summary>
        /// Returns false for a missing file, an item the page rejects, or a duplicate (ignoring
        /// case) when the page forbids redundancy. Otherwise the row is appended at the end and
        /// each column's create callback fills its cells.
        /// </summary>
        public Boolean AddItem(string item)
        {
            if (!File.Exists(item))
                return false;

            // Deselect existing selected rows
            if (firstAddItem && SelectionExists && IsColumnVisible(From))
            {
                Selection.ResetSelection(false);
                firstAddItem = false;
            }
            SellanexRibbonPage page = Global.CurrentPage;
            if (!page.IsValidItem(item))
                return false;

            int row = RowsCount;

            // Determine item's redundancy
            if (!page.AllowRedundancy)
            {
                for (var i = 1; i < RowsCount; i++)
                {
                    var src = (string)Source.GetValueAt(i);
                    if (src.Equals(item, StringComparison.CurrentCultureIgnoreCase))
                        return false;
                }
            }

            // Grid ready for the new item
            Rows.Insert(row);
            Rows[row].Height = gridRowHeight;

            foreach (SellanexGridColumnInfo colInfo in Columns)
                colInfo.Create(item);

            Selection_SelectionChanged(null, null);
            return true;
        }

        /// <summary>
        /// A null array adds nothing. The result of each AddItem call is not checked.
        /// </summary>
        public void AddItems(string[] items)
        {
            if (items != null)
            {
                foreach (string item in items)
                    AddItem(item);
            }
            firstAddItem = true;
        }

        /// <summary>
        /// Clears the status text and links the single spinner to the Status cell of that row. Only
        /// that row is then selected and focused.
        /// </summary>
        public void AddLoadingCircle(int curItemIndex)
        {
            if (loadingCircle == null)
                CreateLoadingCircle();

            loadingCircle.Active = true;
            Cell cell = Status[curItemIndex];
            cell.Value = "";

            Position pos = new Position(curItemIndex, Status.Index);
            LinkedControlValue spinner = new LinkedControlValue(loadingCircle, pos);
            LinkedControls.Add(spinner);
            ArrangeLinkedControls();

            Selection.ResetSelection(false);
            Selection.SelectRow(curItemIndex, true);
            Selection.FocusRow(curItemIndex);
        }

        /// <summary>
        /// Detaches the spinner and writes the final status. For an error, the exception goes into
        /// the cell's Tag and the error controller is added once, so a click on the cell can show
        /// it.
        /// </summary>
        public void RemoveLoadingCircle(ProcessItemEventArgs e)
        {
            LinkedControlValue loadingCircleInfo = LinkedControls.GetByControl(loadingCircle);
            LinkedControls.Remove(loadingCircleInfo);

            Cell cell = Status[e.Index];
            cell.Value = e.Status.ToString();
            if (e.Status == ItemStatus.Error)
            {
                cell.Tag = e.Exception;
                if (cell.FindController(typeof(ErrorController)) == null)
                    cell.AddController(ErrorProcessor);
            }
        }
        #endregion
    }
}
