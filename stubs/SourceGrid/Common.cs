// Stand-in for the SourceGrid grid library: positions, cell contexts, enums and event types
// shared by the grid, its cells, controllers and editors.
using System;
using System.Collections.Generic;
using System.Linq;

namespace SourceGrid
{
	public struct Position
	{
		public static readonly Position Empty = new Position(-1, -1);

		public Position(int row, int column)
		{
			Row = row;
			Column = column;
		}

		public int Row { get; }
		public int Column { get; }

		public static bool operator ==(Position a, Position b) => a.Row == b.Row && a.Column == b.Column;
		public static bool operator !=(Position a, Position b) => !(a == b);
		public override bool Equals(object obj) => obj is Position p && p == this;
		public override int GetHashCode() => Row * 397 ^ Column;
	}

	// A cell of a grid at a position, handed to controllers and editors.
	public struct CellContext
	{
		public CellContext(Grid grid, Position position)
		{
			Grid = grid;
			Position = position;
		}

		public Grid Grid { get; }
		public Position Position { get; }
		public Cells.Cell Cell => Grid?.CellAt(Position);

		public bool IsEditing() => Grid != null && Grid.EditPosition == Position;
		public void StartEdit() => Grid?.StartEdit(Position);
	}

	[Flags]
	public enum AutoSizeMode
	{
		None = 0,
		EnableAutoSize = 1,
		EnableStretch = 2
	}

	[Flags]
	public enum EditableMode
	{
		F2Key = 1,
		SingleClick = 2,
		DoubleClick = 4
	}

	public enum GridSelectionMode
	{
		Cell,
		Row
	}

	public enum CellOptimizeMode
	{
		ForRows
	}

	public enum HeaderSortStyle
	{
		None,
		Ascending,
		Descending
	}

	// The rows a selection covers.
	public class RangeRegion
	{
		readonly int[] rows;

		internal RangeRegion(IEnumerable<int> rows)
		{
			this.rows = rows.OrderBy(r => r).ToArray();
		}

		public int[] GetRowsIndex() => (int[])rows.Clone();
	}

	public class RangeRegionChangedEventArgs : EventArgs
	{
		internal RangeRegionChangedEventArgs() { }
	}

	public delegate void RangeRegionChangedEventHandler(object sender, RangeRegionChangedEventArgs e);

	public class SortRangeRowsEventArgs : EventArgs
	{
		internal SortRangeRowsEventArgs() { }
	}
}
