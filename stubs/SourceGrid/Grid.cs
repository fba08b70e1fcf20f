// Stand-in for the SourceGrid grid library: the Grid control. It keeps rows and columns of cells,
// paints them (fixed header rows/columns, selection, sort glyphs) with its own scroll bars, routes
// keys and mouse to the cells' controllers, runs the cell editors, sorts rows from a column header
// and keeps linked controls over their cells.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevAge.Drawing;
using SourceGrid.Cells;
using SourceGrid.Cells.Controllers;
using SourceGrid.Cells.Editors;
using SourceGrid.Selection;
using ColumnHeader = SourceGrid.Cells.ColumnHeader;

namespace SourceGrid
{
	public class Grid : ScrollableControl
	{
		readonly VScrollBar vScroll = new VScrollBar();
		readonly HScrollBar hScroll = new HScrollBar();
		readonly ToolTip cellToolTip = new ToolTip();
		readonly Timer toolTipTimer = new Timer { Interval = 500 };
		readonly HashSet<Control> hookedEditControls = new HashSet<Control>();
		BorderStyle borderStyle = BorderStyle.None;
		GridSelectionMode selectionMode = GridSelectionMode.Cell;
		bool autoSize = true;
		int fixedRows, fixedColumns;
		Position hovered = Position.Empty;
		Position pressed = Position.Empty;
		EditorBase editor;
		bool endingEdit;
		string pendingToolTip;

		public Grid()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
				| ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
			TabStop = true;
			BackColor = SystemColors.Window;
			Rows = new GridRows(this);
			Columns = new GridColumns(this);
			Selection = new RowSelection(this);
			Controller = new ControllerContainer();
			LinkedControls = new LinkedControlsList(this);
			vScroll.Visible = hScroll.Visible = false;
			vScroll.TabStop = hScroll.TabStop = false;
			vScroll.ValueChanged += (s, e) => Scrolled();
			hScroll.ValueChanged += (s, e) => Scrolled();
			Controls.Add(vScroll);
			Controls.Add(hScroll);
			toolTipTimer.Tick += (s, e) => ShowPendingToolTip();
		}

		#region Properties

		public GridRows Rows { get; }
		public GridColumns Columns { get; }
		public RowSelection Selection { get; }
		public ControllerContainer Controller { get; }
		public LinkedControlsList LinkedControls { get; }
		/// <summary>
		/// Stored only and read by nothing in this stub; in SourceGrid this mode chooses how the
		/// grid stores its cells internally.
		/// </summary>
		public CellOptimizeMode OptimizeMode { get; set; }
		public bool EnableSort { get; set; } = true;
		public bool AutoStretchColumnsToFitWidth { get; set; }

		// Whether the grid fits its columns by itself when it is resized; it never changes the size of the control.
		public override bool AutoSize
		{
			get { return autoSize; }
			set { autoSize = value; }
		}

		public GridSelectionMode SelectionMode
		{
			get { return selectionMode; }
			set { selectionMode = value; Invalidate(); }
		}

		public BorderStyle BorderStyle
		{
			get { return borderStyle; }
			set { borderStyle = value; RefreshLayout(); }
		}

		public int FixedRows
		{
			get { return fixedRows; }
			set { fixedRows = value; RefreshLayout(); }
		}

		public int FixedColumns
		{
			get { return fixedColumns; }
			set { fixedColumns = value; RefreshLayout(); }
		}

		public int RowsCount
		{
			get { return Rows.List.Count; }
			set
			{
				while (Rows.List.Count < value)
					Rows.Insert(Rows.List.Count);
				while (Rows.List.Count > value)
					Rows.Remove(Rows.List.Count - 1);
			}
		}

		public int ColumnsCount
		{
			get { return Columns.List.Count; }
			set
			{
				while (Columns.List.Count < value)
					Columns.Add(new GridColumn());
				while (Columns.List.Count > value)
				{
					GridColumn column = Columns.List[Columns.List.Count - 1];
					foreach (GridRow row in Rows.List)
						row.Cells.Remove(column);
					column.Grid = null;
					Columns.List.Remove(column);
				}
				RefreshLayout();
			}
		}

		public Cell this[int row, int column]
		{
			get
			{
				Cell cell;
				return Rows[row].Cells.TryGetValue(Columns[column], out cell) ? cell : null;
			}
			set
			{
				GridRow gridRow = Rows[row];
				GridColumn gridColumn = Columns[column];
				Cell old;
				if (gridRow.Cells.TryGetValue(gridColumn, out old))
					old.OwnerGrid = null;
				if (value == null)
					gridRow.Cells.Remove(gridColumn);
				else
				{
					gridRow.Cells[gridColumn] = value;
					value.OwnerGrid = this;
				}
				Invalidate();
			}
		}

		#endregion

		#region Public methods

		public Cell GetCell(Position position) => this[position.Row, position.Column];

		public void Redim(int rowsCount, int columnsCount)
		{
			RowsCount = rowsCount;
			ColumnsCount = columnsCount;
		}

		// Fits auto-sized columns to their widest text, then stretches the stretchable ones over the
		// free width when AutoStretchColumnsToFitWidth is set.
		public void AutoSizeCells()
		{
			foreach (GridColumn column in Columns.List)
			{
				if (!column.Visible || (column.AutoSizeMode & AutoSizeMode.EnableAutoSize) == 0)
					continue;
				int width = 20;
				foreach (GridRow row in Rows.List)
				{
					Cell cell;
					if (row.Cells.TryGetValue(column, out cell))
					{
						int glyph = cell is ColumnHeader ? 16 : 0;
						width = Math.Max(width, CellPainter.MeasureText(cell.DisplayText, cell.View.Font ?? Font) + glyph);
					}
				}
				column.Width = width;
			}
			if (AutoStretchColumnsToFitWidth)
				StretchColumns();
			RefreshLayout();
		}

		public void ArrangeLinkedControls()
		{
			foreach (LinkedControlValue linked in LinkedControls.List)
				PlaceOverCell(linked.Control, linked.Position);
		}

		#endregion

		/// <summary>
		/// Empty here, so nothing is notified after a sort; in SourceGrid this method raises the
		/// grid's SortedRangeRows event.
		/// </summary>
		protected virtual void OnSortedRangeRows(SortRangeRowsEventArgs e) { }

		#region Geometry

		internal int DefaultRowHeight => Font.Height + 8;

		int Border => borderStyle == BorderStyle.None ? 0 : borderStyle == BorderStyle.FixedSingle ? 1 : 2;

		int[] RowOffsets()
		{
			var offsets = new int[Rows.List.Count + 1];
			for (int i = 0; i < Rows.List.Count; i++)
				offsets[i + 1] = offsets[i] + Math.Max(0, Rows.List[i].Height);
			return offsets;
		}

		int[] ColumnOffsets()
		{
			var offsets = new int[Columns.List.Count + 1];
			for (int i = 0; i < Columns.List.Count; i++)
			{
				GridColumn column = Columns.List[i];
				offsets[i + 1] = offsets[i] + (column.Visible ? Math.Max(0, column.Width) : 0);
			}
			return offsets;
		}

		int FixedHeight(int[] rowOffsets) => rowOffsets[Math.Min(fixedRows, rowOffsets.Length - 1)];
		int FixedWidth(int[] columnOffsets) => columnOffsets[Math.Min(fixedColumns, columnOffsets.Length - 1)];

		// The client area cells are drawn in: inside the border, beside the scroll bars.
		Rectangle ViewArea
		{
			get
			{
				int b = Border;
				int width = ClientSize.Width - 2 * b - (vScroll.Visible ? vScroll.Width : 0);
				int height = ClientSize.Height - 2 * b - (hScroll.Visible ? hScroll.Height : 0);
				return new Rectangle(b, b, Math.Max(0, width), Math.Max(0, height));
			}
		}

		Rectangle CellRectangle(int row, int column, int[] rowOffsets, int[] columnOffsets)
		{
			int x = Border + columnOffsets[column] - (column >= fixedColumns ? hScroll.Value : 0);
			int y = Border + rowOffsets[row] - (row >= fixedRows ? vScroll.Value : 0);
			return new Rectangle(x, y, columnOffsets[column + 1] - columnOffsets[column], rowOffsets[row + 1] - rowOffsets[row]);
		}

		// The part of the area a cell may show in (fixed or scrolling part of the view).
		Rectangle CellClip(int row, int column, int[] rowOffsets, int[] columnOffsets)
		{
			Rectangle view = ViewArea;
			int fixedW = Math.Min(FixedWidth(columnOffsets), view.Width), fixedH = Math.Min(FixedHeight(rowOffsets), view.Height);
			int x = column < fixedColumns ? view.X : view.X + fixedW;
			int width = column < fixedColumns ? fixedW : view.Width - fixedW;
			int y = row < fixedRows ? view.Y : view.Y + fixedH;
			int height = row < fixedRows ? fixedH : view.Height - fixedH;
			return new Rectangle(x, y, width, height);
		}

		// The visible part of a cell, or an empty rectangle.
		Rectangle VisibleCellRectangle(Position position)
		{
			if (!IsValid(position))
				return Rectangle.Empty;
			int[] rowOffsets = RowOffsets(), columnOffsets = ColumnOffsets();
			Rectangle r = CellRectangle(position.Row, position.Column, rowOffsets, columnOffsets);
			r.Intersect(CellClip(position.Row, position.Column, rowOffsets, columnOffsets));
			return r.Width > 0 && r.Height > 0 ? r : Rectangle.Empty;
		}

		Position HitTest(Point p)
		{
			Rectangle view = ViewArea;
			if (!view.Contains(p))
				return Position.Empty;
			int[] rowOffsets = RowOffsets(), columnOffsets = ColumnOffsets();
			int row = Find(rowOffsets, p.Y - view.Y, fixedRows, vScroll.Value);
			int column = Find(columnOffsets, p.X - view.X, fixedColumns, hScroll.Value);
			return row < 0 || column < 0 ? Position.Empty : new Position(row, column);
		}

		static int Find(int[] offsets, int at, int fixedCount, int scroll)
		{
			int count = offsets.Length - 1;
			int fixedSize = offsets[Math.Min(fixedCount, count)];
			int from = 0, to = Math.Min(fixedCount, count);
			if (at >= fixedSize)
			{
				at += scroll;
				from = Math.Min(fixedCount, count);
				to = count;
			}
			for (int i = from; i < to; i++)
			{
				if (at >= offsets[i] && at < offsets[i + 1])
					return i;
			}
			return -1;
		}

		bool IsValid(Position position) => position.Row >= 0 && position.Row < RowsCount
			&& position.Column >= 0 && position.Column < ColumnsCount;

		internal Cell CellAt(Position position) => IsValid(position) ? GetCell(position) : null;

		internal Position PositionOf(Cell cell)
		{
			for (int r = 0; r < Rows.List.Count; r++)
			{
				foreach (KeyValuePair<GridColumn, Cell> pair in Rows.List[r].Cells)
				{
					if (pair.Value == cell)
						return new Position(r, pair.Key.Index);
				}
			}
			return Position.Empty;
		}

		#endregion

		#region Layout and scrolling

		internal void RefreshLayout()
		{
			UpdateScrollBars();
			ArrangeLinkedControls();
			if (editor != null)
				PlaceOverCell(editor.EditControl, EditPosition);
			Invalidate();
		}

		void UpdateScrollBars()
		{
			int b = Border;
			int[] rowOffsets = RowOffsets(), columnOffsets = ColumnOffsets();
			int totalH = rowOffsets[rowOffsets.Length - 1], totalW = columnOffsets[columnOffsets.Length - 1];
			int availW = ClientSize.Width - 2 * b, availH = ClientSize.Height - 2 * b;
			bool needV = totalH > availH;
			bool needH = totalW > availW - (needV ? vScroll.Width : 0);
			if (needH && !needV)
				needV = totalH > availH - hScroll.Height;
			int viewW = Math.Max(0, availW - (needV ? vScroll.Width : 0));
			int viewH = Math.Max(0, availH - (needH ? hScroll.Height : 0));
			SetScrollBar(vScroll, needV, totalH - FixedHeight(rowOffsets), viewH - FixedHeight(rowOffsets));
			SetScrollBar(hScroll, needH, totalW - FixedWidth(columnOffsets), viewW - FixedWidth(columnOffsets));
			vScroll.SetBounds(ClientSize.Width - b - vScroll.Width, b, vScroll.Width, viewH);
			hScroll.SetBounds(b, ClientSize.Height - b - hScroll.Height, viewW, hScroll.Height);
		}

		void SetScrollBar(ScrollBar bar, bool needed, int content, int page)
		{
			if (!needed || content <= 0)
			{
				bar.Value = 0;
				bar.Visible = false;
				return;
			}
			page = Math.Max(1, page);
			bar.Minimum = 0;
			bar.Maximum = Math.Max(0, content - 1);
			bar.LargeChange = page;
			bar.SmallChange = DefaultRowHeight;
			bar.Value = Math.Max(0, Math.Min(bar.Value, content - page));
			bar.Visible = true;
		}

		void Scrolled()
		{
			HideCellToolTip();
			ArrangeLinkedControls();
			if (editor != null)
				PlaceOverCell(editor.EditControl, EditPosition);
			Invalidate();
		}

		internal void ScrollIntoView(int row)
		{
			if (!vScroll.Visible || row < fixedRows || row >= RowsCount)
				return;
			int[] rowOffsets = RowOffsets();
			int fixedH = FixedHeight(rowOffsets);
			int page = ViewArea.Height - fixedH;
			int top = rowOffsets[row] - fixedH, bottom = rowOffsets[row + 1] - fixedH;
			if (top < vScroll.Value)
				vScroll.Value = top;
			else if (bottom > vScroll.Value + page)
				vScroll.Value = Math.Min(bottom - page, vScroll.Maximum - vScroll.LargeChange + 1);
		}

		void StretchColumns()
		{
			List<GridColumn> stretchable = Columns.List.Where(c => c.Visible && (c.AutoSizeMode & AutoSizeMode.EnableStretch) != 0).ToList();
			int[] columnOffsets = ColumnOffsets();
			int extra = ViewArea.Width - columnOffsets[columnOffsets.Length - 1];
			if (extra <= 0 || stretchable.Count == 0)
				return;
			foreach (GridColumn column in stretchable)
				column.Width += extra / stretchable.Count;
			stretchable[stretchable.Count - 1].Width += extra % stretchable.Count;
		}

		void PlaceOverCell(Control control, Position position)
		{
			Rectangle r = VisibleCellRectangle(position);
			if (r.IsEmpty)
			{
				control.Visible = false;
				return;
			}
			control.Bounds = new Rectangle(r.X, r.Y, Math.Max(1, r.Width - 1), Math.Max(1, r.Height - 1));
			control.Visible = true;
			control.BringToFront();
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			if (AutoSize && AutoStretchColumnsToFitWidth)
				StretchColumns();
			RefreshLayout();
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			RefreshLayout();
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			if (!vScroll.Visible)
				return;
			int max = vScroll.Maximum - vScroll.LargeChange + 1;
			int value = vScroll.Value - Math.Sign(e.Delta) * 3 * vScroll.SmallChange;
			vScroll.Value = Math.Max(0, Math.Min(max, value));
		}

		#endregion

		#region Painting

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			int[] rowOffsets = RowOffsets(), columnOffsets = ColumnOffsets();
			int rows = Rows.List.Count, columns = Columns.List.Count;
			int fr = Math.Min(fixedRows, rows), fc = Math.Min(fixedColumns, columns);
			// Scrolling cells first, then the fixed column, the fixed rows and their corner over them.
			PaintCells(g, rowOffsets, columnOffsets, fr, rows, fc, columns);
			PaintCells(g, rowOffsets, columnOffsets, fr, rows, 0, fc);
			PaintCells(g, rowOffsets, columnOffsets, 0, fr, fc, columns);
			PaintCells(g, rowOffsets, columnOffsets, 0, fr, 0, fc);
			g.ResetClip();
			if (vScroll.Visible && hScroll.Visible)
				g.FillRectangle(SystemBrushes.Control, vScroll.Left, hScroll.Top, vScroll.Width, hScroll.Height);
			if (borderStyle == BorderStyle.FixedSingle)
				ControlPaint.DrawBorder(g, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
			else if (borderStyle == BorderStyle.Fixed3D)
				ControlPaint.DrawBorder3D(g, ClientRectangle, Border3DStyle.Sunken);
			base.OnPaint(e);
		}

		void PaintCells(Graphics g, int[] rowOffsets, int[] columnOffsets, int row0, int row1, int column0, int column1)
		{
			if (row0 >= row1 || column0 >= column1)
				return;
			Rectangle clip = CellClip(row0, column0, rowOffsets, columnOffsets);
			if (clip.Width <= 0 || clip.Height <= 0)
				return;
			g.SetClip(clip);
			for (int r = row0; r < row1; r++)
			{
				Rectangle rowRect = CellRectangle(r, column0, rowOffsets, columnOffsets);
				if (rowRect.Bottom <= clip.Top || rowRect.Height == 0)
					continue;
				if (rowRect.Top >= clip.Bottom)
					break;
				for (int c = column0; c < column1; c++)
				{
					Rectangle cellRect = CellRectangle(r, c, rowOffsets, columnOffsets);
					if (cellRect.Right <= clip.Left || cellRect.Width == 0)
						continue;
					if (cellRect.Left >= clip.Right)
						break;
					PaintCell(g, new Position(r, c), cellRect);
				}
			}
		}

		void PaintCell(Graphics g, Position position, Rectangle r)
		{
			Cell cell = GetCell(position);
			bool header = cell is Header || (cell == null && position.Row < fixedRows);
			bool selected = Selection.IsSelectedRow(position.Row)
				&& (selectionMode == GridSelectionMode.Row || Selection.ActivePosition == position);
			Color textColor = SystemColors.ControlText;
			if (header)
				CellPainter.DrawHeader(g, r, selected || (hovered == position && cell is ColumnHeader), pressed == position && cell is ColumnHeader);
			else
			{
				CellPainter.DrawCell(g, r, selected, Focused);
				if (selected && Focused)
					textColor = SystemColors.HighlightText;
			}
			if (cell == null)
				return;
			Rectangle textRect = r;
			var columnHeader = cell as ColumnHeader;
			if (columnHeader != null && columnHeader.SortStyle != HeaderSortStyle.None)
			{
				CellPainter.DrawSortGlyph(g, r, columnHeader.SortStyle == HeaderSortStyle.Ascending);
				textRect.Width -= 16;
			}
			CellPainter.DrawText(g, cell.DisplayText, cell.View.Font ?? Font, textRect, textColor);
			if (!header && Focused && Selection.ActivePosition == position && EditPosition != position)
				ControlPaint.DrawFocusRectangle(g, new Rectangle(r.X + 1, r.Y + 1, r.Width - 3, r.Height - 3));
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			Invalidate();
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			Invalidate();
		}

		#endregion

		#region Mouse and keyboard

		List<ControllerBase> ControllersAt(Position position)
		{
			var controllers = new List<ControllerBase>();
			Cell cell = CellAt(position);
			if (cell != null)
				controllers.AddRange(cell.Controllers);
			controllers.AddRange(Controller.List);
			return controllers;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (editor != null && !EndEdit(false))
			{
				editor.EditControl.Focus();
				return;
			}
			Focus();
			Position position = HitTest(e.Location);
			pressed = e.Button == MouseButtons.Left ? position : Position.Empty;
			if (position != Position.Empty && e.Button == MouseButtons.Left && position.Row >= fixedRows)
				Selection.SelectFromUser(position, (ModifierKeys & Keys.Control) != 0, (ModifierKeys & Keys.Shift) != 0);
			Invalidate();
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			Position position = HitTest(e.Location);
			Position down = pressed;
			pressed = Position.Empty;
			Invalidate();
			if (position == Position.Empty)
				return;
			var context = new CellContext(this, position);
			List<ControllerBase> controllers = ControllersAt(position);
			foreach (ControllerBase controller in controllers)
				controller.OnMouseUp(context, e);
			if (e.Button != MouseButtons.Left || position != down)
				return;
			foreach (Cells.Controllers.Button button in controllers.OfType<Cells.Controllers.Button>())
				button.OnClick(context, EventArgs.Empty);
			Cell cell = CellAt(position);
			var header = cell as ColumnHeader;
			if (header != null)
			{
				if (header.AutomaticSortEnabled && EnableSort)
					header.Sort(header.SortStyle != HeaderSortStyle.Ascending);
			}
			else if (cell != null && cell.Editor != null && ModifierKeys == Keys.None
				&& (cell.Editor.EditableMode & EditableMode.SingleClick) != 0)
				StartEdit(position);
		}

		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick(e);
			Position position = HitTest(PointToClient(MousePosition));
			Cell cell = CellAt(position);
			if (cell != null && cell.Editor != null && (cell.Editor.EditableMode & EditableMode.DoubleClick) != 0)
				StartEdit(position);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			Position position = HitTest(e.Location);
			if (position == hovered)
				return;
			LeaveHoveredCell();
			hovered = position;
			if (position != Position.Empty)
			{
				var context = new CellContext(this, position);
				foreach (ControllerBase controller in ControllersAt(position))
					controller.OnMouseEnter(context, EventArgs.Empty);
			}
			if (CellAt(position) is ColumnHeader)
				Invalidate();
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			LeaveHoveredCell();
		}

		void LeaveHoveredCell()
		{
			Position old = hovered;
			hovered = Position.Empty;
			if (old == Position.Empty)
				return;
			var context = new CellContext(this, old);
			foreach (ControllerBase controller in ControllersAt(old))
				controller.OnMouseLeave(context, EventArgs.Empty);
			Invalidate();
		}

		/// <summary>
		/// Left and Right are taken as input keys, but OnKeyDown moves nothing for them, so the
		/// active column never changes from the keyboard; in SourceGrid these keys move the focused
		/// cell to the neighbouring column.
		/// </summary>
		protected override bool IsInputKey(Keys keyData)
		{
			switch (keyData & Keys.KeyCode)
			{
				case Keys.Up:
				case Keys.Down:
				case Keys.Left:
				case Keys.Right:
				case Keys.PageUp:
				case Keys.PageDown:
				case Keys.Home:
				case Keys.End:
					return true;
			}
			return base.IsInputKey(keyData);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			Position position = Selection.ActivePosition;
			if (IsValid(position))
			{
				var context = new CellContext(this, position);
				foreach (ControllerBase controller in ControllersAt(position))
					controller.OnKeyDown(context, e);
			}
			if (e.Handled)
				return;
			position = Selection.ActivePosition;
			int page = Math.Max(1, ViewArea.Height / DefaultRowHeight - fixedRows);
			switch (e.KeyCode)
			{
				case Keys.F2:
					Cell cell = CellAt(position);
					if (cell != null && cell.Editor != null && (cell.Editor.EditableMode & EditableMode.F2Key) != 0)
						StartEdit(position);
					break;
				case Keys.Up:
					MoveFocus(position.Row - 1);
					break;
				case Keys.Down:
					MoveFocus(position.Row < fixedRows ? fixedRows : position.Row + 1);
					break;
				case Keys.PageUp:
					MoveFocus(position.Row - page);
					break;
				case Keys.PageDown:
					MoveFocus(Math.Max(position.Row, fixedRows - 1) + page);
					break;
				case Keys.Home:
					MoveFocus(fixedRows);
					break;
				case Keys.End:
					MoveFocus(RowsCount - 1);
					break;
			}
		}

		void MoveFocus(int row)
		{
			if (RowsCount <= fixedRows)
				return;
			row = Math.Max(fixedRows, Math.Min(RowsCount - 1, row));
			int column = Selection.ActivePosition.Column;
			if (column < 0 || column >= ColumnsCount)
				column = Math.Min(fixedColumns, ColumnsCount - 1);
			Selection.SelectFromUser(new Position(row, column), false, false);
		}

		#endregion

		#region Tooltips

		internal void ShowCellToolTip(string text, string title, ToolTipIcon icon)
		{
			HideCellToolTip();
			if (string.IsNullOrEmpty(text))
				return;
			cellToolTip.ToolTipTitle = title ?? string.Empty;
			cellToolTip.ToolTipIcon = icon;
			pendingToolTip = text;
			toolTipTimer.Start();
		}

		internal void HideCellToolTip()
		{
			toolTipTimer.Stop();
			if (pendingToolTip == null)
				return;
			pendingToolTip = null;
			cellToolTip.Hide(this);
		}

		void ShowPendingToolTip()
		{
			toolTipTimer.Stop();
			if (pendingToolTip == null || !IsHandleCreated)
				return;
			Point p = PointToClient(MousePosition);
			cellToolTip.Show(pendingToolTip, this, p.X + 12, p.Y + 18, 8000);
		}

		#endregion

		#region Editing

		internal Position EditPosition { get; private set; } = Position.Empty;

		internal void StartEdit(Position position)
		{
			Cell cell = CellAt(position);
			if (cell == null || cell.Editor == null || !cell.Editor.EnableEdit)
				return;
			if (editor != null && !EndEdit(false))
				return;
			editor = cell.Editor;
			EditPosition = position;
			Control control = editor.EditControl;
			HookEditControl(control);
			editor.BeginEdit(new CellContext(this, position));
			if (editor.UseCellViewProperties)
				control.Font = cell.View.Font ?? Font;
			if (control.Parent != this)
				Controls.Add(control);
			ScrollIntoView(position.Row);
			PlaceOverCell(control, position);
			control.Focus();
		}

		// Commits (or cancels) the running edit; false when the editor's validation keeps it open.
		internal bool EndEdit(bool cancel)
		{
			if (editor == null || endingEdit)
				return true;
			endingEdit = true;
			try
			{
				EditorBase ending = editor;
				Control control = ending.EditControl;
				// Moving the focus to the grid runs the editor control's validation; when it is
				// cancelled the focus stays in the editor and the edit goes on.
				if (control.ContainsFocus)
					Focus();
				if (!cancel)
				{
					if (control.ContainsFocus)
						return false;
					ending.SetCellValue(ending.EditCellContext, ending.GetEditedValue());
				}
				editor = null;
				EditPosition = Position.Empty;
				control.Visible = false;
				Invalidate();
				return true;
			}
			finally
			{
				endingEdit = false;
			}
		}

		// Before rows are removed or reordered: the edit is committed (or dropped) and the mouse
		// leaves the cell it was over, whose row may go away.
		internal void BeforeRowsChange()
		{
			if (!EndEdit(false))
				EndEdit(true);
			LeaveHoveredCell();
		}

		void HookEditControl(Control control)
		{
			if (!hookedEditControls.Add(control))
				return;
			control.KeyDown += EditControl_KeyDown;
			foreach (Control child in control.Controls)
				child.KeyDown += EditControl_KeyDown;
			control.Leave += EditControl_Leave;
		}

		void EditControl_KeyDown(object sender, KeyEventArgs e)
		{
			if (editor == null)
				return;
			if (e.KeyCode == Keys.Enter)
			{
				e.Handled = e.SuppressKeyPress = true;
				EndEdit(false);
			}
			else if (e.KeyCode == Keys.Escape)
			{
				e.Handled = e.SuppressKeyPress = true;
				EndEdit(true);
			}
		}

		void EditControl_Leave(object sender, EventArgs e)
		{
			if (!IsHandleCreated)
				return;
			BeginInvoke((MethodInvoker)delegate
			{
				if (editor == null || endingEdit || editor.EditControl.ContainsFocus)
					return;
				if (!EndEdit(false))
					editor.EditControl.Focus();
			});
		}

		#endregion

		#region Sorting

		internal void SortByHeader(ColumnHeader header, bool ascending)
		{
			Position position = PositionOf(header);
			if (position == Position.Empty)
				return;
			BeforeRowsChange();
			GridColumn column = Columns[position.Column];
			int first = Math.Min(fixedRows, RowsCount);
			List<GridRow> rows = Rows.List.GetRange(first, RowsCount - first);
			System.Collections.IComparer comparer = header.SortComparer;
			Comparison<GridRow> compare = (a, b) =>
			{
				Cell x, y;
				a.Cells.TryGetValue(column, out x);
				b.Cells.TryGetValue(column, out y);
				int result = comparer != null ? comparer.Compare(x, y) : CompareValues(x?.Value, y?.Value);
				return ascending ? result : -result;
			};
			List<GridRow> sorted = rows.OrderBy(r => r, Comparer<GridRow>.Create(compare)).ToList();
			var newIndexOf = Enumerable.Range(0, RowsCount).ToArray();
			for (int i = 0; i < rows.Count; i++)
				newIndexOf[first + i] = first + sorted.IndexOf(rows[i]);
			Rows.List.RemoveRange(first, rows.Count);
			Rows.List.InsertRange(first, sorted);

			for (int r = 0; r < first; r++)
			{
				foreach (ColumnHeader other in Rows.List[r].Cells.Values.OfType<ColumnHeader>())
					other.SortStyle = HeaderSortStyle.None;
			}
			header.SortStyle = ascending ? HeaderSortStyle.Ascending : HeaderSortStyle.Descending;
			Selection.RowsReordered(newIndexOf);
			OnSortedRangeRows(new SortRangeRowsEventArgs());
			RefreshLayout();
		}

		static int CompareValues(object x, object y)
		{
			if (x == null || y == null)
				return x == null ? (y == null ? 0 : -1) : 1;
			var comparable = x as IComparable;
			if (comparable != null && x.GetType() == y.GetType())
				return comparable.CompareTo(y);
			return string.Compare(x.ToString(), y.ToString(), StringComparison.CurrentCulture);
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				toolTipTimer.Dispose();
				cellToolTip.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
