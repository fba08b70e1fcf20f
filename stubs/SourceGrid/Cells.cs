// Stand-in for the SourceGrid grid library: the cells of a grid (plain cells, row and column
// headers) with their value, display text, view, editor, controllers and tooltip text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using SourceGrid.Cells.Controllers;
using SourceGrid.Cells.Editors;

namespace SourceGrid.Cells.Views
{
	// How a cell looks; a null Font means the grid's font.
	public class Cell
	{
		public Font Font { get; set; }
	}
}

namespace SourceGrid.Cells
{
	public class Cell
	{
		readonly List<ControllerBase> controllers = new List<ControllerBase>();
		object value;
		internal Grid OwnerGrid;

		public Cell(object value)
		{
			this.value = value;
		}

		public object Value
		{
			get { return value; }
			set { this.value = value; OwnerGrid?.Invalidate(); }
		}

		public string DisplayText => value == null ? string.Empty : value.ToString();
		public Views.Cell View { get; } = new Views.Cell();
		public EditorBase Editor { get; set; }
		public string ToolTipText { get; set; }
		public object Tag { get; set; }
		public Grid Grid => OwnerGrid;

		internal IEnumerable<ControllerBase> Controllers => controllers;

		public void AddController(ControllerBase controller)
		{
			controllers.Add(controller);
		}

		public ControllerBase FindController(Type type) => controllers.Find(type.IsInstanceOfType);
	}

	public class Header : Cell
	{
		public Header(object value) : base(value) { }
	}

	public class RowHeader : Header
	{
		public RowHeader(object value) : base(value) { }
	}

	// A header that sorts the grid's rows by its column when clicked.
	public class ColumnHeader : Header
	{
		public ColumnHeader(object value) : base(value) { }

		public bool AutomaticSortEnabled { get; set; } = true;
		public IComparer SortComparer { get; set; }
		public HeaderSortStyle SortStyle { get; internal set; }

		public void Sort(bool ascending)
		{
			OwnerGrid?.SortByHeader(this, ascending);
		}
	}
}
