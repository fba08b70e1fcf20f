using System.Windows.Forms;

namespace brilaLio
{
    /// <summary>
    /// The watermark pages' page previewer, laid over the grid, and the page size it reports.
    /// </summary>
    internal partial class MainForm
    {
        private Previewer previewer;

        internal Previewer Previewer
        {
            get
            {
                // Built on first use, hidden, over the grid's area; the watermark pages show it.
                if (this.previewer == null)
                {
                    this.previewer = new Previewer();
                    this.previewer.Visible = false;
                    this.previewer.Location = this.Grid.Location;
                    this.previewer.Size = this.Grid.Size;
                    this.previewer.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Bottom;
                    this.Controls.Add(this.previewer);
                    // It shows the watermark of the page that opened it, so a page change hides it.
                    this.Ribbon.CurrentTabPageChanged += (sender, e) => this.previewer.Hide();
                }

                return this.previewer;
            }
        }

        /// <summary>
        /// Shows the previewed page's size in points in the status bar; 0 by 0 shows the status again.
        /// </summary>
        public void ShowPageSize(float width, float height)
        {
            this.UpdateStatusBar(width > 0 && height > 0 ? string.Format("Page size: {0:0.##} x {1:0.##} pt", width, height) : this.Status.ToString());
        }
    }
}
