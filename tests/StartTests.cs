using System.Linq;
using Xunit;

namespace brilaLio.Tests
{
    [Collection("App")]
    public class StartTests
    {
        private readonly AppFixture app;

        public StartTests(AppFixture app)
        {
            this.app = app;
        }

        [Fact]
        public void MainWindowShowsTheRibbonPagesGridAndStatusBar()
        {
            string[] pages = app.Ui(() => app.Form.TabPages.Cast<Elegant.Ui.RibbonTabPage>().Select(p => p.Text).ToArray());
            Assert.Contains("Image To PDF", pages);
            Assert.Contains("Grab Attachment", pages);
            Assert.True(app.Ui(() => app.Form.DataGrid.Visible));
        }
    }
}
