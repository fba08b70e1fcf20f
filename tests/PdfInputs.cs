using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;

namespace brilaLio.Tests
{
    /// <summary>
    /// Makes the input files of the PDF job tests in a fresh temporary folder.
    /// </summary>
    public static class PdfInputs
    {
        public static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "brilaLioTest" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// A PDF whose page i shows "name page i"; with bookmarks, "Bookmark i" goes to page i (the
        /// last through the named destination "Last") and "Bookmark 1" has the kid "Kid 2" to page 2.
        /// Each attachment is embedded as a file named after it, holding its name as text.
        /// </summary>
        public static string Pdf(string path, int pages, bool bookmarks = true, params string[] attachments)
        {
            using (var stream = new FileStream(path, FileMode.Create))
            {
                var doc = new Document(PageSize.A5);
                var writer = PdfWriter.GetInstance(doc, stream);
                doc.Open();
                PdfOutline first = null;
                for (int i = 1; i <= pages; i++)
                {
                    doc.NewPage();
                    doc.Add(new Paragraph(Path.GetFileNameWithoutExtension(path) + " page " + i));
                    if (!bookmarks)
                        continue;
                    bool last = i == pages && i > 1;
                    if (last)
                        writer.DirectContent.LocalDestination("Last", new PdfDestination(PdfDestination.FITV, 0));
                    var outline = new PdfOutline(writer.RootOutline, last ? PdfAction.GotoLocalPage("Last", false) : Goto(writer, i), "Bookmark " + i);
                    first = first ?? outline;
                    if (i == 2)
                        new PdfOutline(first, Goto(writer, 2), "Kid 2");
                }
                foreach (string name in attachments)
                    writer.AddFileAttachment(name, System.Text.Encoding.ASCII.GetBytes(name), name, name);
                doc.Close();
            }
            return path;
        }

        static PdfAction Goto(PdfWriter writer, int page)
        {
            return PdfAction.GotoLocalPage(page, new PdfDestination(PdfDestination.FITV, 0), writer);
        }

        /// <summary>
        /// A copy of the PDF opened by "user", with all rights for "owner" and printing for others.
        /// </summary>
        public static string Encrypted(string source, string path)
        {
            using (var stream = new FileStream(path, FileMode.Create))
            {
                var stamper = new PdfStamper(new PdfReader(source), stream);
                stamper.SetEncryption(true, "user", "owner", PdfWriter.AllowPrinting);
                stamper.Close();
            }
            return path;
        }

        /// <summary>
        /// A self-signed certificate with its RSA key, as PKCS#12 under the password "pw".
        /// </summary>
        public static byte[] Pfx(string subject)
        {
            var keys = new RsaKeyPairGenerator();
            keys.Init(new KeyGenerationParameters(new SecureRandom(), 1024));
            var pair = keys.GenerateKeyPair();
            var generator = new X509V3CertificateGenerator();
            generator.SetSerialNumber(BigInteger.ValueOf(DateTime.Now.Ticks));
            generator.SetIssuerDN(new X509Name(subject));
            generator.SetSubjectDN(new X509Name(subject));
            generator.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            generator.SetNotAfter(DateTime.UtcNow.AddDays(1));
            generator.SetPublicKey(pair.Public);
            var store = new Pkcs12StoreBuilder().SetUseDerEncoding(true).Build();
            store.SetKeyEntry("key", new AsymmetricKeyEntry(pair.Private), new[] { new X509CertificateEntry(generator.Generate(new Asn1SignatureFactory("SHA256WITHRSA", pair.Private))) });
            var pfx = new MemoryStream();
            store.Save(pfx, "pw".ToCharArray(), new SecureRandom());
            return pfx.ToArray();
        }

        public static string Image(string path, ImageFormat format, int width = 40, int height = 30)
        {
            using (var bitmap = new Bitmap(width, height))
            {
                using (var g = Graphics.FromImage(bitmap))
                    g.Clear(Color.SteelBlue);
                bitmap.Save(path, format);
            }
            return path;
        }

        /// <summary>
        /// An uncompressed grey TIFF with one frame per size (libgdiplus cannot write several frames).
        /// </summary>
        public static string Tiff(string path, params Size[] frames)
        {
            using (var w = new BinaryWriter(new FileStream(path, FileMode.Create)))
            {
                w.Write(0x002A4949);
                w.Write(8);
                for (int f = 0; f < frames.Length; f++)
                {
                    // each IFD (2 + 9 * 12 + 4 bytes) is followed by its pixels, padded to an even size
                    int width = frames[f].Width, height = frames[f].Height, size = (width * height + 1) & ~1;
                    int data = (int)w.BaseStream.Position + 114;
                    int[,] tags = { { 256, width }, { 257, height }, { 258, 8 }, { 259, 1 }, { 262, 1 }, { 273, data }, { 277, 1 }, { 278, height }, { 279, width * height } };
                    w.Write((short)9);
                    for (int t = 0; t < 9; t++)
                    {
                        w.Write((short)tags[t, 0]);
                        w.Write((short)4);
                        w.Write(1);
                        w.Write(tags[t, 1]);
                    }
                    w.Write(f + 1 < frames.Length ? data + size : 0);
                    w.Write(new byte[size]);
                }
            }
            return path;
        }
    }
}
