using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using iTextSharp.text;
using iTextSharp.text.pdf;
using SourceGrid;
using Xunit;

namespace brilaLio.Tests
{
    /// <summary>
    /// Action clips: saved by each run, listed from disk in the panel MainForm shows on the left,
    /// searched, sorted, renamed, described, removed and applied.
    /// </summary>
    [Collection("App")]
    public class ActionClipTests : IDisposable
    {
        private readonly AppFixture app;
        private readonly string dir = SellanexActionClip.ActionClipsDir;

        public ActionClipTests(AppFixture app)
        {
            this.app = app;
            app.Ui(() =>
            {
                app.Form.SwitchToPage(Page("EncryptPage"));
                foreach (string clip in Directory.GetFiles(dir))
                    File.Delete(clip);
                app.Form.ActionClipsPanel.AutoHide = false; // the test pointer is outside the panel
                app.Form.ActionClipsPanel.Expand();
                Grid.LoadActionClips();
            });
        }

        public void Dispose()
        {
            app.Ui(() =>
            {
                app.Form.ActionClipsPanel.Collapse();
                app.Form.ActionClipsPanel.AutoHide = true;
            });
        }

        private SellanexRibbonPage Page(string name) => app.Form.GetPageByName(name);

        private ActionClipsGrid Grid => app.Form.ActionClips.Controls.OfType<ActionClipsGrid>().Single();

        private ToolStrip Tools => app.Form.ActionClips.Controls.OfType<ToolStrip>().Single();

        private string[] Rows => Enumerable.Range(1, Grid.RowsCount - 1).Select(r => (string)Grid.Id[r].Value).ToArray();

        private static string Text(Control page, string name) => page.Controls.Find(name, true)[0].Text;

        private static void Raise(Control control, string method, EventArgs e) =>
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null)
                .Invoke(control, new object[] { e });

        /// <summary>A clip as a run leaves it: an ActionClip element naming its page and settings.</summary>
        private string Clip(string name, string page, string password, string description = "", int minutesAgo = 0)
        {
            string path = dir + name + ".xml";
            File.WriteAllText(path, "<?xml version=\"1.0\" encoding=\"UTF-8\"?><ActionClip Page=\"" + page
                + "\" SecurityLevel=\"PasswordSecurity\" OwnerPassword=\"" + password + "\" Description=\"" + description + "\" />");
            File.SetLastWriteTime(path, DateTime.Now.AddMinutes(-minutesAgo));
            return path;
        }

        /// <summary>Shows the panel again (collapse, expand), which reloads it from disk.</summary>
        private void Reopen() => app.Ui(() => { app.Form.ActionClipsPanel.Collapse(); app.Form.ActionClipsPanel.Expand(); });

        private void ClickMenu(string item) => app.Ui(() =>
            ((ToolStripDropDownButton)Tools.Items[item.StartsWith("sort") ? "sortToolStripDropDownButton" : "removeToolStripButton"])
                .DropDownItems[item].PerformClick());

        [Fact]
        public void ActSavesClipAndPanelListsItBesideClipsOnDisk()
        {
            string pdf = Path.Combine(Path.GetTempPath(), "clipinput.pdf");
            using (var doc = new Document())
            {
                PdfWriter.GetInstance(doc, new FileStream(pdf, FileMode.Create));
                doc.Open();
                doc.Add(new Paragraph("clip"));
            }
            Clip("Earlier run", "EncryptPage", "old");
            app.Ui(() =>
            {
                var page = Page("EncryptPage");
                foreach (string box in new[] { "OwnerPassword", "ConfirmOwnerPassword" })
                    page.Controls.Find(box, true)[0].Text = "act";
                app.Form.AddItemsToGrid(new[] { pdf });
                page.StartAction();
            });
            app.WaitFor(() => !app.Form.IsBusy);
            app.Ui(() => app.Form.DataGrid.RemoveAll());

            string saved = Directory.GetFiles(dir, "EncryptByPassword.*.xml").Single();
            Assert.Equal("act", SellanexActionClip.ExtractActionClipNode(saved).GetAttribute("OwnerPassword"));
            Reopen();
            Assert.Equal(new[] { "Earlier run", Path.GetFileNameWithoutExtension(saved) }, app.Ui(() => Rows).OrderBy(r => r));
        }

        [Fact]
        public void HoveredClipIsAppliedAndImportSwitchesToTheClipsPage()
        {
            Clip("Hovered", "EncryptPage", "hover");
            string decrypt = Clip("Other page", "DecryptPage", "decrypt");
            Reopen();
            app.Ui(() =>
            {
                Assert.Equal(new[] { "Hovered" }, Rows);
                int y = Grid.Rows[0].Height + 2;
                Raise(Grid, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 5, y, 0));
            });
            app.WaitFor(() => Text(Page("EncryptPage"), "OwnerPassword") == "hover", 5);

            app.Ui(() => SellanexActionClip.Import(decrypt));
            Assert.Equal("DecryptPage", app.Ui(() => app.Form.CurrentPage.Name));
            Assert.Equal("decrypt", app.Ui(() => Text(Page("DecryptPage"), "OwnerPassword")));
        }

        [Theory]
        [InlineData("Taken Name", false)]
        [InlineData("Mine", true)]
        [InlineData("New Name", true)]
        [InlineData("", false)]
        public void RenameInPlaceRefusesTheNameOfAnotherClip(string name, bool accepted)
        {
            Clip("Mine", "EncryptPage", "a", "my words");
            Clip("Taken Name", "EncryptPage", "b");
            Reopen();
            app.Ui(() =>
            {
                int row = Array.IndexOf(Rows, "Mine") + 1;
                new CellContext(Grid, new Position(row, 0)).StartEdit();
                var editor = (SourceGrid.Cells.Editors.TextBox)Grid.Id[row].Editor;
                editor.Control.Text = name;
                var validating = new CancelEventArgs();
                Raise(editor.Control, "OnValidating", validating);
                Assert.Equal(accepted, !validating.Cancel);
                Raise(editor.Control, "OnKeyDown", new KeyEventArgs(accepted ? Keys.Enter : Keys.Escape));
            });
            Assert.Contains(accepted ? name : "Mine", app.Ui(() => Rows));
            Assert.True(File.Exists(dir + (accepted ? name : "Mine") + ".xml"));
            Assert.True(File.Exists(dir + "Taken Name.xml"));
        }

        [Fact]
        public void DescriptionIsEditedInPlaceAndSaved()
        {
            string path = Clip("Described", "EncryptPage", "a", "old words");
            Reopen();
            app.Ui(() =>
            {
                new CellContext(Grid, new Position(1, 1)).StartEdit();
                var editor = (SourceGrid.Cells.Editors.TextBox)Grid.Info[1].Editor;
                editor.Control.Text = "new words";
                Raise(editor.Control, "OnKeyDown", new KeyEventArgs(Keys.Enter));
            });
            Assert.Equal("new words", app.Ui(() => Grid.Info[1].Value));
            Assert.Equal("new words", SellanexActionClip.ExtractActionClipNode(path).GetAttribute("Description"));
        }

        [Theory]
        [InlineData("sortByNameToolStripMenuItem", "sortByTimeModifiedToolStripMenuItem", new[] { "alpha", "Beta", "gamma" })]
        [InlineData("sortByTimeModifiedToolStripMenuItem", "sortByNameToolStripMenuItem", new[] { "gamma", "alpha", "Beta" })]
        public void SortByNameOrTimeThenAgainReverses(string item, string other, string[] order)
        {
            Clip("Beta", "EncryptPage", "a", "", 1);
            Clip("gamma", "EncryptPage", "a", "", 30);
            Clip("alpha", "EncryptPage", "a", "", 10);
            Reopen();
            ClickMenu(other);
            ClickMenu(item);
            Assert.Equal(order, app.Ui(() => Rows));
            ClickMenu(item);
            Assert.Equal(Enumerable.Reverse(order), app.Ui(() => Rows));
        }

        [Fact]
        public void SearchMatchesNameOrDescriptionOfTheCurrentPagesClips()
        {
            Clip("Quarterly", "EncryptPage", "a");
            Clip("Plain", "EncryptPage", "a", "for the QUARTER report");
            Clip("Unrelated", "EncryptPage", "a", "nothing");
            Clip("Quarter decrypt", "DecryptPage", "a");
            Reopen();
            var search = app.Ui(() => Tools.Items.OfType<ToolStripTextBox>().Single());
            app.Ui(() => search.Text = "quarter");
            Assert.Equal(new[] { "Plain", "Quarterly" }, app.Ui(() => Rows).OrderBy(r => r));
            app.Ui(() => search.Text = "");
            Assert.Equal(3, app.Ui(() => Rows.Length));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void RemovingByDeleteKeyOrToolStripDeletesTheClipFiles(bool deleteKey)
        {
            Clip("One", "EncryptPage", "a");
            Clip("Two", "EncryptPage", "a");
            Clip("Three", "EncryptPage", "a");
            Reopen();
            app.Ui(() =>
            {
                int one = Array.IndexOf(Rows, "One") + 1, two = Array.IndexOf(Rows, "Two") + 1;
                Grid.Selection.Focus(new Position(one, 0), true);
                Grid.Selection.SelectRow(one, true);
                Grid.Selection.SelectRow(two, true);
                if (deleteKey)
                    Raise(Grid, "OnKeyDown", new KeyEventArgs(Keys.Delete));
            });
            if (!deleteKey)
                ClickMenu("removeToolStripMenuItem");
            Assert.Equal(new[] { "Three" }, app.Ui(() => Rows));
            Assert.Equal(new[] { "Three" }, Directory.GetFiles(dir).Select(Path.GetFileNameWithoutExtension));
            Reopen();
            Assert.Equal(new[] { "Three" }, app.Ui(() => Rows));
        }
    }
}
