/*
 * Drives the running program's Express PDF pages end to end, each test in a fresh temporary folder
 * filled by PdfInputs. Run empties the grid, switches to the page, points the output folder at
 * that folder and adds the files. It then waits for page counts when the page shows range columns,
 * sets ranges and options, and invokes the page's nonpublic Act by reflection. It blocks on the
 * actor's AllItemsFinished event and returns the row statuses. Outputs are then opened with
 * iTextSharp or PdfPig to check text, sizes, outlines, permissions and embedded files. All window
 * work goes through app.Ui, and private controls are reached through F.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using iTextSharp.text.pdf;
using PdfDocument = UglyToad.PdfPig.PdfDocument;
using Xunit;

namespace brilaLio.Tests
{
    /// <summary>
    /// The PDF jobs of the nine Express pages, run as MainForm joins them: files go into the grid,
    /// the page's options are set, the page acts through its actor, and the output is opened.
    /// </summary>
    [Collection("App")]
    public class ExpressPdfTests : IDisposable
    {
        /// <summary>
        /// The one running program of the "App" collection, shared by every test; its main window
        /// keeps whatever state earlier tests left.
        /// </summary>
        private readonly AppFixture app;
        /// <summary>
        /// xUnit makes a new instance per test, so each test gets its own folder; Run makes it the
        /// output folder, so In finds inputs and outputs alike.
        /// </summary>
        private readonly string dir = PdfInputs.NewFolder();

        public ExpressPdfTests(AppFixture app)
        {
            this.app = app;
        }

        public void Dispose()
        {
            // Removes the folder with all inputs and outputs once the test ends, pass or fail.
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// DeclaredOnly plus the walk up BaseType is needed because a base class's private fields
        /// are not returned when asking the derived type; the most derived class declaring the name
        /// wins. A renamed control throws MissingFieldException naming it.
        /// </summary>
        static T F<T>(object o, string name)
        {
            for (var t = o.GetType(); t != null; t = t.BaseType)
            {
                var field = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (field != null)
                    return (T)field.GetValue(o);
            }
            throw new MissingFieldException(name);
        }

        string In(string name)
        {
            return Path.Combine(dir, name);
        }

        /// <summary>
        /// Switches to the page, puts the files in the grid, sets the rows' page ranges and the
        /// options and runs the page's Act; returns each row's status once the actor has finished.
        /// </summary>
        string[] Run(string pageName, string[] files, Action<SellanexRibbonPage> options = null, int[][] ranges = null)
        {
            // Only the reference is taken here; every read or write of the grid below goes through
            // app.Ui, WaitFor included.
            var grid = Global.Grid;
            var page = app.Ui(() => app.Form.GetPageByName(pageName));
            app.Ui(() =>
            {
                // Emptied first: a page with page ranges counts the pages of the rows it finds.
                grid.RemoveAll();
                app.Form.SwitchToPage(page);
                // The output drop-down is a private field of the form.
                var output = F<OutputFolderHistoryDropDown>(app.Form, "SetOutputFolder");
                // Read first: its first read loads the history, which resets the default.
                Assert.NotNull(output.DefaultOutputFolder);
                // Every page then writes its output beside the inputs, where the assertions look
                // for names such as a.Encrypted.pdf.
                output.DefaultOutputFolder = dir;
                app.Form.AddItemsToGrid(files);
            });
            // The grid counts each file's pages in the background before the ranges are set.
            if (page.IsColumnVisible(grid.From))
                app.WaitFor(() => Enumerable.Range(1, files.Length).All(i => Convert.ToInt32(grid.To.GetValueAt(i)) != 0));
            // The handler is added before Act runs, so a quick actor cannot finish unheard; the
            // event stays set, so the wait returns even if it came first.
            var done = new ManualResetEventSlim();
            EventHandler<ProcessItemEventArgs> finished = (sender, e) => done.Set();
            VirtualActor.AllItemsFinished += finished;
            try
            {
                app.Ui(() =>
                {
                    // Row i + 1 gets ranges[i], as rows holding files start at 1: for { {2,3},
                    // {2,4} } the first row gets From 2, To 3 and the second From 2, To 4. With
                    // null, the counted ranges stay.
                    for (int i = 0; ranges != null && i < ranges.Length; i++)
                    {
                        grid.From.SetValueAt(i + 1, ranges[i][0]);
                        grid.To.SetValueAt(i + 1, ranges[i][1]);
                    }
                    // Runs on the UI thread after the ranges, so the callback may set private
                    // controls of the page or form directly.
                    options?.Invoke(page);
                    // Act, as StartAction ends; StartAction first saves an action clip (another part's job).
                    typeof(SellanexRibbonPage).GetMethod("Act", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(page, null);
                });
                // A job that never reports all items finished fails the test after a minute
                // instead of hanging the collection.
                Assert.True(done.Wait(TimeSpan.FromSeconds(60)), "actor did not finish");
            }
            finally
            {
                // The event is static, so the handler is removed even on failure, keeping a later
                // test's actor from setting this done.
                VirtualActor.AllItemsFinished -= finished;
            }
            // One status per file row, 1 to RowsCount - 1 in grid order, so they line up with
            // files.
            return app.Ui(() => Enumerable.Range(1, grid.RowsCount - 1).Select(i => (string)grid.Status.GetValueAt(i)).ToArray());
        }

        static string[] Texts(string pdf)
        {
            // One string per page, in page order, compared whole by the assertions, such as "a
            // page 1".
            using (var doc = PdfDocument.Open(pdf))
                return doc.GetPages().Select(p => p.Text).ToArray();
        }

        /// <summary>
        /// The outline depth first, each entry as "title page".
        /// </summary>
        static string[] Outline(string pdf)
        {
            var list = new List<string>();
            Action<IList<System.util.INullValueDictionary<string, object>>> walk = null;
            walk = maps =>
            {
                // An entry without kids gives null, which ends the recursion there.
                foreach (var map in maps ?? new System.util.INullValueDictionary<string, object>[0])
                {
                    // The "Page" value starts with the page number, followed by the view's
                    // parameters; only the number is kept, so an entry to page 3 reads "Bookmark 3
                    // 3".
                    list.Add(map["Title"] + " " + ((string)map["Page"]).Split(' ')[0]);
                    walk((IList<System.util.INullValueDictionary<string, object>>)map["Kids"]);
                }
            };
            var reader = new PdfReader(pdf);
            // Without an outline the walk adds nothing, giving the empty arrays the theories
            // expect.
            walk(SimpleBookmark.GetBookmark(reader));
            reader.Close();
            return list.ToArray();
        }

        void Bookmark(bool on)
        {
            // Called from an options callback, so it already runs on the UI thread.
            F<Elegant.Ui.CheckBox>(app.Form, "Bookmark").Checked = on;
        }

        [Fact]
        public void ImageToPdfMakesAPagePerImageAndPerTiffFrame()
        {
            var files = new[] {
                PdfInputs.Image(In("photo.jpg"), ImageFormat.Jpeg, 40, 30), PdfInputs.Image(In("shot.png"), ImageFormat.Png, 20, 50),
                PdfInputs.Image(In("icon.bmp"), ImageFormat.Bmp, 16, 16), PdfInputs.Tiff(In("scan.tif"), new Size(30, 20), new Size(11, 17)) };

            Assert.Equal(new[] { "Done", "Done", "Done", "Done" }, Run("ImageToPdfPage", files));

            // Each output's page sizes as "WxH", pages joined by spaces; the TIFF's two frames
            // read "30x20 11x17", the images' pixel sizes.
            Func<string, string> sizes = name =>
            {
                var reader = new PdfReader(In(name));
                var text = string.Join(" ", Enumerable.Range(1, reader.NumberOfPages).Select(i => reader.GetPageSize(i)).Select(r => r.Width + "x" + r.Height));
                reader.Close();
                return text;
            };
            Assert.Equal(new[] { "40x30", "20x50", "16x16", "30x20 11x17" }, new[] { "photo.pdf", "shot.pdf", "icon.pdf", "scan.pdf" }.Select(sizes));
        }

        [Fact]
        public void EncryptSetsThePasswordsAndPermissions()
        {
            string pdf = PdfInputs.Pdf(In("a.pdf"), 2);

            Assert.Equal(new[] { "Done" }, Run("EncryptPage", new[] { pdf }, page =>
            {
                // Set explicitly, since the shared window may still show the certificate choice of
                // another test.
                F<Elegant.Ui.RadioButton>(page, "PasswordSecurity").Checked = true;
                F<Elegant.Ui.TextBox>(page, "OwnerPassword").Text = F<Elegant.Ui.TextBox>(page, "ConfirmOwnerPassword").Text = "owner";
                F<Elegant.Ui.TextBox>(page, "OpenPassword").Text = "user";
                F<Elegant.Ui.CheckBox>(page, "CopyContentPermission").Checked = true;
                // Index 2 of each is AllowPrinting and AllowAssembly | AllowFillIn, as the
                // permission theory below shows.
                F<Elegant.Ui.ComboBox>(page, "PrintingPermission").SelectedIndex = 2;
                F<Elegant.Ui.ComboBox>(page, "EditingPermission").SelectedIndex = 2;
            }));

            string output = In("a.Encrypted.pdf");
            // iTextSharp's bad-password exception is an IOException, so ThrowsAny catches opening
            // without a password.
            Assert.ThrowsAny<IOException>(() => new PdfReader(output));
            var reader = new PdfReader(output, "user");
            Assert.False(reader.IsOpenedWithFullPermissions);
            // 0xF3C keeps only the values 4, 8, 16, 32, 256, 512, 1024 and 2048, the bits iText's
            // permission constants use, so other bits the reader reports stay out of the
            // comparison.
            Assert.Equal(PdfWriter.AllowCopy | PdfWriter.AllowScreenReaders | PdfWriter.AllowPrinting | PdfWriter.AllowAssembly | PdfWriter.AllowFillIn, reader.Permissions & 0xF3C);
            reader.Close();
            reader = new PdfReader(output, "owner");
            Assert.True(reader.IsOpenedWithFullPermissions);
            reader.Close();
        }

        /// <summary>
        /// Each printing and editing choice of the page, and copying (which takes the screen reader
        /// along), gives iText's permission bits.
        /// </summary>
        [Theory]
        [InlineData(0, 0, false, 0)]
        [InlineData(1, 0, false, PdfWriter.AllowDegradedPrinting)]
        [InlineData(2, 0, false, PdfWriter.AllowPrinting)]
        [InlineData(0, 1, false, PdfWriter.AllowAssembly)]
        [InlineData(0, 2, false, PdfWriter.AllowAssembly | PdfWriter.AllowFillIn)]
        [InlineData(0, 3, false, PdfWriter.AllowAssembly | PdfWriter.AllowFillIn | PdfWriter.AllowModifyAnnotations)]
        [InlineData(0, 4, false, PdfWriter.AllowAssembly | PdfWriter.AllowFillIn | PdfWriter.AllowModifyAnnotations | PdfWriter.AllowModifyContents)]
        [InlineData(0, 0, true, PdfWriter.AllowCopy | PdfWriter.AllowScreenReaders)]
        public void EncryptPagePermissionsAreITextBits(int printing, int editing, bool copy, int bits)
        {
            // Only reads what the page builds from its controls; no job runs, so no file is
            // needed.
            int permissions = app.Ui(() =>
            {
                var page = app.Form.GetPageByName("EncryptPage");
                app.Form.SwitchToPage(page);
                // Both are cleared first because copy takes the screen reader along and an earlier
                // case may have left either ticked; copy = false must then yield neither bit.
                F<Elegant.Ui.CheckBox>(page, "CopyContentPermission").Checked = false;
                F<Elegant.Ui.CheckBox>(page, "ScreenReaderPermission").Checked = false;
                F<Elegant.Ui.CheckBox>(page, "CopyContentPermission").Checked = copy;
                F<Elegant.Ui.ComboBox>(page, "PrintingPermission").SelectedIndex = printing;
                F<Elegant.Ui.ComboBox>(page, "EditingPermission").SelectedIndex = editing;
                var option = (EncryptOption)page.GetType().GetProperty("PageOption", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page);
                return option.Permission.Permissions;
            });
            Assert.Equal(bits, permissions);
        }

        /// <summary>
        /// Only the owner password decrypts: the open password and a wrong one fail the row.
        /// </summary>
        [Theory]
        [InlineData("owner", "Done")]
        [InlineData("user", "Error")]
        [InlineData("wrong", "Error")]
        public void DecryptNeedsTheOwnerPassword(string password, string status)
        {
            string pdf = PdfInputs.Encrypted(PdfInputs.Pdf(In("a.pdf"), 2), In("locked.pdf"));

            Assert.Equal(new[] { status }, Run("DecryptPage", new[] { pdf }, page =>
            {
                F<Elegant.Ui.RadioButton>(page, "PasswordSecurity").Checked = true;
                F<Elegant.Ui.TextBox>(page, "OwnerPassword").Text = password;
            }));
            // An Error row leaves no decrypted file to check.
            if (status == "Done")
            {
                Assert.False(new PdfReader(In("locked.Decrypted.pdf")).IsEncrypted());
                Assert.Equal(new[] { "a page 1", "a page 2" }, Texts(In("locked.Decrypted.pdf")));
            }
        }

        /// <summary>
        /// A certificate of the user's store, picked as the drop-down's default, encrypts a PDF for
        /// itself and decrypts it again.
        /// </summary>
        [Fact]
        public void EncryptAndDecryptWithACertificateOfTheStore()
        {
            // The GUID keeps the subject unique, so the drop-down default can match only this
            // certificate.
            string subject = "CN=brilaLio Test " + Guid.NewGuid().ToString("N"), pfx = In("me.pfx");
            File.WriteAllBytes(pfx, PdfInputs.Pfx(subject));
            // Mono's X509Store.Add keeps no private key; its certmgr does.
            var certmgr = Process.Start(new ProcessStartInfo("certmgr", "-add -c -p pw My " + pfx) { UseShellExecute = false, RedirectStandardOutput = true });
            // Reading the output to its end before WaitForExit keeps certmgr from blocking on a
            // full pipe.
            certmgr.StandardOutput.ReadToEnd();
            certmgr.WaitForExit();
            // The program reads the store once; it is read again here, as after a restart.
            typeof(SystemCertificateStore).GetField("systemCerts", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            try
            {
                Action<SellanexRibbonPage> byCertificate = page =>
                {
                    F<Elegant.Ui.RadioButton>(page, "PasswordSecurity").Checked = false;
                    F<Elegant.Ui.RadioButton>(page, "CertificateSecurity").Checked = true;
                    Global.Certificate.DefaultCertificate = new CertificateDropDownItem(Global.Certificate, subject, Global.Certificate.CertificateItem_Click);
                    // A certificate not found stops the test here rather than as a failed row.
                    Assert.True(Global.Certificate.IsValid);
                };
                Assert.Equal(new[] { "Done" }, Run("EncryptPage", new[] { PdfInputs.Pdf(In("a.pdf"), 2) }, byCertificate));
                // "/Adobe.PubSec" is the filter of PDF public-key security, so the file was
                // encrypted by certificate, not password.
                Assert.Contains("/Adobe.PubSec", File.ReadAllText(In("a.Encrypted.pdf")));

                // The same callback picks the same certificate, whose private key opens the file
                // just written.
                Assert.Equal(new[] { "Done" }, Run("DecryptPage", new[] { In("a.Encrypted.pdf") }, byCertificate));
                Assert.False(new PdfReader(In("a.Encrypted.Decrypted.pdf")).IsEncrypted());
                Assert.Equal(new[] { "a page 1", "a page 2" }, Texts(In("a.Encrypted.Decrypted.pdf")));
            }
            finally
            {
                // Removed by loading it again from the pfx, pass or fail, so the user's store
                // gathers no test certificates.
                var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
                store.Open(OpenFlags.ReadWrite);
                store.Remove(new X509Certificate2(pfx, "pw"));
                store.Close();
            }
        }

        /// <summary>
        /// The rows' ranges follow each other in the rows' order; with bookmarks, those in range
        /// are shifted to their new pages (a kid of a dropped one moves up, a named destination
        /// is resolved) and a file without any gets one named after it.
        /// </summary>
        [Theory]
        [InlineData(false, new string[0])]
        [InlineData(true, new[] { "b 1", "Kid 2 3", "Bookmark 2 3", "Bookmark 3 4", "Bookmark 4 5" })]
        public void MergeJoinsTheRowsRanges(bool bookmarks, string[] outline)
        {
            var files = new[] { PdfInputs.Pdf(In("b.pdf"), 3, false), PdfInputs.Pdf(In("a.pdf"), 4) };

            // b 2-3 become merged pages 1-2, a 2-4 pages 3-5. With bookmarks b gets "b" at 1; a's
            // "Bookmark 1" is out of range, so "Kid 2" moves up to page 3, and Bookmarks 2 to 4 go
            // to 3, 4 and 5.
            Assert.Equal(new[] { "Done", "Done" }, Run("MergePage", files, page => Bookmark(bookmarks), new[] { new[] { 2, 3 }, new[] { 2, 4 } }));

            // Single fails unless exactly one file starting with "Merged" was written.
            string merged = Directory.GetFiles(dir, "Merged*.pdf").Single();
            Assert.Equal(new[] { "b page 2", "b page 3", "a page 2", "a page 3", "a page 4" }, Texts(merged));
            Assert.Equal(outline, Outline(merged));
        }

        /// <summary>
        /// Each row gives a file of its range; with bookmarks the outline is cut to the range and
        /// shifted, and a row of the whole file is a plain copy.
        /// </summary>
        [Theory]
        [InlineData(false, new string[0], new string[0])]
        [InlineData(true, new[] { "Bookmark 1 1", "Kid 2 2", "Bookmark 2 2" }, new[] { "Kid 2 1", "Bookmark 2 1", "Bookmark 3 2" })]
        public void SplitWritesTheRowsRanges(bool bookmarks, string[] first, string[] second)
        {
            string pdf = PdfInputs.Pdf(In("a.pdf"), 4);

            Assert.Equal(new[] { "Done", "Done", "Done" }, Run("SplitPage", new[] { pdf, pdf, pdf }, page => Bookmark(bookmarks), new[] { new[] { 1, 2 }, new[] { 2, 3 }, new[] { 1, 4 } }));

            // Destination holds each row's output name relative to the output folder.
            var parts = app.Ui(() => Enumerable.Range(1, 3).Select(i => In((string)Global.Grid.Destination.GetValueAt(i))).ToArray());
            Assert.Equal(new[] { "a page 1", "a page 2" }, Texts(parts[0]));
            Assert.Equal(new[] { "a page 2", "a page 3" }, Texts(parts[1]));
            Assert.Equal(first, Outline(parts[0]));
            // For 2-3, "Bookmark 1" drops out, "Kid 2" and "Bookmark 2" go to page 1 and "Bookmark
            // 3" to page 2.
            Assert.Equal(second, Outline(parts[1]));
            Assert.Equal(4, Texts(parts[2]).Length);
            // With bookmarks the whole-file row must equal the input byte for byte; without, its
            // bytes must differ.
            Assert.Equal(bookmarks, File.ReadAllBytes(parts[2]).SequenceEqual(File.ReadAllBytes(pdf)));
        }

        /// <summary>
        /// A backward range is copied last page first and counts as many pages.
        /// </summary>
        [Fact]
        public void MergeTakesABackwardRangeInItsOrder()
        {
            var files = new[] { PdfInputs.Pdf(In("b.pdf"), 3, false), PdfInputs.Pdf(In("a.pdf"), 2, false) };

            // Ranges 3-2 and 2-1 give four pages: b 3, b 2, a 2, a 1.
            Assert.Equal(new[] { "Done", "Done" }, Run("MergePage", files, page => Bookmark(false), new[] { new[] { 3, 2 }, new[] { 2, 1 } }));

            Assert.Equal(new[] { "b page 3", "b page 2", "a page 2", "a page 1" }, Texts(Directory.GetFiles(dir, "Merged*.pdf").Single()));
        }

        [Fact]
        public void BurstWritesAPdfPerPage()
        {
            // A longer page file left from an earlier burst is replaced, not written over.
            PdfInputs.Pdf(In("b.Page1.pdf"), 40);
            Assert.Equal(new[] { "Done" }, Run("BurstPage", new[] { PdfInputs.Pdf(In("b.pdf"), 3) }));

            // Single requires each b.PageN.pdf to hold exactly one page.
            Assert.Equal(new[] { "b page 1", "b page 2", "b page 3" }, Enumerable.Range(1, 3).Select(i => Texts(In("b.Page" + i + ".pdf")).Single()));
        }

        [Fact]
        public void GrabTextWritesATextFilePerPdfInTheOutputFolder()
        {
            Assert.Equal(new[] { "Done", "Done" }, Run("GrabTextPage", new[] { PdfInputs.Pdf(In("a.pdf"), 2), PdfInputs.Pdf(In("b.pdf"), 1) }));

            Assert.Contains("a page 2", File.ReadAllText(In("a.txt")));
            Assert.Contains("b page 1", File.ReadAllText(In("b.txt")));
        }

        [Fact]
        public void AddAttachmentsEmbedsTheGalleryFiles()
        {
            File.WriteAllText(In("notes.txt"), "some notes");
            File.WriteAllText(In("data.csv"), "1,2");

            Assert.Equal(new[] { "Done" }, Run("AddAttachmentPage", new[] { PdfInputs.Pdf(In("a.pdf"), 1) }, page =>
            {
                var gallery = F<AttachmentGallery>(page, "AttachmentGallery");
                // The shared window's gallery may hold files of another test, so it is emptied and
                // these two are the only attachments.
                gallery.Items.Clear();
                gallery.AddFile(In("notes.txt"));
                gallery.AddFile(In("data.csv"));
            }));

            using (var doc = PdfDocument.Open(In("a.Attached.pdf")))
            {
                Assert.True(doc.Advanced.TryGetEmbeddedFiles(out var files));
                // Sorted because the order of embedded files is not asserted.
                Assert.Equal(new[] { "data.csv:1,2", "notes.txt:some notes" },
                    files.Select(f => f.Name + ":" + System.Text.Encoding.ASCII.GetString(f.Bytes.ToArray())).OrderBy(s => s));
            }
        }

        [Fact]
        public void GrabAttachmentsWritesAFolderPerPdf()
        {
            // Each embedded file holds its own name, so a grabbed file's text equals its name.
            var files = new[] { PdfInputs.Pdf(In("a.pdf"), 1, false, "notes.txt", "data.csv"), PdfInputs.Pdf(In("b.pdf"), 1, false, "b.txt") };

            Assert.Equal(new[] { "Done", "Done" }, Run("GrabAttachmentPage", files));

            // Single fails unless each PDF got exactly one folder named "GrabbedAttachmentsFrom",
            // its name and a dot.
            Func<string, string[]> grabbed = name => Directory.GetFiles(Directory.GetDirectories(dir, "GrabbedAttachmentsFrom" + name + ".*").Single())
                .Select(f => Path.GetFileName(f) + ":" + File.ReadAllText(f)).OrderBy(s => s).ToArray();
            Assert.Equal(new[] { "data.csv:data.csv", "notes.txt:notes.txt" }, grabbed("a"));
            Assert.Equal(new[] { "b.txt:b.txt" }, grabbed("b"));
        }
    }
}
