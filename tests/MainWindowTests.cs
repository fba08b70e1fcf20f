/*
 * Checks the main window's everyday jobs by driving the live MainForm of the shared AppFixture:
 * adding, dropping, moving and removing grid rows, running and stopping the Image To PDF
 * conversion, the output folder history, recent documents, the tray, hotkeys, update checks, the
 * unhandled-error report and what a restart reads back. The constructor puts the window on
 * ImageToPdfPage with an empty grid and this test's own temporary folder as output. Dispose waits
 * for any running job or folder search, hides dialogs left open, shows the window again and sets
 * the output folder back. Private members are reached through Get and Call by reflection, and
 * every touch of a control goes through app.Ui. Serve and ServeTls point
 * WebRequest.DefaultWebProxy at a local listener, and the tests that use them put NoOutsideHost
 * back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using CodeProject.SystemHotkey;
using SourceGrid;
using Xunit;

namespace brilaLio.Tests
{
    /// <summary>
    /// The main window's jobs as a user runs them, on the Image To PDF page.
    /// </summary>
    [Collection("App")]
    public class MainWindowTests : IDisposable
    {
        /// <summary>
        /// The one window all tests of the "App" collection share.
        /// </summary>
        private readonly AppFixture app;
        /// <summary>
        /// A new folder for each test instance; Dispose deletes it with everything written into it.
        /// </summary>
        private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "mw" + Guid.NewGuid().ToString("N"))).FullName;

        /// <summary>
        /// Runs before every test, so each starts on the Image To PDF page with an empty grid and
        /// its own output folder.
        /// </summary>
        public MainWindowTests(AppFixture app)
        {
            this.app = app;
            app.Ui(() =>
            {
                F.SwitchToPage(F.GetPageByName("ImageToPdfPage"));
                F.DataGrid.RemoveAll();
                Get<OutputFolderHistoryDropDown>(F, "SetOutputFolder").DefaultOutputFolder = dir;
            });
        }

        /// <summary>
        /// Shorthands for the shared form and its grid.
        /// </summary>
        private MainForm F => app.Form;
        private SellanexGrid Grid => F.DataGrid;

        public void Dispose()
        {
            // Waits for both a running job and a folder search, so nothing still reads or writes
            // the folder deleted below.
            app.WaitFor(() => !F.IsBusy && !ItemRetrievor.IsBusy);
            app.Ui(() =>
            {
                // Hides the error, file and folder dialogs a test may have left open, so the next
                // test starts without them.
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f is ErrorMessageForm || f is FilesSelector || f is FolderSelector).ToList())
                    form.Hide();
                // A test that closes the window while busy leaves it hidden in the tray.
                F.Show();
                F.DataGrid.RemoveAll();
                // Puts back the output folder used outside these tests.
                Get<OutputFolderHistoryDropDown>(F, "SetOutputFolder").DefaultOutputFolder = Helper.MyDocuments;
            });
            Directory.Delete(dir, true);
        }

        // ----- helpers

        private static T Get<T>(object o, string name)
        {
            // A Type passed in selects static members of that type: the walk starts at it and the
            // value is read with a null target.
            for (Type t = o as Type ?? o.GetType(); t != null; t = t.BaseType)
            {
                // Static and instance, public and non-public, so the same helper reaches both
                // kinds of private state.
                const BindingFlags all = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
                FieldInfo f = t.GetField(name, all);
                // At each level of the hierarchy a field is tried before a property of the same
                // name.
                if (f != null)
                    return (T)f.GetValue(o is Type ? null : o);
                PropertyInfo p = t.GetProperty(name, all);
                if (p != null)
                    return (T)p.GetValue(o is Type ? null : o);
            }
            // Thrown when no type in the chain has a field or property of that name.
            throw new MissingMemberException(name);
        }

        private static void Call(object o, string name, params object[] args)
        {
            // Only the runtime type's methods are searched, which includes inherited protected
            // ones such as OnKeyDown; GetMethod throws AmbiguousMatchException on an overloaded
            // name.
            o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);
        }

        private string[] Images(params string[] names)
        {
            // Writes a 60 × 40 solid PNG for each name into the test folder and returns the paths
            // in the order given.
            return names.Select(n =>
            {
                string path = Path.Combine(dir, n);
                using (var bmp = new Bitmap(60, 40))
                {
                    using (Graphics g = Graphics.FromImage(bmp))
                        g.Clear(Color.SteelBlue);
                    bmp.Save(path, ImageFormat.Png);
                }
                return path;
            }).ToArray();
        }

        private string[] Column(SellanexGridBase<string>.SellanexGridColumnInfo column)
        {
            // Row 0 is the grid's header, so data rows run from 1 to RowsCount - 1; GetFileName
            // leaves values that are not paths, such as the ids "1", "2", unchanged.
            return app.Ui(() => Enumerable.Range(1, Grid.RowsCount - 1).Select(i => Path.GetFileName(column.GetValueAt(i).ToString())).ToArray());
        }

        private string Notification()
        {
            // Returns the text of the first control of the last visible notification window, or
            // null when none is shown.
            return app.Ui(() => Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "NotificationWindow" && f.Visible)
                                                      .Select(f => f.Controls[0].Text).LastOrDefault());
        }

        private Elegant.Ui.Button Button(string name)
        {
            return Get<Elegant.Ui.Button>(F, name);
        }

        private void Hotkey(Shortcut shortcut)
        {
            // Single requires exactly one hotkey component with that shortcut on the form.
            SystemHotkey key = Get<IContainer>(F, "components").Components.OfType<SystemHotkey>().Single(h => h.Shortcut == shortcut);
            // Invokes the Pressed event's delegate field directly, so the handler runs without any
            // key reaching the operating system.
            Get<EventHandler>(key, "Pressed")(key, EventArgs.Empty);
        }

        /// <summary>
        /// Right-clicks the row and clicks the named item of the menu that opens.
        /// </summary>
        private void RowMenu(int row, string item)
        {
            app.Ui(() =>
            {
                // The grid's private controller that opens the right-click menu.
                var menu = Get<SourceGrid.Cells.Controllers.ControllerBase>(Grid, "PopupMenuProcessor");
                // A right button release on column 1 of the row opens the menu for that row.
                menu.OnMouseUp(new CellContext(Grid, new Position(row, 1)), new MouseEventArgs(MouseButtons.Right, 1, 0, 0, 0));
                // The menu is hidden again, so it does not stay open after the item is clicked.
                Get<Elegant.Ui.ContextMenu>(menu, "PopUpMenu").Hide();
                // Each menu item is a field of the controller named after the item, as in
                // MoveDownMenuItem.
                Get<Elegant.Ui.Button>(menu, item).PerformClick();
            });
        }

        private void Key(Keys keys)
        {
            // OnKeyDown is protected, so it is reached through Call with the keys as the grid
            // would receive them.
            Call(Grid, "OnKeyDown", new KeyEventArgs(keys));
        }

        /// <summary>
        /// A local server on a free port; WebClient reaches it as the proxy of the named hosts.
        /// </summary>
        private static HttpListener Serve(Func<HttpListenerRequest, string> respond, List<string> requests)
        {
            // Binds to port 0 so the system picks a free port, reads it and releases it for the
            // HttpListener.
            var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var listener = new HttpListener();
            // The * prefix accepts any host name, so requests arrive here whatever host they name,
            // as long as the proxy points here.
            listener.Prefixes.Add("http://*:" + port + "/");
            listener.Start();
            // Declared before it is assigned so the callback can queue itself again.
            AsyncCallback answer = null;
            answer = result =>
            {
                HttpListenerContext c;
                try
                {
                    c = listener.EndGetContext(result);
                    // The next receive is queued before this request is handled, so a second
                    // request is not left waiting.
                    listener.BeginGetContext(answer, null);
                }
                catch (Exception)
                {
                    // EndGetContext throws once the listener is closed, which ends the chain of
                    // callbacks.
                    return; // closed
                }
                using (var reader = new StreamReader(c.Request.InputStream))
                    lock (requests)
                        requests.Add(c.Request.HttpMethod + " " + c.Request.Url + "\n" + reader.ReadToEnd());
                string body = respond(c.Request);
                // A respond function returning null answers 404 with an empty body.
                c.Response.StatusCode = body == null ? 404 : 200;
                // Closing each connection makes every request arrive as a new one.
                c.Response.KeepAlive = false;
                byte[] bytes = Encoding.UTF8.GetBytes(body ?? "");
                c.Response.OutputStream.Write(bytes, 0, bytes.Length);
                c.Response.Close();
            };
            listener.BeginGetContext(answer, null);
            // Every WebRequest without a proxy of its own now goes through this listener; the
            // caller disposes the listener and puts NoOutsideHost back.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port + "/");
            return listener;
        }

        /// <summary>
        /// A local proxy on a free port that opens the tunnel asked for with CONNECT and speaks TLS
        /// in it with a certificate of its own; the request is recorded after the CONNECT line.
        /// </summary>
        private static System.Net.Sockets.TcpListener ServeTls(List<string> requests)
        {
            // The certificate and key come from the same helper as the signing tests, under the
            // same password.
            var certificate = new System.Security.Cryptography.X509Certificates.X509Certificate2(PdfInputs.Pfx("CN=localhost"), "pw");
            var listener = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // Only one connection is ever accepted, since the accept is not queued again.
            listener.BeginAcceptTcpClient(result =>
            {
                try
                {
                    using (var client = listener.EndAcceptTcpClient(result))
                    {
                        var stream = client.GetStream();
                        // The CONNECT request's head is read first and answered with 200 before
                        // TLS starts on the same socket.
                        string connect = Head(stream);
                        byte[] open = Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection established\r\n\r\n");
                        stream.Write(open, 0, open.Length);
                        using (var tls = new System.Net.Security.SslStream(stream))
                        {
                            // The client validates this certificate through ServicePointManager's
                            // callback, which the calling test sets.
                            tls.AuthenticateAsServer(certificate);
                            string head = Head(tls);
                            // The body length comes from Content-Length; without that header
                            // int.Parse throws and the catch below drops the request unrecorded.
                            var body = new byte[int.Parse(Regex.Match(head, "Content-Length: *([0-9]+)", RegexOptions.IgnoreCase).Groups[1].Value)];
                            for (int read = 0; read < body.Length; )
                                read += tls.Read(body, read, body.Length - read);
                            lock (requests)
                                requests.Add(connect.Split('\r')[0] + "\n" + head.Split('\r')[0] + "\n" + Encoding.UTF8.GetString(body));
                            // A fixed two-byte OK reply, after which the connection closes.
                            byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 2\r\nConnection: close\r\n\r\nOK");
                            tls.Write(answer, 0, answer.Length);
                        }
                    }
                }
                catch (Exception)
                {
                    // closed
                }
            }, null);
            // The proxy address names this listener's port, picked by the system when the listener
            // started.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/");
            return listener;
        }

        private static string Head(Stream stream)
        {
            var head = new StringBuilder();
            // Reads one byte at a time until the blank line that ends the head, so no byte past
            // the head is taken from the stream; the TLS handshake and the body that follow stay
            // unread for the next reader.
            for (int b; !head.ToString().EndsWith("\r\n\r\n") && (b = stream.ReadByte()) >= 0; )
                head.Append((char)b);
            return head.ToString();
        }
        private static string UpdateXml(string product, string version)
        {
            // Values are pasted into single-quoted attributes without escaping; null values give
            // empty attributes.
            return "<update><product name='" + product + "' version='" + version + "' releasenotesurl='http://updates.example/notes.html'/></update>";
        }

        // ----- jobs

        [Fact]
        public void StartShowsRibbonPagesStatusBarTrayIconQuickAccessButtonsAndActionClipsPanel()
        {
            // The names are compared in ribbon order, all fourteen pages.
            string[] pages = app.Ui(() => F.TabPages.Cast<Elegant.Ui.RibbonTabPage>().Select(p => p.Name).ToArray());
            Assert.Equal(new[] { "ImageToPdfPage", "EncryptPage", "DecryptPage", "MergePage", "SplitPage", "BurstPage", "GrabTextPage",
                                 "AddAttachmentPage", "GrabAttachmentPage", "TextToPdfPage", "TextWatermarkPage", "ImageWatermarkPage",
                                 "SignPage", "UploadPage" }, pages);
            Assert.True(app.Ui(() => Grid.Visible));
            Assert.Equal("Idle", app.Ui(() => Get<Control>(F, "ActionInfo").Text));
            Assert.True(app.Ui(() => Get<NotifyIcon>(F, "NotifyIcon").Visible));
            // The & accelerator marks are dropped before the menu texts are compared.
            Assert.Equal(new[] { "Show", "Exit" }, app.Ui(() => Get<ContextMenuStrip>(F, "NotifyIconContextMenu").Items.Cast<ToolStripItem>().Select(i => i.Text.Replace("&", "")).ToArray()));
            Assert.Contains(SellanexApplicationMenu.AddFilesButton, app.Ui(() => F.RibbonBar.QuickAccessToolbarControls.ToArray()));
            // The action clips panel is checked on the Encrypt page.
            app.Ui(() => F.SwitchToPage(F.GetPageByName("EncryptPage")));
            Assert.True(app.Ui(() => F.ActionClipsPanel.Visible && F.ActionClips.Parent == F.ActionClipsPanel));
        }

        [Fact]
        public void AddFilesThroughTheApplicationMenuAndTheFileExplorer()
        {
            Images("a.png", "b.png", "c.png");
            // The menu button shows the file selector, kept in a static field of its wrapper
            // class.
            app.Ui(() => SellanexApplicationMenu.AddFilesButton.PerformClick());
            FileExplorer explorer = app.Ui(() => Get<FileExplorer>(Get<FilesSelector>(typeof(FilesSelectorWrapper), "filesSelector"), "fileExplorer"));
            app.Ui(() => Get<FolderBrowser>(explorer, "folderBrowser").ChangeCurrentDirectory(dir));
            app.Ui(() =>
            {
                // Every file but b.png is selected in the explorer's list.
                foreach (ListViewItem item in Get<ListView>(explorer, "fileListView").Items)
                    item.Selected = item.Text != "b.png";
            });
            // The select button turns on only after the selection has reached the choice bar, so
            // the wait comes before the selection is confirmed.
            app.WaitFor(() => Get<Control>(Get<ChoiceBar>(Get<FolderBrowser>(explorer, "folderBrowser"), "ChoiceBar"), "selectButton").Enabled);
            app.Ui(() => Get<FolderBrowser>(explorer, "folderBrowser").ChoiceBar.DoSelection());

            Assert.Equal(new[] { "a.png", "c.png" }, Column(Grid.Source));
            // Each destination is the source's name with a .pdf extension.
            Assert.Equal(new[] { "a.pdf", "c.pdf" }, Column(Grid.Destination));
            Assert.True(app.Ui(() => Button("Act").Enabled && Button("RemoveAll").Enabled && !Button("MoveUp").Enabled));

            // Shown again at a folder that doesn't exist, it offers no file of the last folder.
            app.Ui(() => FilesSelectorWrapper.GetFiles(Path.Combine(dir, "missing"), FileFormat.Images.SimpleFilterString, false, files => { }));
            Assert.Equal(0, app.Ui(() => Get<ListView>(explorer, "fileListView").Items.Count));
        }

        [Fact]
        public void DropFilesAndFoldersSearchesTheFoldersBehindTheProgressDialog()
        {
            string[] files = Images("a.png", "notes.txt");
            string sub = Directory.CreateDirectory(Path.Combine(dir, "sub", "deeper")).FullName;
            // d.png sits two levels below the dropped folder, so the search must descend into
            // subfolders.
            File.Copy(files[0], Path.Combine(sub, "d.png"));
            // Two files, a folder and a path that does not exist are dropped together.
            var data = new DataObject(DataFormats.FileDrop, new[] { files[0], files[1], Path.Combine(dir, "sub"), Path.Combine(dir, "missing.png") });

            // OnDragDrop is protected and is reached through reflection with a copy drop.
            app.Ui(() => Call(Grid, "OnDragDrop", new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy)));
            // Right after the drop the folder search is still running and its progress dialog is
            // visible.
            Assert.True(app.Ui(() => ItemRetrievor.IsBusy && Application.OpenForms.OfType<ProgressDialog>().Single().Visible));
            app.WaitFor(() => !ItemRetrievor.IsBusy);

            // Only existing images are added: notes.txt and the missing path are left out, while
            // d.png comes from the folder.
            Assert.Equal(new[] { "a.png", "d.png" }, Column(Grid.Source));
            Assert.False(app.Ui(() => Application.OpenForms.OfType<ProgressDialog>().Any(d => d.Visible)));
            Assert.True(app.Ui(() => F.RibbonBar.Enabled && Button("Act").Enabled));
        }

        [Fact]
        public void CancelOfTheProgressDialogStopsTheFolderSearch()
        {
            // Two folders, one and two, each holding one image named after it.
            string[] one = { Directory.CreateDirectory(Path.Combine(dir, "one")).FullName, Directory.CreateDirectory(Path.Combine(dir, "two")).FullName };
            foreach (string folder in one)
                File.Copy(Images(Path.GetFileName(folder) + ".png")[0], Path.Combine(folder, Path.GetFileName(folder) + ".png"));
            var data = new DataObject(DataFormats.FileDrop, one);

            // The drop and the Cancel click come in one turn of the UI thread, before the search of
            // the first folder can report back.
            app.Ui(() =>
            {
                Call(Grid, "OnDragDrop", new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
                // The handler is called with this test as sender; the dialog is the visible one
                // the drop has opened.
                Call(Application.OpenForms.OfType<ProgressDialog>().Single(d => d.Visible), "Cancel_Click", this, EventArgs.Empty);
            });
            app.WaitFor(() => !ItemRetrievor.IsBusy);

            // The search stopped before the second folder, so its image never reached the grid.
            Assert.DoesNotContain("two.png", Column(Grid.Source));
        }

        [Fact]
        public void MoveUpMoveDownAndRemoveFollowTheSelection()
        {
            string[] files = Images("a.png", "b.png", "c.png", "d.png");
            app.Ui(() => F.AddItemsToGrid(files));

            // Row 3 holds c.png; true adds the row to the current selection.
            app.Ui(() => Grid.Selection.SelectRow(3, true));
            Assert.True(app.Ui(() => Button("MoveUp").Enabled && Button("MoveDown").Enabled && Button("RemoveSelection").Enabled));
            app.Ui(() => Button("MoveUp").PerformClick());
            // Two moves take c.png from row 3 to row 1.
            app.Ui(() => Button("MoveUp").PerformClick());
            Assert.Equal(new[] { "c.png", "a.png", "b.png", "d.png" }, Column(Grid.Source));
            // At the top row there is nowhere to move up.
            Assert.False(app.Ui(() => Button("MoveUp").Enabled));
            app.Ui(() => Button("MoveDown").PerformClick());
            Assert.Equal(new[] { "a.png", "c.png", "b.png", "d.png" }, Column(Grid.Source));

            // The Delete key removes the selection; Ctrl+A selects all, which no button can move.
            app.Ui(() => Key(Keys.Delete));
            Assert.Equal(new[] { "a.png", "b.png", "d.png" }, Column(Grid.Source));
            // The id column is renumbered after a removal, so it stays 1 to 3.
            Assert.Equal(new[] { "1", "2", "3" }, Column(Grid.Id));
            // Focus on cell (1, 1) gives the grid's key handling a current cell before Ctrl+A.
            app.Ui(() => { Grid.Selection.Focus(new Position(1, 1), true); Key(Keys.Control | Keys.A); });
            Assert.True(app.Ui(() => Grid.AllSelected && !Button("MoveUp").Enabled && !Button("MoveDown").Enabled));

            // The right-click menu moves the row under the mouse when it is not selected.
            app.Ui(() => Grid.Selection.ResetSelection(false));
            // With nothing selected, the menu's Move Down swaps row 1 with row 2, turning a, b, d
            // into b, a, d.
            RowMenu(1, "MoveDownMenuItem");
            Assert.Equal(new[] { "b.png", "a.png", "d.png" }, Column(Grid.Source));

            app.Ui(() => Button("RemoveAll").PerformClick());
            Assert.Empty(Column(Grid.Source));
            // With an empty grid, Remove All and Start both turn off.
            Assert.False(app.Ui(() => Button("RemoveAll").Enabled || Button("Act").Enabled));

            // Invert Remove that leaves one row on Merge, which needs two, disables Start.
            string[] pdfs = { PdfInputs.Pdf(Path.Combine(dir, "e.pdf"), 1), PdfInputs.Pdf(Path.Combine(dir, "f.pdf"), 1) };
            // Two one-page PDFs on the Merge page, which needs at least two rows to start.
            app.Ui(() => { F.SwitchToPage(F.GetPageByName("MergePage")); F.AddItemsToGrid(pdfs); });
            // Invert Remove on row 2 removes every other row and keeps f.pdf alone.
            RowMenu(2, "InvertRemoveMenuItem");
            Assert.Equal(new[] { "f.pdf" }, Column(Grid.Source));
            Assert.False(app.Ui(() => Button("Act").Enabled));
        }

        [Fact]
        public void RowsMovedWhileTheirPagesAreCountedGetTheirRangesAndLeaveTheWindowResponsive()
        {
            // Files 1.pdf, 2.pdf and 3.pdf have 2, 3 and 4 pages.
            string[] files = Enumerable.Range(1, 3).Select(i => PdfInputs.Pdf(Path.Combine(dir, i + ".pdf"), i + 1)).ToArray();
            // The counts start as the rows are added and report back only after the first row is gone.
            app.Ui(() => { F.SwitchToPage(F.GetPageByName("SplitPage")); F.AddItemsToGrid(files); Grid.Selection.SelectRow(1, true); Grid.RemoveSelection(); });
            // Gives the background page counts time to report back after the first row is gone.
            Thread.Sleep(1000);
            // BeginInvoke from the test thread means a hung UI thread shows as a timeout here;
            // Column's own Invoke runs inline because it is already on the UI thread.
            IAsyncResult answered = F.BeginInvoke(new Func<string[]>(() => Column(Grid.To)));
            Assert.True(answered.AsyncWaitHandle.WaitOne(10000));
            // The remaining rows, 2.pdf and 3.pdf, must show their own counts, 3 and 4.
            Assert.Equal(new[] { "3", "4" }, (string[])F.EndInvoke(answered));
        }

        [Fact]
        public void OutputFolderIsChosenWithItsButtonAndPickedAgainFromItsHistory()
        {
            string chosen = Directory.CreateDirectory(Path.Combine(dir, "out")).FullName;
            OutputFolderHistoryDropDown button = app.Ui(() => Get<OutputFolderHistoryDropDown>(F, "SetOutputFolder"));
            // Calling the button's click handler opens the folder selector, kept in a static field
            // of its wrapper.
            app.Ui(() => button.OutputFolderHistoryDropDown_ButtonClick(button, EventArgs.Empty));
            app.Ui(() =>
            {
                FolderBrowser browser = Get<FolderBrowser>(Get<FolderSelector>(typeof(FolderSelectorWrapper), "folderSelector"), "folderBrowser");
                browser.ChangeCurrentDirectory(chosen);
                browser.ChoiceBar.DoSelection();
            });
            // The chosen folder is stored in the form that Helper.RegularizeDirectory gives.
            Assert.Equal(Helper.RegularizeDirectory(chosen), app.Ui(() => F.DefaultOutputFolder));

            // The history lists the constructor's folder, so picking it sets it back as the output
            // folder.
            app.Ui(() => button.DropDownMenuItems.OfType<Elegant.Ui.ToggleButton>().First(b => b.Text == dir).PerformClick());
            Assert.Equal(dir, app.Ui(() => F.DefaultOutputFolder));
        }

        [Fact]
        public void ActConvertsEveryRowAndReportsInTheStatusBarAndTheNotification()
        {
            string[] files = Images("a.png", "b.png");
            File.WriteAllText(Path.Combine(dir, "broken.png"), "not an image");
            // Two good images and one file that is not an image, in that order.
            app.Ui(() => F.AddItemsToGrid(files.Concat(new[] { Path.Combine(dir, "broken.png") }).ToArray()));

            app.Ui(() => Button("Act").PerformClick());
            // While the job runs, the Start button reads Stop.
            Assert.Equal("Stop", app.Ui(() => Button("Act").Text));
            app.WaitFor(() => !F.IsBusy);

            // The broken file fails alone; the others still convert.
            Assert.Equal(new[] { "Done", "Done", "Error" }, Column(Grid.Status));
            Assert.Equal(1, new iTextSharp.text.pdf.PdfReader(Path.Combine(dir, "a.pdf")).NumberOfPages);
            Assert.Equal("Idle", app.Ui(() => Get<Control>(F, "ActionInfo").Text));
            Assert.Equal("Start", app.Ui(() => Button("Act").Text));
            // The notification is checked only when the program reports itself running in the
            // background.
            if (app.Ui(() => F.IsRunningInBackground))
                Assert.StartsWith("- Done: 2 done, 1 failed, 0 not done.\nTotal 1 error occurred", Notification());

            // A click on the error's status opens the error dialog with the item's message.
            string error = app.Ui(() =>
            {
                // Clicking row 3's status cell through the grid's error controller opens the error
                // dialog.
                Get<SourceGrid.Cells.Controllers.Button>(Grid, "ErrorProcessor").OnClick(new CellContext(Grid, new Position(3, Grid.Status.Index)), EventArgs.Empty);
                // The cell's Tag holds the item's error message, which the dialog must show.
                return Grid.Status[3].Tag.ToString();
            });
            Assert.Contains(error, app.Ui(() => Application.OpenForms.OfType<ErrorMessageForm>().Select(f => Get<Control>(f, "errorMessageBox").Text).ToArray()));
        }

        [Fact]
        public void StopLeavesTheRestUndone()
        {
            string[] files = Images("a.png", "b.png", "c.png");
            app.Ui(() => F.AddItemsToGrid(files));

            // The first item reports its start through the UI thread, so Stop lands before it ends.
            app.Ui(() =>
            {
                Button("Act").PerformClick();
                // Start and Stop in the same UI turn: the second click lands before the first item
                // finishes.
                Button("Act").PerformClick();
            });
            app.WaitFor(() => !F.IsBusy);

            // At least one row stays Idle because the stop came before it was processed.
            Assert.Contains("Idle", Column(Grid.Status));
            // The cancel flag is cleared once the run ends, so it cannot stop the next run.
            Assert.False(MainForm.ActionCancelled);
            // Start and the Exit menu item are enabled again after the stop.
            Assert.True(app.Ui(() => Button("Act").Enabled && Get<ToolStripMenuItem>(F, "ExitToolStripMenuItem").Enabled));
            if (app.Ui(() => F.IsRunningInBackground))
                Assert.StartsWith("- Cancelled: ", Notification());
        }

        [Fact]
        public void ApplicationMenuShowsRecentDocumentsOfThePageFormat()
        {
            string[] files = Images("a.png", "b.png");
            app.Ui(() =>
            {
                // The program's own exe goes into the recent list but must not appear under the
                // Image To PDF page's format.
                F.RecentFiles.Add(Path.Combine(AppFixture.InstallationPath, "brilaLio.exe"));
                foreach (string file in files)
                    F.RecentFiles.Add(file);
                // The application menu's popup is built by this handler when it has not been built
                // yet.
                if (F.RibbonBar.ApplicationButtonPopup == null)
                    Call(F, "Ribbon_ApplicationButtonClick", F.RibbonBar, EventArgs.Empty);
                F.RibbonMenu.Show();
            });
            Elegant.Ui.RecentDocumentsControl recent = app.Ui(() => F.RecentFiles.Control);
            // The newest entries come first, so b.png, added last, leads.
            Assert.Equal(new[] { "b.png", "a.png" }, app.Ui(() => recent.Items.Cast<SellanexFile>().Take(2).Select(f => Path.GetFileName(f.FullName)).ToArray()));
            Assert.DoesNotContain("brilaLio.exe", app.Ui(() => recent.Items.Cast<SellanexFile>().Select(f => Path.GetFileName(f.FullName)).ToArray()));

            // The digit keys open the numbered documents: 2 adds a.png to the grid.
            app.Ui(() => F.RecentFiles.ProcessKey(Keys.D2));
            // D2 opens the second listed document, a.png, which is added to the grid.
            Assert.Equal(new[] { "a.png" }, Column(Grid.Source));
            // Opening a document closes the application menu.
            Assert.False(app.Ui(() => Get<bool>(F.RibbonMenu, "IsOpen")));
        }

        [Fact]
        public void ClosingWhileBusyKeepsRunningInTheTrayAndShowBringsTheWindowBack()
        {
            string[] files = Images("a.png", "b.png", "c.png");
            app.Ui(() => F.AddItemsToGrid(files));
            app.Ui(() =>
            {
                Button("Act").PerformClick();
                // Closing while busy hides the window instead of ending the program.
                F.Close();
                Assert.False(F.Visible);
                // Exit stays disabled while the job runs.
                Assert.False(Get<ToolStripMenuItem>(F, "ExitToolStripMenuItem").Enabled);
                F.SwitchToPage(F.GetPageByName("MergePage"));
                // A page switch is refused while busy, so the ribbon stays on the Image To PDF
                // page.
                Assert.Equal("ImageToPdfPage", F.RibbonBar.CurrentTabPage.Name);
            });
            app.WaitFor(() => !F.IsBusy);
            // The job finishes all rows while the window is hidden.
            Assert.Equal(new[] { "Done", "Done", "Done" }, Column(Grid.Status));
            Assert.False(app.Ui(() => F.Visible));

            // The tray menu's Show item brings the window back.
            app.Ui(() => Get<ToolStripMenuItem>(F, "ShowToolStripMenuItem").PerformClick());
            Assert.True(app.Ui(() => F.Visible));
        }

        [Fact]
        public void HotkeysAddFilesStartStopAndToggleOnlyEnabledPdfLets()
        {
            string[] files = Images("a.png", "b.png", "c.png");
            // Ctrl+P with an empty grid starts nothing.
            app.Ui(() => Hotkey(Shortcut.CtrlP));
            Assert.False(app.Ui(() => F.IsBusy));

            // Ctrl+F opens the file selector, hidden again right away.
            app.Ui(() => Hotkey(Shortcut.CtrlF));
            Assert.True(app.Ui(() => Get<FilesSelector>(typeof(FilesSelectorWrapper), "filesSelector").Visible));
            app.Ui(() => Get<FilesSelector>(typeof(FilesSelectorWrapper), "filesSelector").Hide());

            app.Ui(() =>
            {
                F.AddItemsToGrid(files);
                Hotkey(Shortcut.CtrlP);
                Assert.True(F.IsBusy);
                Assert.Equal("Stop", Button("Act").Text);
                // The second Ctrl+P stops the run it started; Ctrl+T follows in the same UI turn.
                Hotkey(Shortcut.CtrlP);
                Hotkey(Shortcut.CtrlT);
            });
            app.WaitFor(() => !F.IsBusy);
            // Stopped before every row was processed, so at least one row stays Idle.
            Assert.Contains("Idle", Column(Grid.Status));

            // Ctrl+T while idle leaves nothing that cancels the next run.
            app.Ui(() =>
            {
                F.DataGrid.RemoveAll();
                F.AddItemsToGrid(files);
                // Ctrl+T while idle comes right before Ctrl+P, and the run must still complete
                // every row.
                Hotkey(Shortcut.CtrlT);
                Hotkey(Shortcut.CtrlP);
            });
            app.WaitFor(() => !F.IsBusy);
            Assert.Equal(new[] { "Done", "Done", "Done" }, Column(Grid.Status));

            // Ctrl+B is expected to leave the Bookmark box as it was on this page.
            bool bookmark = app.Ui(() => Get<Elegant.Ui.CheckBox>(F, "Bookmark").Checked);
            app.Ui(() => Hotkey(Shortcut.CtrlB));
            Assert.Equal(bookmark, app.Ui(() => Get<Elegant.Ui.CheckBox>(F, "Bookmark").Checked));
        }

        [Fact]
        public void UpdateCheckShowsTheNoticeWhenUpdateXmlNamesANewerVersion()
        {
            var requests = new List<string>();
            // Every request is answered with update XML naming version 9.0 of the product.
            using (Serve(r => UpdateXml("brilaLio Express", "9.0"), requests))
            {
                // As MainForm.OnShown wires it; the start's own check may come through here as well.
                Uri received = null;
                // The callback receives the release notes URL and shows the notice as a
                // notification.
                AutoUpdater.StartUpdate(url => { received = url; F.ShowNotification("New version available.", delegate { }); });
                try
                {
                    // && binds tighter than ||: the wait ends when the notice is shown, or at once
                    // when there is no network.
                    app.WaitFor(() => received != null && (Notification() ?? "").StartsWith("New version available.") || !NetworkStatus.IsAvailable, 30);
                }
                finally
                {
                    // Restored in finally, so a timeout does not leave later requests pointed at
                    // this listener.
                    WebRequest.DefaultWebProxy = AppFixture.NoOutsideHost;
                }
                // Without a network no request is expected, and the test ends without checks.
                if (!NetworkStatus.IsAvailable)
                    return;
                // Through a proxy the request line carries the absolute URL, here with an optional
                // port.
                Assert.Contains(requests, r => Regex.IsMatch(r, "^GET http://updates.example(:[0-9]+)?/update/update.xml"));
                Assert.Equal("http://updates.example/notes.html", received.AbsoluteUri);
            }
        }

        [Theory]
        [InlineData("brilaLio Express", "1.1.3", "1.1.3")]
        [InlineData("brilaLio Pro", "9.0", null)]
        [InlineData("brilaLio Express", "not a version", null)]
        [InlineData(null, null, null)]
        public void UpdateGetterReadsTheProductOfUpdateXml(string product, string version, string expected)
        {
            var requests = new List<string>();
            // A null product answers 404, the case where the update file cannot be fetched.
            using (Serve(r => product == null ? null : UpdateXml(product, version), requests))
            {
                try
                {
                    // Expected results: the Express product with 1.1.3 gives 1.1.3; another
                    // product, a version that does not parse and a 404 all give null.
                    Update update = UpdateGetter.GetUpdate("http://updates.example/update/update.xml");
                    Assert.Equal(expected, update?.Version.ToString());
                    // A URL with no scheme gives null and, as the next assertion shows, sends no
                    // request.
                    Assert.Null(UpdateGetter.GetUpdate("updates.example/update/update.xml"));
                    // Exactly one request reached the listener, the one with the full URL.
                    Assert.Single(requests);
                }
                finally
                {
                    WebRequest.DefaultWebProxy = AppFixture.NoOutsideHost;
                }
            }
        }

        [Fact]
        public void UnhandledErrorOnTheUiThreadSendsTheLogAndAsksAbortRetryIgnore()
        {
            var requests = new List<string>();
            // Starts the TLS proxy, which records the single request it receives.
            var proxy = ServeTls(requests);
            // The proxy's self-signed certificate is taken, for this test only.
            ServicePointManager.ServerCertificateValidationCallback = (s, c, chain, errors) => true;
            try
            {
                // A control whose painting fails once, as an error in any event handler would.
                var faulty = new Control { Bounds = new Rectangle(0, 0, 4, 4) };
                // The Tag marks the first paint, so only the first one throws and the repaints
                // after Ignore do not.
                faulty.Paint += (s, e) => { if (faulty.Tag == null) { faulty.Tag = faulty; throw new InvalidOperationException("boom"); } };
                // Invalidate makes the control paint on the UI thread, where the exception reaches
                // the program's unhandled-error dialog.
                app.Ui(() => { F.Controls.Add(faulty); faulty.Invalidate(); });
                // The dialog is found by its title among the open forms.
                app.WaitFor(() => Application.OpenForms.Cast<Form>().Any(f => f.Text == "Application Error"));
                Form box = app.Ui(() => Application.OpenForms.Cast<Form>().Single(f => f.Text == "Application Error"));
                // The button texts are read before Ignore closes the dialog.
                string[] buttons = app.Ui(() => box.Controls.OfType<System.Windows.Forms.Button>().Select(b => b.Text).ToArray());
                app.Ui(() => box.Controls.OfType<System.Windows.Forms.Button>().Single(b => b.Text.Replace("&", "") == "Ignore").PerformClick());
                // The faulty control is disposed so it does not stay on the form for later tests.
                app.Ui(() => faulty.Dispose());
                Assert.Equal(new[] { "Abort", "Retry", "Ignore" }, buttons.Select(b => b.Replace("&", "")));
                // The error log is only waited for when a network is available.
                if (NetworkStatus.IsAvailable)
                    app.WaitFor(() => { lock (requests) return requests.Count == 1; }, 30);
            }
            finally
            {
                // Stopping the listener ends a pending accept; its callback catches the error.
                proxy.Stop();
                ServicePointManager.ServerCertificateValidationCallback = null;
                WebRequest.DefaultWebProxy = AppFixture.NoOutsideHost;
            }
            // Checked only if the log arrived; the entry holds the CONNECT line, the POST line and
            // the body.
            if (requests.Count > 0)
            {
                // The log goes over TLS.
                Assert.Matches("^CONNECT www.reports.example:443 HTTP/1.1\nPOST /ErrorLogs/ErrorLogHandler.aspx HTTP/1.1\nUser: ", requests[0]);
                // The body names the product and version and then the exception.
                Assert.Contains("Product: brilaLio Express 1.1.2\r\nSystem.InvalidOperationException: boom", requests[0]);
            }
            Assert.True(app.Ui(() => F.Visible));
        }

        [Fact]
        public void OptionsOutputFolderHistoryAndRecentDocumentsComeBackAfterARestart()
        {
            string[] files = Images("a.png");
            string other = Directory.CreateDirectory(Path.Combine(dir, "other")).FullName;
            // The Id ties a new check box to the same saved state as the form's Navigator box.
            string navigatorId = app.Ui(() => Get<Elegant.Ui.CheckBox>(F, "Navigator").Id);
            bool navigator = app.Ui(() => Get<Elegant.Ui.CheckBox>(F, "Navigator").Checked);
            app.Ui(() =>
            {
                // Changes the output folder, the recent list and the Navigator option, then saves
                // them.
                Get<OutputFolderHistoryDropDown>(F, "SetOutputFolder").DefaultOutputFolder = other;
                F.RecentFiles.Add(files[0]);
                Get<Elegant.Ui.CheckBox>(F, "Navigator").Checked = !navigator;
                F.Save();
                // Reverted in memory only, so the check below shows that the saved value comes
                // from storage.
                Get<Elegant.Ui.CheckBox>(F, "Navigator").Checked = navigator;
            });

            // What the next start reads.
            app.Ui(() =>
            {
                // A new drop-down reads the saved history; it is given a popup menu before its
                // history is read.
                var history = new OutputFolderHistoryDropDown { Popup = new Elegant.Ui.PopupMenu() };
                Assert.Equal(other, history.DefaultOutputFolder);
                // The constructor's folder is still in the history after the new one was set.
                Assert.Contains(dir, history.ToStringArray());
                // The newest saved image is the one added above.
                Assert.Equal(files[0], new Recent().QueryByFormat(FileFormat.Images, 1).Single().FullName);
                var check = new Elegant.Ui.CheckBox { Id = navigatorId };
                // Loads the saved state into the controls that have the saved Ids, including the
                // new check box.
                Elegant.Ui.PersistentStateManager.LoadFromIsolatedStorageForDomain();
                Assert.Equal(!navigator, check.Checked);
                Get<Elegant.Ui.CheckBox>(F, "Navigator").Checked = navigator;
                // Saves the original Navigator value again, so a later start does not inherit the
                // flipped option.
                F.Save();
            });
        }

        // ----- rules

        [Theory]
        [InlineData("a.png", "a.png", true)]
        [InlineData("A.PNG", "a.png", false)]
        [InlineData("notes.txt", null, false)]
        [InlineData("missing.png", null, false)]
        [InlineData("noext", null, false)]
        public void GridTakesExistingImagesOnceRegardlessOfCase(string name, string existing, bool added)
        {
            // Creates empty files for both names, skipping the missing one; Distinct keeps a.png
            // from being written twice.
            foreach (string file in new[] { name, existing }.Where(n => n != null && n != "missing.png").Distinct())
                File.WriteAllText(Path.Combine(dir, file), "");
            // A row is added first only when the existing name differs from the added one, as with
            // A.PNG after a.png.
            if (existing != null && existing != name)
                app.Ui(() => F.AddItemsToGrid(new[] { Path.Combine(dir, existing) }));

            app.Ui(() => F.AddItemsToGrid(new[] { Path.Combine(dir, name) }));
            // Cases: a.png is added; A.PNG after a.png is not listed; text, missing and
            // extensionless files are not added.
            Assert.Equal(added, Column(Grid.Source).Contains(name));
        }

        [Theory]
        [InlineData(new[] { 1, 2 }, false, true)]
        [InlineData(new[] { 4, 5 }, true, false)]
        [InlineData(new[] { 1, 3 }, true, true)]
        [InlineData(new[] { 1, 2, 3, 4, 5 }, false, false)]
        public void SelectionMovesUpUnlessABlockAtTheTopAndDownUnlessABlockAtTheBottom(int[] rows, bool up, bool down)
        {
            // Five rows, a.png to e.png.
            app.Ui(() => F.AddItemsToGrid(Images("a.png", "b.png", "c.png", "d.png", "e.png")));
            app.Ui(() =>
            {
                // Each row is added to the selection.
                foreach (int row in rows)
                    Grid.Selection.SelectRow(row, true);
            });
            // Expected pairs: rows 1 and 2 at the top can only move down, rows 4 and 5 at the
            // bottom only up, rows 1 and 3 both ways, and all five neither.
            Assert.Equal(new[] { up, down }, app.Ui(() => new[] { Button("MoveUp").Enabled, Button("MoveDown").Enabled }));
        }
    }
}
