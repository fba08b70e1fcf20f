/*
 * Splits PDFs through a PdfSplitter. Each grid row becomes a SplitItem with a source, a
 * destination under the default output folder and a page range. Generated destination names get a
 * ".Part" suffix plus a running part number per source, and the counts reset whenever the tab page
 * changes.
 */
using System.Collections.Generic;
using System.IO;

namespace brilaLio
{
  class SplitPage : ActionPage<SplitItem, PdfLetOption>
  {
    /// <summary>
    /// Maps each item to the last part number handed out for it.
    /// </summary>
    private Dictionary<string, int> partCounts;
    
    public override PdfLetOption PdfLets
    {
      get { return new PdfLetOption(true, false, false); }
    }

    protected override PdfLetOption PageOption
    {
      get { return Global.MainWindow.PdfLets; }
    }

    protected override string DestinationSuffix
    {
      get { return ".Part"; }
    }

    public override string IntroInfo
    {
      get { return Properties.Resources.SplitPageIntroInfo; }
    }

    public override bool AllowRedundancy
    {
      get { return true; }
    }

    public SplitPage()
    {
      partCounts = new Dictionary<string, int>();
      visibleColumns.Add(Global.Grid.Destination);
      visibleColumns.Add(Global.Grid.From);
      visibleColumns.Add(Global.Grid.To);
    }

    protected override void InitializeActor()
    {
      actor = new PdfSplitter();
    }

    /// <summary>
    /// The destination cell is combined with DefaultOutputFolder; if the cell already holds a
    /// rooted path, Path.Combine returns that path unchanged.
    /// </summary>
    protected override SplitItem GetIthActionItem(SellanexGrid grid, int i)
    {
      return new SplitItem
      {
        Source = (string)grid.Source.GetValueAt(i),
        Destination = Path.Combine(Global.MainWindow.DefaultOutputFolder, (string)grid.Destination.GetValueAt(i)),
        From = int.Parse(grid.From.GetValueAt(i).ToString()),
        To = int.Parse(grid.To.GetValueAt(i).ToString())
      };
    }

    /// <summary>
    /// Numbers repeated requests for the same item. If the base returns "a.Part.pdf", the first
    /// call yields "a.Part1.pdf" and the second "a.Part2.pdf". A destination without a dot makes
    /// Insert throw, because LastIndexOf returns -1.
    /// </summary>
    public override string GetDestination(string item)
    {
      int partNumber = 1;
      if (partCounts.ContainsKey(item))
      {
        partNumber = partCounts[item] + 1;
      }
      partCounts[item] = partNumber;

      string destination = base.GetDestination(item);
      int dotIndex = destination.LastIndexOf(".");
      return destination.Insert(dotIndex, partNumber.ToString());
    }

    public override void OnTabPageChanged()
    {
      base.OnTabPageChanged();
      // Clears the counts so numbering starts again at 1 after switching tabs.
      partCounts.Clear();
    }
  }
}
