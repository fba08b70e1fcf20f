/*
 * Merges PDFs through a PdfMerger. Each grid row becomes a MergeItem holding the source path and a
 * From/To page range; row order counts, and the same source may appear more than once.
 */
using System;

namespace brilaLio
{
  class MergePage : ActionPage<MergeItem, PdfLetOption>
  {
    public override PdfLetOption PdfLets
    {
      get { return new PdfLetOption(true, false, false); }
    }

    public override bool AllowRedundancy
    {
      get { return true; }
    }

    protected override PdfLetOption PageOption
    {
      get { return Global.MainWindow.PdfLets; }
    }

    public override bool OrderMatters
    {
      get { return true; }
    }

    public override bool ReadyToAct
    {
      // Merging is offered only when the grid reports more than two rows.
      get { return Global.Grid.RowsCount > 2; }
    }

    public override bool HasOutput
    {
      get { return true; }
    }

    public override string IntroInfo
    {
      get { return Properties.Resources.MergePageIntroInfo; }
    }

    public MergePage()
    {
      visibleColumns.Add(Global.Grid.From);
      visibleColumns.Add(Global.Grid.To);
    }

    protected override void InitializeActor()
    {
      actor = new PdfMerger();
    }

    /// <summary>
    /// Reads From and To from the text of the cells; Int32.Parse throws if a cell holds non-numeric
    /// text.
    /// </summary>
    protected override MergeItem GetIthActionItem(SellanexGrid grid, int i)
    {
      return new MergeItem
      {
        Source = (string)grid.Source.GetValueAt(i),
        From = Int32.Parse(grid.From.GetValueAt(i).ToString()),
        To = Int32.Parse(grid.To.GetValueAt(i).ToString())
      };
    }
  }
}
