// Stand-in for the SourceGrid grid library: controllers, the behaviours attached to cells or to a
// whole grid (keys, mouse, tooltips, button clicks).
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SourceGrid.Cells.Controllers
{
	public class ControllerBase
	{
		public virtual void OnKeyDown(CellContext sender, KeyEventArgs e) { }
		public virtual void OnMouseEnter(CellContext sender, EventArgs e) { }
		public virtual void OnMouseLeave(CellContext sender, EventArgs e) { }
		public virtual void OnMouseUp(CellContext sender, MouseEventArgs e) { }
	}

	// The controllers a grid applies to every cell.
	public class ControllerContainer
	{
		internal readonly List<ControllerBase> List = new List<ControllerBase>();

		internal ControllerContainer() { }

		public void AddController(ControllerBase controller)
		{
			List.Add(controller);
		}
	}

	// Shows the cell's ToolTipText while the mouse is over the cell.
	public class ToolTipText : ControllerBase
	{
		public string ToolTipTitle { get; set; }
		public ToolTipIcon ToolTipIcon { get; set; }

		public override void OnMouseEnter(CellContext sender, EventArgs e)
		{
			base.OnMouseEnter(sender, e);
			ApplyToolTipText(sender, e);
		}

		public override void OnMouseLeave(CellContext sender, EventArgs e)
		{
			sender.Grid.HideCellToolTip();
			base.OnMouseLeave(sender, e);
		}

		protected virtual void ApplyToolTipText(CellContext sender, EventArgs e)
		{
			sender.Grid.ShowCellToolTip(sender.Cell?.ToolTipText, ToolTipTitle, ToolTipIcon);
		}
	}

	// Makes a cell act as a button: a hand cursor over it and OnClick on a left click.
	public class Button : ControllerBase
	{
		public override void OnMouseEnter(CellContext sender, EventArgs e)
		{
			base.OnMouseEnter(sender, e);
			sender.Grid.Cursor = Cursors.Hand;
		}

		public override void OnMouseLeave(CellContext sender, EventArgs e)
		{
			sender.Grid.Cursor = Cursors.Default;
			base.OnMouseLeave(sender, e);
		}

		public virtual void OnClick(CellContext sender, EventArgs e) { }
	}
}
