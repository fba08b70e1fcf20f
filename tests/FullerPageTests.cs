/*
 * Drives the running main window through the shared AppFixture to check the fuller pages end to
 * end, reaching private controls by reflection and touching them only on the UI thread. Each test
 * builds its inputs in its own temporary folder and calls Open, which selects the ribbon page,
 * refills the grid and points the output folder at that folder. The test then sets the page's
 * controls, or imports an action clip, and calls Run, which starts the action and waits for
 * VirtualActor's all-finished event. Results are read back from the written files with PdfPig,
 * iTextSharp or the raw bytes, and Dest finds each output through the grid's Destination column.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using UglyToad.PdfPig;
using Xunit;
using iText = iTextSharp.text;
using iTextPdf = iTextSharp.text.pdf;

namespace brilaLio.Tests
{
    /// <summary>
    /// The fuller version's pages (text to PDF, text and image watermarks, sign, upload) as the
    /// ribbon joins them: each job runs through its page's own actor on files in the main grid.
    /// </summary>
    [Collection("App")]
    public class FullerPageTests
    {
        /// <summary>
        /// The one window every test of the "App" collection shares; all control access goes
        /// through its Ui and WaitFor helpers.
        /// </summary>
        private readonly AppFixture app;
        /// <summary>
        /// xUnit builds a new instance for each test, so every test writes its inputs and outputs
        /// into a fresh GUID-named folder.
        /// </summary>
        private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "fuller-" + Guid.NewGuid().ToString("N"))).FullName;

        /// <summary>
        /// xUnit passes in the collection's fixture, so no test starts a second copy of the
        /// program.
        /// </summary>
        public FullerPageTests(AppFixture app)
        {
            this.app = app;
        }

        /// <summary>
        /// Reads an instance field by name, public or not, from the owner's runtime type or any of
        /// its base types.
        /// </summary>
        private static T F<T>(object owner, string name)
        {
            // Walks up the hierarchy because GetField with NonPublic does not return private
            // fields declared on a base class; a field declared on a base page is still found when
            // owner is a derived page.
            for (Type t = owner.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo field = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null)
                    return (T)field.GetValue(owner);
            }
            // Reached only when no type in the chain declares the field, so a renamed control
            // fails the test here rather than with a null reference later.
            throw new MissingFieldException(owner.GetType().Name, name);
        }

        /// <summary>
        /// Picks the page on the ribbon, empties the grid, adds the files and sets the output folder.
        /// </summary>
        private T Open<T>(string outputFolder, params string[] files) where T : SellanexRibbonPage
        {
            // All setup runs in one UI-thread call, so no other event can slip in between picking
            // the page, refilling the grid and setting the folder.
            T page = app.Ui(() =>
            {
                // Single throws unless exactly one ribbon page of the requested type is on the
                // form.
                T tab = app.Form.TabPages.OfType<T>().Single();
                ((Elegant.Ui.Ribbon)tab.Parent).CurrentTabPage = tab;
                // Clears rows left by an earlier test, so row 1 is always the first file passed
                // here.
                app.Form.DataGrid.RemoveAll();
                // Rows are added in argument order, so row n holds files[n-1].
                app.Form.AddItemsToGrid(files);
                // The drop-down is a private field of the form named SetOutputFolder.
                var outputFolders = F<OutputFolderHistoryDropDown>(app.Form, "SetOutputFolder");
                // Read first: the history, loaded on first use, would take the place of a folder set before.
                Assert.NotNull(outputFolders.DefaultOutputFolder);
                // Dest combines the form's DefaultOutputFolder with each row's destination name,
                // so this value decides where results are looked for.
                outputFolders.DefaultOutputFolder = outputFolder;
                return tab;
            });
            // The page count of each PDF is filled into the From/To cells in the background.
            if (app.Ui(() => page.IsColumnVisible(app.Form.DataGrid.To)))
                app.WaitFor(() => Enumerable.Range(1, files.Length).All(row => (int)app.Form.DataGrid.To.GetValueAt(row) > 0));
            // The page is returned only after every added row's To cell holds a positive page
            // count, when the page shows that column; with no files the range is empty and the
            // wait ends at once.
            return page;
        }

        /// <summary>
        /// Starts the page's action as the Start button does and waits for its actor to finish.
        /// </summary>
        private ActionReport Run(SellanexRibbonPage page)
        {
            // Stays null until the actor raises AllItemsFinished, which is what the wait below
            // looks for.
            ActionReport report = null;
            // Gathers the messages of failed items, so a failing run shows its causes in the
            // assertion message.
            string errors = string.Empty;
            EventHandler<ProcessItemEventArgs> finished = (s, e) => report = e.Report;
            // Items finishing without an exception add nothing, because the null-conditional
            // yields null and concatenating null adds no text.
            EventHandler<ProcessItemEventArgs> failed = (s, e) => errors += e.Exception?.Message;
            // The events are static, so the handlers are removed in finally; otherwise they would
            // keep running during later tests and record stale reports.
            VirtualActor.AllItemsFinished += finished;
            VirtualActor.ItemFinished += failed;
            try
            {
                // A page that refuses to start fails here at once, instead of by the 60-second
                // timeout.
                Assert.True(app.Ui(() => page.ReadyToAct));
                app.Ui(() => page.StartAction());
                // Both conditions are needed: the report can be set while the form still reports
                // itself busy.
                app.WaitFor(() => report != null && !app.Form.IsBusy);
            }
            finally
            {
                VirtualActor.AllItemsFinished -= finished;
                VirtualActor.ItemFinished -= failed;
            }
            // The test passes only if no item ended in error; the collected messages explain any
            // failure.
            Assert.True(report.ErrorItemsCount == 0, errors);
            return report;
        }

        /// <summary>
        /// Writes an A4 PDF with the given number of pages, each carrying only the paragraph "Page
        /// i", so tests can tell the pages apart by their text.
        /// </summary>
        private string Pdf(string name, int pages)
        {
            string path = Path.Combine(dir, name);
            var document = new iText.Document(iText.PageSize.A4);
            iTextPdf.PdfWriter.GetInstance(document, new FileStream(path, FileMode.Create));
            document.Open();
            for (int i = 1; i <= pages; i++)
            {
                // Calling NewPage before each paragraph gives exactly the requested count, because
                // iText skips a new page on a page that is still empty.
                document.NewPage();
                document.Add(new iText.Paragraph("Page " + i));
            }
            document.Close();
            return path;
        }

        private string Dest(int row)
        {
            // Reads the destination name on the UI thread and resolves it against the output
            // folder set by Open.
            return app.Ui(() => Path.Combine(app.Form.DefaultOutputFolder, (string)app.Form.DataGrid.Destination.GetValueAt(row)));
        }

        [Fact]
        public void TextToPdfLaysTheTextOutInTheChosenFormatFontSizeAndColour()
        {
            // Two lines of text; the test later looks for the word of the second line on the first
            // page.
            string text = Path.Combine(dir, "notes.txt");
            File.WriteAllText(text, "First paragraph\r\nSecond paragraph");
            var page = Open<TextToPdfPage>(dir, text);
            app.Ui(() =>
            {
                // A colour picked before in the gallery (black, the first swatch) gives way to the clip's.
                var colours = F<System.Windows.Forms.Control>(F<FontColorGallery>(page, "FontColor"), "colorPanel");
                // OnMouseClick is protected, so it is called through reflection; the event
                // arguments put a single left click at x=3, y=3 inside the gallery's colour panel.
                typeof(System.Windows.Forms.Control).GetMethod("OnMouseClick", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(colours, new object[] { new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, 3, 3, 0) });
                // The options come from a clip, as applying one sets them.
                XmlDocument doc;
                // The clip is filled from the page's current settings; doc receives the
                // XmlDocument that owns the node.
                XmlElement clip = SellanexActionClip.CreateActionClipNode(out doc);
                // The format settings sit in the clip's first FormatInfo element, which is changed
                // before the clip is applied.
                var format = (XmlElement)clip.GetElementsByTagName("FormatInfo")[0];
                format.SetAttribute("PageFormat", "A5");
                format.SetAttribute("FontFamily", "DejaVu Serif");
                format.SetAttribute("FontSize", "20");
                format.SetAttribute("FontColor", "#FF0000");
                // Importing applies every attribute of the clip to the page's controls, overriding
                // the swatch clicked above.
                page.ImportActionClip(clip);
            });

            ActionReport report = Run(page);

            Assert.Equal(1, report.DoneItemsCount);
            using (var pdf = PdfDocument.Open(Dest(1)))
            {
                var first = pdf.GetPage(1);
                // A5 is 148 × 210 mm, which is about 420 × 595 points; precision 0 compares to the
                // nearest point.
                Assert.Equal(420, first.Width, 0);
                Assert.Equal(595, first.Height, 0);
                Assert.Contains("Second", first.GetWords().Select(w => w.Text));
                var letter = first.Letters.First();
                // Embedded subset fonts carry a six-letter prefix and a plus sign before the
                // family name, so only the end of the name is compared.
                Assert.EndsWith("+DejaVu Serif", letter.FontName);
                Assert.Equal(20, letter.PointSize, 0);
                // Red #FF0000 appears in PdfPig as RGB components 1, 0, 0 on the 0 to 1 scale.
                Assert.Equal("RGB: (1, 0, 0)", letter.Color.ToString());
            }

            // A size box left empty gives the default size.
            app.Ui(() => F<FontSizeComboBox>(page, "FontSize").Text = string.Empty);
            // Runs the same row again, so Dest(1) below opens the new output written to the same
            // path.
            Run(page);
            using (var pdf = PdfDocument.Open(Dest(1)))
                Assert.Equal(12, pdf.GetPage(1).Letters.First().PointSize, 0);
        }

        [Fact]
        public void TextWatermarkStampsTheTextOnTheGridsPageRange()
        {
            // Three pages, so a range can be checked to leave one page unstamped.
            string source = Pdf("report.pdf", 3);
            var page = Open<TextWatermarkPage>(dir, source);
            app.Ui(() =>
            {
                // The watermark text; its letters are looked for in each page's text below.
                F<HoverSelectionTextBox>(page, "WaterString").Text = "DRAFT";
                // An empty size box stamps at the default size.
                F<FontSizeComboBox>(page, "FontSize").Text = string.Empty;
                // A range may run backwards.
                app.Form.DataGrid.From.SetValueAt(1, 3);
                // From 3 to 2 covers pages 2 and 3 only, which the assertions below check page by
                // page.
                app.Form.DataGrid.To.SetValueAt(1, 2);
            });

            ActionReport report = Run(page);

            Assert.Equal(1, report.DoneItemsCount);
            using (var pdf = PdfDocument.Open(Dest(1)))
            {
                Assert.DoesNotContain("DRAFT", pdf.GetPage(1).Text);
                Assert.Contains("DRAFT", pdf.GetPage(2).Text);
                Assert.Contains("DRAFT", pdf.GetPage(3).Text);
                // The size is measured on the mark's first letter, because the page's own text
                // uses a different size.
                Assert.Equal(12, pdf.GetPage(2).Letters.First(letter => letter.Value == "D").PointSize, 0);
            }
        }

        [Fact]
        public void ImageWatermarkStampsTheGallerysImageScaledOnTheGridsPageRange()
        {
            // Two pages: the range below stamps only the first.
            string source = Pdf("memo.pdf", 2);
            string png = Path.Combine(dir, "stamp.png");
            // A blank 64 × 32 bitmap is enough, because the test checks only the image's size and
            // position.
            using (var bitmap = new System.Drawing.Bitmap(64, 32))
                bitmap.Save(png, System.Drawing.Imaging.ImageFormat.Png);
            var page = Open<ImageWatermarkPage>(dir, source);
            int width = app.Ui(() =>
            {
                // To = 1 limits the range to page 1, so page 2 must come out without an image.
                app.Form.DataGrid.To.SetValueAt(1, 1);
                var gallery = F<WatermarkImagesGallery>(page, "WatermarkImages");
                // A new image is copied among the recently used ones, which the next start lists.
                gallery.SetSelectedImage(png);
                // Each gallery item keeps the path of its image in Data; after selection this is
                // the copy, not the file written above.
                string copy = (string)((Elegant.Ui.GalleryItem)gallery.SelectedItem).Data;
                // The trailing separator is appended because the helper's folder path ends with
                // one.
                Assert.Equal(Helper.RecentWatermarkImagesDir, Path.GetDirectoryName(copy) + Path.DirectorySeparatorChar);
                // Rebuilds the shared item list from disk, as a start of the program would, before
                // a new gallery is built from it.
                WatermarkImagesGallery.GenerateItems();
                Assert.Contains(copy, new WatermarkImagesGallery(page).Items.Cast<Elegant.Ui.GalleryItem>().Select(item => (string)item.Data));
                // With scale index 2 the test expects the stamped image to have half the selected
                // image's width in samples.
                F<ImageScaleDropDown>(page, "imageScaleDropDown").SelectedScaleIndex = 2;
                // LowerRight is expected to put the image in the right half and the lower half of
                // the page.
                F<LayoutGallery>(page, "LayoutGallery").SelectedLayout = SellanexLayout.CreateLayout(SellanexLayoutKind.LowerRight);
                return gallery.SelectedImage.Width;
            });

            ActionReport report = Run(page);

            Assert.Equal(1, report.DoneItemsCount);
            using (var pdf = PdfDocument.Open(Dest(1)))
            {
                var image = pdf.GetPage(1).GetImages().Single();
                Assert.Equal(width / 2, image.WidthInSamples);
                // PDF coordinates start at the lower left, so on A4 (595 × 842 points) Left > 297
                // means the right half and Top < 421 means the lower half.
                Assert.True(image.Bounds.Left > 595 / 2 && image.Bounds.Top < 842 / 2);
                Assert.Empty(pdf.GetPage(2).GetImages());
            }
        }

        [Fact]
        public void SignSignsWithTheCertificatePickedFromTheDropDown()
        {
            // Returns the subject string, which identifies the certificate among the drop-down's
            // items.
            string subject = AddCertificate("Fuller Signer");
            string source = Pdf("contract.pdf", 1);
            // Kept to prove that signing writes a new file and leaves the source byte for byte
            // unchanged.
            byte[] original = File.ReadAllBytes(source);
            // The output goes to the source's own folder.
            var page = Open<SignPage>(dir, source);
            app.Ui(() =>
            {
                // The certificate drop-down is global and shared by the pages, not a field of the
                // sign page.
                CertificateDropDown certificates = Global.Certificate;
                // Rebuilds the items from the store, which AddCertificate has just changed and
                // whose cache it has cleared.
                certificates.RefreshMenuItems();
                var button = certificates.DropDownMenuItems.OfType<Elegant.Ui.ToggleButton>().Single(b => ((CertificateDropDownItem)b.Tag).CertificateName == subject);
                // Calls the click handler directly with the chosen item as sender, as a user's
                // click would.
                certificates.CertificateItem_Click(button, EventArgs.Empty);
                F<Elegant.Ui.CheckBox>(page, "VisibleSignature").Checked = true;
                F<Elegant.Ui.TextBox>(page, "Reason").Text = "Approval";
                F<Elegant.Ui.TextBox>(page, "Location").Text = "Hanoi";
                F<Elegant.Ui.TextBox>(page, "Title").Text = "Signed contract";
                // Index 1 is the certify level whose mark the raw output is searched for below.
                F<Elegant.Ui.ComboBox>(page, "CertifyLevel").SelectedIndex = 1;
                // A clip brings the certify level back.
                XmlDocument doc;
                // The clip records index 1; resetting to 0 before importing shows that the value
                // is brought back from the clip.
                XmlElement clip = SellanexActionClip.CreateActionClipNode(out doc);
                F<Elegant.Ui.ComboBox>(page, "CertifyLevel").SelectedIndex = 0;
                page.ImportActionClip(clip);
                Assert.Equal(1, F<Elegant.Ui.ComboBox>(page, "CertifyLevel").SelectedIndex);
            });

            ActionReport report = Run(page);

            Assert.Equal(1, report.DoneItemsCount);
            Assert.Equal(original, File.ReadAllBytes(source));
            // iTextSharp reads the signature fields and document info of the signed output.
            var reader = new iTextPdf.PdfReader(Dest(1));
            var fields = reader.AcroFields;
            // Single makes sure exactly one signature was added.
            string name = fields.GetSignatureNames().Single();
            var signature = fields.VerifySignature(name);
            // Verify checks that the signed bytes still match the signature's digest.
            Assert.True(signature.Verify());
            Assert.Equal("Approval", signature.Reason);
            Assert.Equal("Hanoi", signature.Location);
            Assert.Equal("Signed contract", reader.Info["Title"]);
            reader.Close();
            // The dictionaries are looked for as text in the file's bytes; ASCII keeps the
            // byte-to-character mapping one to one.
            string raw = System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(Dest(1)));
            // The certify level picked at index 1 is expected as P 1 in the signature's transform
            // parameters.
            Assert.Contains("/TransformParams<</P 1/", raw);
            // The visible signature's rectangle as written into the output.
            Assert.Contains("/Rect[100 100 250 150]", raw);
        }

        /// <summary>
        /// Makes a self-signed certificate with its key in a PFX file, imports it into the user's
        /// store and returns its subject; the program reads the store once, so its cache is dropped
        /// as a restart would.
        /// </summary>
        private string AddCertificate(string name)
        {
            // The PKCS#12 bytes are protected with "pw", the password used both by certmgr and by
            // the X509Certificate2 load below.
            byte[] pkcs12 = PdfInputs.Pfx("CN=" + name);
            string pfx = Path.Combine(dir, name + ".pfx");
            File.WriteAllBytes(pfx, pkcs12);

            // Mono keeps the user's store under ~/.config/.mono: the key goes in through certmgr,
            // then the certificate through the store, so this process reads it again with its key.
            var import = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("certmgr", "-importKey -c -p pw My \"" + pfx + "\"") { UseShellExecute = false, RedirectStandardOutput = true });
            import.StandardOutput.ReadToEnd();
            import.WaitForExit();
            // The inner object loads the certificate with its key; the outer one is rebuilt from
            // RawData, so only the public certificate goes into the store, and the key comes from
            // the certmgr import.
            var cert2 = new X509Certificate2(new X509Certificate2(pkcs12, "pw").RawData);
            var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadWrite);
            store.Add(cert2);
            store.Close();
            // Clears the program's static certificate cache by reflection, so the next read of the
            // store sees the new certificate.
            typeof(SystemCertificateStore).GetField("systemCerts", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            // Subject is in "CN=..." form, as passed to PdfInputs.Pfx.
            return cert2.Subject;
        }

        [Fact]
        public void UploadPutsTheGridsFilesIntoTheFolderMadeAndPickedOnTheService()
        {
            // Creates cloud/Documents but keeps the path of cloud, so the service starts with one
            // folder, Documents.
            string cloud = Directory.CreateDirectory(Path.Combine(dir, "cloud", "Documents")).Parent.FullName;
            // With this variable pointing at cloud, the upload is expected to land in
            // cloud/Papers, as checked after the run.
            Environment.SetEnvironmentVariable("BRILALIO_SKYDRIVE_FOLDER", cloud);
            string source = Pdf("upload.pdf", 1);
            var page = Open<UploadPage>(dir, source);
            var selector = app.Ui(() =>
            {
                F<TextBoxWithValidator>(page, "Username").Text = "user@example.com";
                F<TextBoxWithValidator>(page, "Password").Text = "secret";
                // The click opens the folder selector, which the page keeps in its folderSelector
                // field.
                F<Elegant.Ui.Button>(page, "SelectFolder").PerformClick();
                return F<CloudServiceFolderSelector>(page, "folderSelector");
            });
            // Only the field is read here; its items are read later inside WaitFor, which runs on
            // the UI thread.
            var folders = F<BrightIdeasSoftware.ObjectListView>(selector, "folderList");
            // The search box turns on once the selector has finished loading the folder list.
            app.WaitFor(() => F<Elegant.Ui.TextBox>(selector, "searchTextBox").Enabled);
            app.Ui(() =>
            {
                // The text in the search box becomes the name of the folder the next button makes.
                F<Elegant.Ui.TextBox>(selector, "searchTextBox").Text = "Papers";
                F<Elegant.Ui.Button>(selector, "makeNewFolderButton").PerformClick();
            });
            // Two items means the existing Documents folder plus the new Papers one, and reload
            // turns back on when the refresh is done.
            app.WaitFor(() => F<Elegant.Ui.Button>(selector, "reload").Enabled && folders.Items.Count == 2);
            app.Ui(() => folders.SelectedIndex = folders.Items.Cast<System.Windows.Forms.ListViewItem>().Single(item => item.Text == "Papers").Index);
            // OK is waited for because it turns on only once a folder is selected.
            app.WaitFor(() => F<Elegant.Ui.Button>(selector, "okButton").Enabled);
            app.Ui(() => F<Elegant.Ui.Button>(selector, "okButton").PerformClick());
            // OK closes the selector, so the chosen folder is now the page's upload target.
            Assert.False(app.Ui(() => selector.Visible));

            ActionReport report = Run(page);

            Assert.Equal(1, report.DoneItemsCount);
            // The uploaded copy must match the source byte for byte.
            Assert.Equal(File.ReadAllBytes(source), File.ReadAllBytes(Path.Combine(cloud, "Papers", "upload.pdf")));

            // A keyword search on a service whose folders were not read yet signs in first.
            var service = (CloudService)Activator.CreateInstance(app.Ui(() => F<ServiceGallery>(page, "serviceGallery").SelectedService).GetType());
            service.Credential = new System.Net.NetworkCredential("user@example.com", "secret");
            // The keyword "pap" is expected to match "Papers" regardless of case; each result's
            // Name is read by reflection.
            Assert.Equal(new[] { "Papers" }, service.SearchFolders("pap").Select(folder => folder.GetType().GetProperty("Name").GetValue(folder)));
        }

        [Fact]
        public void UploadKeepsTheCredentialsEncryptedInItsClip()
        {
            // Opened with no files, so no page-count wait happens.
            var page = Open<UploadPage>(dir);
            var user = F<TextBoxWithValidator>(page, "Username");
            var password = F<TextBoxWithValidator>(page, "Password");
            app.Ui(() =>
            {
                user.Text = "user@example.com";
                password.Text = "secret";
                XmlDocument doc;
                XmlElement clip = SellanexActionClip.CreateActionClipNode(out doc);
                // The clip's XML must contain neither the plain user name nor the password.
                Assert.DoesNotContain("example", clip.OuterXml);
                Assert.DoesNotContain("secret", clip.OuterXml);
                // Emptying both boxes before importing shows that the values come back from the
                // clip.
                user.Text = password.Text = string.Empty;
                page.ImportActionClip(clip);
            });
            // The import has run inside the UI call, so the restored values are read after it
            // returns.
            Assert.Equal("user@example.com", user.Text);
            Assert.Equal("secret", password.Text);
        }

        [Fact]
        public void TextToPdfWritesItsDefaultFamilyWithARegularFaceOfTheMachine()
        {
            string text = Path.Combine(dir, "plain.txt");
            File.WriteAllText(text, "Plain text");
            var page = Open<TextToPdfPage>(dir, text);
            // As the page starts: Arial, which the machine may lack.
            app.Ui(() => F<FontFamilyComboBox>(page, "FontFamily").Text = "Arial");

            Run(page);

            // The name must end with one of the two families; which one depends on the fonts
            // installed on the machine.
            using (var pdf = PdfDocument.Open(Dest(1)))
                Assert.Matches(@"\+(Arial|Liberation Sans)$", pdf.GetPage(1).Letters.First().FontName);
        }

        [Theory]
        [InlineData(SellanexLayoutKind.UpperLeft)]
        [InlineData(SellanexLayoutKind.LowerRight)]
        [InlineData(SellanexLayoutKind.UpperLeftToLowerRight)]
        [InlineData(SellanexLayoutKind.LowerLeftToUpperRight)]
        [InlineData(SellanexLayoutKind.Custom)]
        public void TextWatermarkPreviewDrawsTheMarkWhereTheOutputHasIt(SellanexLayoutKind kind)
        {
            // One page is enough: the mark's letters are compared on page 1 of the output and of
            // the preview.
            string source = Pdf("layout.pdf", 1);
            var page = Open<TextWatermarkPage>(dir, source);
            app.Ui(() =>
            {
                F<HoverSelectionTextBox>(page, "WaterString").Text = "LAYOUT";
                F<LayoutGallery>(page, "LayoutGallery").SelectedLayout = SellanexLayout.CreateLayout(kind);
                // Set for each layout; the positions and the 30-degree rotation must give the same
                // placement in the preview and in the output.
                F<Elegant.Ui.NumericUpDown>(page, "HorizontalPosition").Value = 1;
                F<Elegant.Ui.NumericUpDown>(page, "VerticalPosition").Value = 2;
                F<Elegant.Ui.NumericUpDown>(page, "Rotation").Value = 30;
                // Pressing Preview shows the form's previewer, which is rendered below for
                // comparison.
                F<Elegant.Ui.ToggleButton>(page, "Preview").Pressed = true;
            });
            Assert.True(app.Ui(() => app.Form.Previewer.Visible));

            Run(page);

            // Renders the preview onto an A4-sized PdfSharp page, so what it draws can be read
            // back with PdfPig and compared with the output.
            var preview = app.Ui(() =>
            {
                var document = new PdfSharp.Pdf.PdfDocument();
                var sheet = document.AddPage();
                sheet.Width = PdfSharp.Drawing.XUnit.FromPoint(595);
                sheet.Height = PdfSharp.Drawing.XUnit.FromPoint(842);
                using (var gfx = PdfSharp.Drawing.XGraphics.FromPdfPage(sheet))
                    app.Form.Previewer.RenderEvent(gfx);
                var data = new MemoryStream();
                document.Save(data);
                // The preview is turned off again, so it does not stay visible in later tests.
                F<Elegant.Ui.ToggleButton>(page, "Preview").Pressed = false;
                return data.ToArray();
            });
            using (var output = PdfDocument.Open(Dest(1)))
            using (var shown = PdfDocument.Open(preview))
            {
                // Only letters in a font whose name carries a subset prefix are taken; the
                // assertion below expects these to be exactly the six letters of the mark.
                var marked = output.GetPage(1).Letters.Where(l => l.FontName.Contains("+")).ToList();
                var drawn = shown.GetPage(1).Letters;
                Assert.Equal("LAYOUT", string.Concat(marked.Select(l => l.Value)));
                // Compares the baseline start of the mark's first and last letters, to the nearest
                // point.
                foreach (int i in new[] { 0, 5 })
                {
                    Assert.Equal(drawn[i].StartBaseLine.X, marked[i].StartBaseLine.X, 0);
                    Assert.Equal(drawn[i].StartBaseLine.Y, marked[i].StartBaseLine.Y, 0);
                }
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void TextWatermarkGoesOverOrUnderTheContentWithItsOpacity(bool overlay)
        {
            string source = Pdf("levels.pdf", 1);
            var page = Open<TextWatermarkPage>(dir, source);
            app.Ui(() =>
            {
                F<HoverSelectionTextBox>(page, "WaterString").Text = "MARK";
                F<LayoutGallery>(page, "LayoutGallery").SelectedLayout = SellanexLayout.CreateLayout(SellanexLayoutKind.Custom);
                // Opacity 40 is expected as 0.4 in the output's fill alpha, checked at the end of
                // the test.
                F<Elegant.Ui.NumericUpDown>(page, "OpacityLevel").Value = 40;
                F<Elegant.Ui.RadioButton>(page, overlay ? "Overlay" : "Underlay").Checked = true;
            });

            Run(page);

            using (var output = PdfDocument.Open(Dest(1)))
            {
                string text = string.Concat(output.GetPage(1).Letters.Select(l => l.Value));
                // Text is read in content order: an overlay is drawn after the page's "Page 1", an
                // underlay before it.
                Assert.Equal(overlay ? "Page 1MARK" : "MARKPage 1", text);
            }
            // The word boundary keeps 0.4 from matching the start of a longer number such as 0.45.
            Assert.Matches(@"/ca 0\.4\b", System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(Dest(1))));
        }

        [Fact]
        public void PagesHoldStartBackOnTheMistakesTheyCheck()
        {
            string source = Pdf("mistakes.pdf", 1);
            var text = Open<TextWatermarkPage>(dir, source);
            // An empty watermark text must keep the text watermark page from being ready.
            app.Ui(() => F<HoverSelectionTextBox>(text, "WaterString").Text = string.Empty);
            Assert.False(app.Ui(() => text.ReadyToAct));

            var image = Open<ImageWatermarkPage>(dir, source);
            // With no image selected the image watermark page must not be ready.
            app.Ui(() => F<WatermarkImagesGallery>(image, "WatermarkImages").SelectedItem = null);
            Assert.False(app.Ui(() => image.ReadyToAct));

            var upload = Open<UploadPage>(dir, source);
            app.Ui(() =>
            {
                F<TextBoxWithValidator>(upload, "Username").Text = string.Empty;
                F<TextBoxWithValidator>(upload, "Password").Text = "secret";
                // Starting with an empty user name must leave the form idle and the folder button
                // disabled.
                upload.StartAction();
            });
            Assert.False(app.Ui(() => upload.ReadyToAct || F<Elegant.Ui.Button>(upload, "SelectFolder").Enabled || app.Form.IsBusy));
        }

        [Fact]
        public void PreviewRefusesAPageOutsideTheFileAndAPageChangeHidesIt()
        {
            // The file has two pages, so 9 lies outside it.
            var page = Open<TextWatermarkPage>(dir, Pdf("first.pdf", 2));
            app.Ui(() =>
            {
                F<HoverSelectionTextBox>(page, "WaterString").Text = "PREVIEW";
                F<Elegant.Ui.ToggleButton>(page, "Preview").Pressed = true;
                // A bad page number only warns (a balloon on Windows); the page shown stays.
                F<NorroRel.Windows.Forms.TextBox>(app.Form.Previewer, "PageNoBox").Text = "9";
                // The previewer stays on page 1 after the bad number.
                Assert.Equal(1, app.Form.Previewer.CurrentPageNo);
                // Switching to another ribbon page is expected to hide the preview and leave the
                // status text at Idle.
                var image = app.Form.TabPages.OfType<ImageWatermarkPage>().Single();
                ((Elegant.Ui.Ribbon)image.Parent).CurrentTabPage = image;
                Assert.False(app.Form.Previewer.Visible);
                Assert.Equal("Idle", F<System.Windows.Forms.Control>(app.Form, "ActionInfo").Text);
            });
        }
    }
}
