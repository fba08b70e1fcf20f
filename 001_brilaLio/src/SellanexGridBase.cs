using System;
using System.Drawing;
using SourceGrid;
using SourceGrid.Cells;
using SourceGrid.Cells.Controllers;

namespace brilaLio
{
	/// <summary>
	/// The base of the program's grids. Row 0 holds the column headers and every later row shows
	/// one item of type T. Each column is described by a SellanexGridColumnInfo that knows how to
	/// create its cell for a new item and how to update its cell in an existing row.
	/// </summary>
	abstract class SellanexGridBase<T> : Grid
	{
		#region Declarations

		/// <summary>
		/// Decides whether a row is removed. row is the row's index before any removal,
		/// removedRowsCnt the number of rows removed so far and rowsCnt the row count before any
		/// removal.
		/// </summary>
		public delegate Boolean RowJudge(int row, int removedRowsCnt, int rowsCnt);

		protected Font gridFont = new Font("Microsoft Sans Serif", 9F);
		protected Font editorFont = new Font("Microsoft Sans Serif", 9F);

		// The height of an item row; it fits the loading circle shown in a status cell.
		protected int gridRowHeight = 23;

		// Shows a column's description over its header.
		ToolTipText headerToolTip = new ToolTipText();

		#endregion

		#region Constructor and columns

		/// <summary>
		/// The columns are created here, so they exist as soon as the grid does: the ribbon pages
		/// read them in their constructors.
		/// </summary>
		protected SellanexGridBase()
		{
			InitializeColumns();
		}

		protected abstract void InitializeColumns();

		/// <summary>
		/// Adds a column to the grid. creator builds the column's cell in the last row for a new
		/// item; updater refreshes the column's cell in a row and returns false only when it
		/// removed that row. A column without a creator gets its cells from another column's
		/// creator.
		/// </summary>
		protected SellanexGridColumnInfo CreateColumn(int width, string name, string description,
			Action<T> creator = null, Func<int, Boolean> updater = null, Boolean sortable = true)
		{
			var colInfo = new SellanexGridColumnInfo(this, name, description, creator, updater, sortable);
			Columns.Add(colInfo);
			colInfo.Width = width;
			return colInfo;
		}

		/// <summary>
		/// Puts the column's header in row 0: its name as caption, its description as tooltip, and
		/// header sorting only for a sortable column.
		/// </summary>
		protected void CreateColumnHeader(SellanexGridColumnInfo colInfo)
		{
			var header = new ColumnHeader(colInfo.Name);
			header.View.Font = gridFont;
			header.ToolTipText = colInfo.Description;
			header.AddController(headerToolTip);
			header.AutomaticSortEnabled = colInfo.Sortable;
			colInfo[0] = header;
		}

		#endregion

		#region Selection

		public Boolean HasItems
		{
			get { return RowsCount > 1; }
		}

		/// <summary>
		/// The selected item rows in ascending order.
		/// </summary>
		public int[] SelectedRowsIndex
		{
			get { return Selection.GetSelectionRegion().GetRowsIndex(); }
		}

		public Boolean SelectionExists
		{
			get { return SelectedRowsIndex.Length > 0; }
		}

		public Boolean SingleSelected
		{
			get { return SelectedRowsIndex.Length == 1; }
		}

		public Boolean AllSelected
		{
			get { return HasItems && SelectedRowsIndex.Length == RowsCount - 1; }
		}

		/// <summary>
		/// The row of the item an operation on one item works on: the only selected row, or row 1
		/// when the grid holds a single item; -1 otherwise.
		/// </summary>
		public int SingleSelectedRowId
		{
			get
			{
				if (SingleSelected)
					return SelectedRowsIndex[0];
				return RowsCount == 2 ? 1 : -1;
			}
		}

		public void SelectAll()
		{
			for (int i = 1; i < RowsCount; i++)
				Selection.SelectRow(i, true);
		}

		#endregion

		#region Removing rows

		/// <summary>
		/// Asks judge about every item row, in order, and passes each row to remove to remover at
		/// its current position, that is its original index less the rows already removed. For
		/// example, removing rows 2 and 4 of 5 calls remover(2) and then remover(3).
		/// </summary>
		public void RemoveRows(RowJudge judge, Action<int> remover)
		{
			int removedRowsCnt = 0;
			int rowsCnt = RowsCount;
			for (int row = 1; row < rowsCnt; row++)
			{
				if (judge(row, removedRowsCnt, rowsCnt))
				{
					remover(row - removedRowsCnt);
					removedRowsCnt++;
				}
			}
		}

		/// <summary>
		/// Removes the selected rows.
		/// </summary>
		public virtual void RemoveSelection()
		{
			int[] selectedRows = SelectedRowsIndex;
			RemoveRows((row, removedRowsCnt, rowsCnt) => Array.IndexOf(selectedRows, row) != -1, Rows.Remove);
		}

		/// <summary>
		/// Removes the rows that are not selected, so only the selection stays.
		/// </summary>
		public void InvertRemoveSelection()
		{
			int[] selectedRows = SelectedRowsIndex;
			RemoveRows((row, removedRowsCnt, rowsCnt) => Array.IndexOf(selectedRows, row) == -1, Rows.Remove);
		}

		/// <summary>
		/// Removes every item row except the given one.
		/// </summary>
		public void InvertRemoveRow(int rowIndex)
		{
			RemoveRows((row, removedRowsCnt, rowsCnt) => row != rowIndex, Rows.Remove);
		}

		/// <summary>
		/// Removes every item row; the header row stays.
		/// </summary>
		public virtual void RemoveAll()
		{
			RowsCount = 1;
		}

		#endregion

		#region Column info

		/// <summary>
		/// A column of the grid with its name, description and the delegates that create and
		/// update its cells. The indexer reads and writes the column's cell in a row.
		/// </summary>
		public class SellanexGridColumnInfo : GridColumn
		{
			readonly SellanexGridBase<T> grid;
			readonly Action<T> creator;
			readonly Func<int, Boolean> updater;

			internal SellanexGridColumnInfo(SellanexGridBase<T> grid, string name, string description,
				Action<T> creator, Func<int, Boolean> updater, Boolean sortable)
			{
				this.grid = grid;
				this.creator = creator;
				this.updater = updater;
				Name = name;
				Description = description;
				Sortable = sortable;
			}

			public string Name { get; private set; }

			internal string Description { get; private set; }

			public Boolean Sortable { get; private set; }

			public Cell this[int row]
			{
				get { return grid[row, Index]; }
				set { grid[row, Index] = value; }
			}

			/// <summary>
			/// The value of the column's cell in a row, or null when the row has no cell there.
			/// </summary>
			public object GetValueAt(int row)
			{
				Cell cell = this[row];
				return cell == null ? null : cell.Value;
			}

			public void SetValueAt(int row, object value)
			{
				this[row].Value = value;
			}

			public Boolean ExistsAt(int row)
			{
				return this[row] != null;
			}

			/// <summary>
			/// Runs the updater for a row. Returns false only when the updater removed the row;
			/// a column without an updater leaves the row as it is.
			/// </summary>
			public Boolean Update(int row)
			{
				return updater == null || updater(row);
			}

			/// <summary>
			/// Runs the creator for a new item, whose row is already inserted as the last one.
			/// </summary>
			public void Create(T item)
			{
				if (creator != null)
					creator(item);
			}
		}

		#endregion
	}
}
