// Stand-in for the SourceGrid grid library: the row selection of a grid (selected rows, the
// focused cell and the SelectionChanged event).
using System;
using System.Collections.Generic;
using System.Linq;

namespace SourceGrid.Selection
{
	public class RowSelection
	{
		readonly SortedSet<int> rows = new SortedSet<int>();

		internal RowSelection(Grid grid)
		{
			Grid = grid;
		}

		public Grid Grid { get; }
		public Position ActivePosition { get; private set; } = Position.Empty;
		public bool EnableMultiSelection { get; set; } = true;

		public event RangeRegionChangedEventHandler SelectionChanged;

		internal IEnumerable<int> Rows => rows;

		public bool IsSelectedRow(int row) => rows.Contains(row);

		public RangeRegion GetSelectionRegion() => new RangeRegion(rows);

		public void SelectRow(int row, bool select)
		{
			if (select && !EnableMultiSelection && rows.Count > 0 && !rows.Contains(row))
				rows.Clear();
			if (select ? rows.Add(row) : rows.Remove(row))
				Changed();
		}

		public void ResetSelection(bool mantainFocus)
		{
			bool changed = rows.Count > 0 || (!mantainFocus && ActivePosition != Position.Empty);
			rows.Clear();
			if (!mantainFocus)
				ActivePosition = Position.Empty;
			if (changed)
				Changed();
		}

		public void Focus(Position position, bool resetSelection)
		{
			if (resetSelection)
				rows.Clear();
			ActivePosition = position;
			Grid.ScrollIntoView(position.Row);
			Changed();
		}

		public void FocusRow(int row)
		{
			Focus(new Position(row, Math.Min(Grid.FixedColumns, Math.Max(0, Grid.ColumnsCount - 1))), false);
		}

		// A click, arrow key or Shift/Ctrl range from the grid itself.
		internal void SelectFromUser(Position position, bool toggle, bool range)
		{
			int anchor = ActivePosition.Row;
			if (range && EnableMultiSelection && anchor >= Grid.FixedRows)
			{
				rows.Clear();
				for (int r = Math.Min(anchor, position.Row); r <= Math.Max(anchor, position.Row); r++)
					rows.Add(r);
			}
			else if (toggle && EnableMultiSelection)
			{
				if (!rows.Remove(position.Row))
					rows.Add(position.Row);
				ActivePosition = position;
			}
			else
			{
				rows.Clear();
				rows.Add(position.Row);
				ActivePosition = position;
			}
			Grid.ScrollIntoView(position.Row);
			Changed();
		}

		internal void RowInserted(int index)
		{
			Shift(index, 1);
		}

		internal void RowRemoved(int index)
		{
			bool changed = rows.Remove(index) || ActivePosition.Row == index;
			if (ActivePosition.Row == index)
				ActivePosition = Position.Empty;
			Shift(index, -1);
			if (changed)
				Changed();
		}

		// After a sort: newIndexOf[old row] is where each row went.
		internal void RowsReordered(int[] newIndexOf)
		{
			int[] old = rows.ToArray();
			rows.Clear();
			foreach (int r in old)
				rows.Add(r < newIndexOf.Length ? newIndexOf[r] : r);
			if (ActivePosition.Row >= 0 && ActivePosition.Row < newIndexOf.Length)
				ActivePosition = new Position(newIndexOf[ActivePosition.Row], ActivePosition.Column);
			Changed();
		}

		void Shift(int from, int delta)
		{
			int[] moved = rows.Where(r => r >= from).ToArray();
			foreach (int r in moved)
				rows.Remove(r);
			foreach (int r in moved)
				rows.Add(r + delta);
			if (ActivePosition != Position.Empty && ActivePosition.Row >= from)
				ActivePosition = new Position(ActivePosition.Row + delta, ActivePosition.Column);
		}

		void Changed()
		{
			Grid.Invalidate();
			SelectionChanged?.Invoke(this, new RangeRegionChangedEventArgs());
		}
	}
}
