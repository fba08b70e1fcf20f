// Stand-in for the SourceGrid grid library: the row and column collections of a grid and the
// controls linked to cell positions.
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using SourceGrid.Cells;

namespace SourceGrid
{
	public class GridRow
	{
		internal readonly Dictionary<GridColumn, Cell> Cells = new Dictionary<GridColumn, Cell>();
		internal Grid Grid;
		int height;

		internal GridRow(Grid grid, int height)
		{
			Grid = grid;
			this.height = height;
		}

		public int Height
		{
			get { return height; }
			set { height = value; Grid?.RefreshLayout(); }
		}
	}

	public class GridRows
	{
		readonly Grid grid;
		internal readonly List<GridRow> List = new List<GridRow>();

		internal GridRows(Grid grid)
		{
			this.grid = grid;
		}

		public GridRow this[int index] => List[index];

		public void Insert(int index)
		{
			List.Insert(index, new GridRow(grid, grid.DefaultRowHeight));
			grid.Selection.RowInserted(index);
			grid.RefreshLayout();
		}

		public void Remove(int index)
		{
			grid.BeforeRowsChange();
			List[index].Grid = null;
			List.RemoveAt(index);
			grid.Selection.RowRemoved(index);
			grid.RefreshLayout();
		}

		// Moves the row at from to the position to; the selection stays where it is.
		public void Move(int from, int to)
		{
			grid.BeforeRowsChange();
			GridRow row = List[from];
			List.RemoveAt(from);
			List.Insert(to, row);
			grid.RefreshLayout();
		}
	}

	public class GridColumn
	{
		internal Grid Grid;
		int width = 80;
		bool visible = true;

		public int Index => Grid == null ? -1 : Grid.Columns.List.IndexOf(this);

		public int Width
		{
			get { return width; }
			set { width = value; Grid?.RefreshLayout(); }
		}

		public bool Visible
		{
			get { return visible; }
			set { visible = value; Grid?.RefreshLayout(); }
		}

		public AutoSizeMode AutoSizeMode { get; set; } = AutoSizeMode.EnableAutoSize | AutoSizeMode.EnableStretch;
	}

	public class GridColumns : IEnumerable<GridColumn>
	{
		readonly Grid grid;
		internal readonly List<GridColumn> List = new List<GridColumn>();

		internal GridColumns(Grid grid)
		{
			this.grid = grid;
		}

		public GridColumn this[int index] => List[index];

		public void Add(GridColumn column)
		{
			column.Grid = grid;
			List.Add(column);
			grid.RefreshLayout();
		}

		public IEnumerator<GridColumn> GetEnumerator() => List.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => List.GetEnumerator();
	}

	// A control shown over the cell at a position; the grid keeps it there while it scrolls.
	public class LinkedControlValue
	{
		public LinkedControlValue(Control control, Position position)
		{
			Control = control;
			Position = position;
		}

		internal Control Control { get; }
		internal Position Position { get; }
	}

	public class LinkedControlsList
	{
		readonly Grid grid;
		internal readonly List<LinkedControlValue> List = new List<LinkedControlValue>();

		internal LinkedControlsList(Grid grid)
		{
			this.grid = grid;
		}

		public void Add(LinkedControlValue value)
		{
			List.Add(value);
			grid.Controls.Add(value.Control);
			grid.ArrangeLinkedControls();
		}

		public void Remove(LinkedControlValue value)
		{
			if (List.Remove(value))
				grid.Controls.Remove(value.Control);
		}

		public LinkedControlValue GetByControl(Control control) => List.Find(v => v.Control == control);
	}
}
