/*
 * Gathers static helpers used across the application. Folder properties return paths ending in a
 * directory separator, so callers append names by plain concatenation. RoamingDir and
 * RecentWatermarkImagesDir create their folders on demand, and ProgramFilesDir caches its result.
 * File checks treat a file as usable only when it exists and iTextSharp can open it, and the
 * start, status and verify helpers build on that test. The rest converts between strings and
 * values (sizes, colours, numbers, angles), resizes or enables WinForms controls, and launches the
 * shell for files, folders, links and mail.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Security;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Elegant.Ui;
using brilaLio.Properties;
using iTextSharp.text.pdf;
using KNotifier;
using Control = System.Windows.Forms.Control;
using MethodInvoker = System.Windows.Forms.MethodInvoker;

namespace brilaLio
{
    public static class Helper
    {
        #region String constants

        public const string NewLine = "\r\n";
        public const string Space = " ";
        public const string Underscore = "_";
        public const string Tab = "\t";
        public const string Ampersand = "&";
        public const string Semicolon = ";";
        public const char SemicolonChar = ';';
        public const string Dot = ".";
        public const string Asterisk = "*";
        public const string Slash = "/";
        public const string BackSlash = "\\";
        public const string Colon = ":";
        public const int NotificationWindowShowDelay = 10;
        public const int NotificationWindowHideDelay = 120;

        #endregion

        #region Directory related properties

        /// <summary>
        /// Desktop, MyDocuments and MyPicturesDir all pass through RegularizeDirectory, so each
        /// ends with a separator, or is empty when the system reports no such folder.
        /// </summary>
        public static string Desktop
        {
            get { return RegularizeDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Desktop)); }
        }

        public static string MyDocuments
        {
            get { return RegularizeDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Personal)); }
        }

        public static string MyPicturesDir
        {
            get { return RegularizeDirectory(Environment.GetFolderPath(Environment.SpecialFolder.MyPictures)); }
        }

        public static string RoamingDir
        {
            get
            {
                // The trailing separator keeps the result usable with plain string concatenation,
                // as BuiltInImagesDir and RecentWatermarkImagesDir do below.
                string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                                          Global.Sellanex + DirectorySeparator);
                // Checked on every read, so the folder is recreated if it is removed while the
                // program runs.
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                return dir;
            }
        }

        /// <summary>
        /// Path.GetTempPath ends with a separator, which lets GetTemporaryFile append a file name
        /// directly.
        /// </summary>
        public static string TemporaryDir
        {
            get { return Path.GetTempPath(); }
        }

        public static string SystemFontsDir
        {
            get { return GetSpecialFolderPath(IntPtr.Zero, ShellSpecialFolders.FONTS); }
        }

        /// <summary>
        /// Builds a dotted suffix of year, month, day, hour, minute and second from local time with
        /// no zero padding. Month 3 gives "3" rather than "03", so the parts vary in width, and two
        /// reads within the same second give the same text.
        /// </summary>
        public static string TimeStamp
        {
            get
            {
                DateTime now = DateTime.Now;
                var sb = new StringBuilder(".");
                sb.Append(now.Year);
                sb.Append(".");
                sb.Append(now.Month);
                sb.Append(".");
                sb.Append(now.Day);
                sb.Append(".");
                sb.Append(now.Hour);
                sb.Append(".");
                sb.Append(now.Minute);
                sb.Append(".");
                sb.Append(now.Second);
                return sb.ToString();
            }
        }

        /// <summary>
        /// Unlike RecentWatermarkImagesDir, this folder is not created here; only RoamingDir itself
        /// is ensured.
        /// </summary>
        public static string BuiltInImagesDir
        {
            get { return RoamingDir + "BuiltInImages" + DirectorySeparator; }
        }

        public static string RecentWatermarkImagesDir
        {
            get
            {
                string path = RoamingDir + "RecentWatermarkImages" + DirectorySeparator;
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                return path;
            }
        }

        /// <summary>
        /// Concatenating with string.Empty turns the separator char into a one-character string for
        /// EndsWith and concatenation.
        /// </summary>
        public static string DirectorySeparator
        {
            get { return string.Empty + Path.DirectorySeparatorChar; }
        }

        public static string AltDirectorySeparator
        {
            get { return string.Empty + Path.AltDirectorySeparatorChar; }
        }

        /// <summary>
        /// Cache for ProgramFilesDir; an empty value means it has not been resolved yet.
        /// </summary>
        private static string progFilesDir = string.Empty;

        public static string ProgramFilesDir
        {
            get
            {
                if (string.IsNullOrEmpty(progFilesDir))
                {
                    progFilesDir = GetSpecialFolderPath(IntPtr.Zero, ShellSpecialFolders.PROGRAM_FILES);
                    // On a 64-bit system the path is turned into the x86 folder. For example,
                    // "C:\Program Files\" is trimmed to "C:\Program Files" and becomes "C:\Program
                    // Files (x86)\", while a path already ending in the suffix is kept.
                    if (WinApi.Is64Bit && !progFilesDir.EndsWith(x86Suffix))
                    {
                        progFilesDir = progFilesDir.TrimEnd(Path.DirectorySeparatorChar) + x86Suffix;
                    }
                }
                return progFilesDir;
            }
        }

        #endregion

        /// <summary>
        /// Maps 1 to 9 onto nine consecutive characters starting at U+2776, so 3 yields U+2778; any
        /// other index gives an empty string.
        /// </summary>
        public static string GetChinaStyleIndexNo(int index)
        {
            if (index < 1 || index > 9)
            {
                return string.Empty;
            }
            char c = '\u2776';
            return string.Empty + (char) (c + (index - 1));
        }

        public static void EnableControl(Control controlContainer, bool enabled)
        {
            EnableControl(controlContainer, enabled, true);
        }

        /// <summary>
        /// Applies the state to every descendant first, recursively. When enabling, it also walks
        /// up through disabled ancestors and enables them, since a child shows as disabled while
        /// any parent is. includeSelf decides whether controlContainer itself changes; descendants
        /// always do.
        /// </summary>
        public static void EnableControl(Control controlContainer, bool enabled, bool includeSelf)
        {
            foreach (Control control in controlContainer.Controls)
            {
                EnableControl(control, enabled, true);
            }
            if (enabled)
            {
                Control parent = controlContainer.Parent;
                var toBeEnabledList = new Stack<Control>();
                while (parent != null && !parent.Enabled)
                    //If the enabling action happens on 1 control in a group, disabled control parents of that group must be successively enabled
                {
                    toBeEnabledList.Push(parent);
                    parent = parent.Parent;
                }
                // The stack reverses the upward walk, so the topmost disabled ancestor is enabled
                // first.
                while (toBeEnabledList.Count > 0)
                {
                    Control c = toBeEnabledList.Pop();
                    c.Enabled = true;
                }
            }
            if (includeSelf)
            {
                controlContainer.Enabled = enabled;
            }
        }

        /// <summary>
        /// Returns the path without its last extension, e.g. "a\report.pdf" gives "a\report". An
        /// empty name, a name with no extension, or a path that Path.GetExtension rejects gives
        /// null rather than the input.
        /// </summary>
        public static string RemoveFileExt(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return null;
            }
            try
            {
                string ext = Path.GetExtension(fileName);
                if (string.IsNullOrEmpty(ext))
                {
                    return null;
                }
                return fileName.Substring(0, fileName.Length - ext.Length);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Tests by opening the file with iTextSharp's RandomAccessFileOrArray and closing it. Any
        /// failure reports true, including a missing file, whose thrown exception lands in the same
        /// catch.
        /// </summary>
        public static bool IsFileInUse(string file)
        {
            bool inUse = false;
            try
            {
                if (!File.Exists(file))
                {
                    throw new FileNotFoundException(file + " could not be found!");
                }
                var raf = new RandomAccessFileOrArray(file);
                raf.Close();
            }
            catch
            {
                inUse = true;
            }
            return inUse;
        }

        public static bool IsAscii(string str)
        {
            return UnicodeToAscii(str) == str;
        }

        /// <summary>
        /// Replaces every char above 127 with '_', one per UTF-16 unit, so "café" becomes "caf_".
        /// IsAscii compares this result with its input, so it is true only when nothing was
        /// replaced.
        /// </summary>
        public static string UnicodeToAscii(string uniStr)
        {
            Encoding asciiEncoding = Encoding.ASCII;

            asciiEncoding.GetBytes(uniStr);

            string result = string.Empty;
            char replace = '_';

            foreach (char c in uniStr)
            {
                if ((c >= 0) && (c <= 127))
                {
                    result += c;
                }
                else
                {
                    result += replace;
                }
            }
            return result;
        }

        /// <summary>
        /// Turns alternate separators into the primary one and appends a separator when missing, so
        /// on Windows "C:/Temp" becomes "C:\Temp\"; null or empty gives an empty string.
        /// </summary>
        public static string RegularizeDirectory(string directory)
        {
            if (string.IsNullOrEmpty(directory))
            {
                return string.Empty;
            }
            directory = directory.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
            if (!directory.EndsWith(DirectorySeparator))
            {
                directory += DirectorySeparator;
            }
            return directory;
        }

        /// <summary>
        /// Wraps the text in the full-width brackets 【 and 】; a null str yields just the two
        /// brackets.
        /// </summary>
        public static string AddParenthesisesToString(string str)
        {
            string leftParanthesis = "【";
            string rightParanthesis = "】";
            return leftParanthesis + str + rightParanthesis;
        }

        public static string GenerateGuid()
        {
            return Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Builds a unique name in the temp folder: "pdf" and ".pdf" both give
        /// &lt;temp&gt;\&lt;guid&gt;.pdf, and a null or empty ext gives a name with no extension.
        /// Only the name is made; no file is created.
        /// </summary>
        public static string GetTemporaryFile(string ext)
        {
            string fileName = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(ext))
                {
                    ext = string.Empty;
                }
                else if (!ext.StartsWith("."))
                {
                    ext = "." + ext;
                }
                fileName = TemporaryDir + GenerateGuid() + ext;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            return fileName;
        }

        /// <summary>
        /// Opens the file with its associated program only when it exists and IsFileInUse reports
        /// false; returns false when either check fails or Process.Start throws.
        /// </summary>
        public static bool StartFile(string fileName)
        {
            try
            {
                if (File.Exists(fileName) && !IsFileInUse(fileName))
                {
                    Process.Start(fileName);
                    return true;
                }
            }
            catch
            {
                return false;
            }
            return false;
        }

        public static void OpenUrl(Uri uri)
        {
            var process = new Process();
            // Internet Explorer is Windows'; elsewhere xdg-open, the desktop's opener, shows the page.
            process.StartInfo.FileName = Environment.OSVersion.Platform == PlatformID.Win32NT ? "iexplore" : "xdg-open";
            process.StartInfo.Arguments = uri.AbsoluteUri;
            process.Start();
        }

        /// <summary>
        /// Joins the address and subject into a mailto URI and hands it to the shell, which opens
        /// the default mail client.
        /// </summary>
        public static void SendMailTo(string mailAddress, string subject)
        {
            string mailTo = "mailto:" + mailAddress;
            mailTo = mailTo + "?subject=" + subject;
            Process.Start(mailTo);
        }

        public static void OpenFileLocation(string path)
        {
            if (File.Exists(path) && Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                // "/select," makes Explorer open the containing folder with the file highlighted.
                // If the path is not an existing file, or there is no Explorer, the parent
                // directory is opened instead.
                string cmdArgs = "/select, " + QuoteString(path);
                Process.Start("Explorer.exe", cmdArgs);
                return;
            }
            OpenDirectory(Path.GetDirectoryName(path));
        }

        public static void OpenDirectory(string dir)
        {
            if (Directory.Exists(dir))
            {
                // Explorer.exe is there only on Windows; elsewhere xdg-open, the desktop's opener,
                // shows the folder, and without one the folder is not shown.
                if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                    Process.Start("Explorer.exe", QuoteString(dir));
                else
                    try { Process.Start("xdg-open", QuoteString(dir)); } catch (System.ComponentModel.Win32Exception) { }
            }
        }

        /// <summary>
        /// Waiting for finalizers after the collection lets objects with finalizers release their
        /// handles before this returns.
        /// </summary>
        public static void CollectGarbage()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        /// <summary>
        /// Existence is checked first, so a missing file reports NotExist instead of the InUse that
        /// IsFileInUse would give it.
        /// </summary>
        public static FileStatus CheckFileStatus(string fileName)
        {
            if (!File.Exists(fileName))
            {
                return FileStatus.NotExist;
            }
            return IsFileInUse(fileName) ? FileStatus.InUse : FileStatus.Normal;
        }

        public static bool CheckExistsAndAccessible(string fileName)
        {
            return CheckFileStatus(fileName) == FileStatus.Normal;
        }

        public static void DeleteFile(string path)
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        public static void VerifyFile(string filePath)
        {
            VerifyItem(filePath, null);
        }

        /// <summary>
        /// Throws FileAccessFailed unless the source exists and opens, then deletes any existing
        /// destination so it can be written fresh; VerifyFile passes null to skip the deletion.
        /// </summary>
        public static void VerifyItem(string source, string destination)
        {
            if (!CheckExistsAndAccessible(source))
            {
                throw new FileAccessFailed(source);
            }
            if (!string.IsNullOrEmpty(destination))
            {
                DeleteFile(destination);
            }
        }

        /// <summary>
        /// Takes whole seconds and blocks the calling thread, including the UI thread when called
        /// from it.
        /// </summary>
        public static void Sleep(int seconds)
        {
            System.Threading.Thread.Sleep(seconds*1000);
        }

        /// <summary>
        /// Creates an empty document whose first node is the XML 1.0 UTF-8 declaration, ready for a
        /// root element.
        /// </summary>
        public static XmlDocument CreateXmlDocument()
        {
            var doc = new XmlDocument();
            XmlDeclaration xmlDec = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
            doc.AppendChild(xmlDec);
            return doc;
        }

        /// <summary>
        /// Wraps the text in double quotes so paths with spaces stay one command-line argument;
        /// null stays null.
        /// </summary>
        public static string QuoteString(string str)
        {
            if (str != null)
            {
                str = "\"" + str + "\"";
            }
            return str;
        }

        /// <summary>
        /// File.Copy without overwrite throws when dest exists, so any existing destination is
        /// deleted first.
        /// </summary>
        public static void CopyFile(string src, string dest)
        {
            DeleteFile(dest);
            do
            {
            } while (File.Exists(dest));
            File.Copy(src, dest);
        }

        /// <summary>
        /// File.Move throws when dest exists, so an existing destination is deleted before the
        /// move.
        /// </summary>
        public static void MoveFile(string src, string dest)
        {
            if (File.Exists(dest))
            {
                DeleteFile(dest);
            }
            File.Move(src, dest);
        }

        /// <summary>
        /// Picks the largest unit whose value exceeds 1 and rounds to two decimals: 1536 gives "1.5
        /// KB", while exactly 1024 is not above 1 KB and gives "1024 Bytes". Units are powers of
        /// 1024, so one_GB is 1073741824 and still fits in an int.
        /// </summary>
        public static string GetFileSizeString(long length)
        {
            string ret = string.Empty;
            int decimals = 2;
            int one_KB = 1024;
            int one_MB = one_KB * one_KB;
            int one_GB = one_MB*one_KB;
            var gbs = (float) length/one_GB;
            if (gbs > 1)
            {
                ret += RoundFloat(gbs, decimals) + " GB";
                return ret;
            }
            var mbs = (float) length/one_MB;
            if (mbs > 1)
            {
                ret += RoundFloat(mbs, decimals) + " MB";
                return ret;
            }
            var kbs = (float) length/one_KB;
            if (kbs > 1)
            {
                ret += RoundFloat(kbs, decimals) + " KB";
                return ret;
            }
            ret += length + " Bytes";
            return ret;
        }

        /// <summary>
        /// Returns the parent folder with a trailing separator, e.g. "C:\a\b.pdf" gives "C:\a\"; a
        /// root path, whose parent is null, gives an empty string.
        /// </summary>
        public static string GetDirectoryName(string path)
        {
            return RegularizeDirectory(Path.GetDirectoryName(path));
        }

        /// <summary>
        /// The FileInfo constructor throws for malformed paths, caught here as false. A root such
        /// as "C:\" has no parent directory, and a path ending in a separator has an empty Name, so
        /// both are also false. The file need not exist.
        /// </summary>
        public static bool IsValidFileName(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return false;
            }
            try
            {
                var fi = new FileInfo(fileName);
                if (fi == null || fi.Directory == null || string.IsNullOrEmpty(fi.Name))
                {
                    return false;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        #region Settings value parsing

        /// <summary>
        /// Boolean.Parse accepts "true" or "false" in any case, with surrounding spaces. Anything
        /// else, null or empty gives false, so a bad setting reads as false.
        /// </summary>
        public static bool ParseBool(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return false;
            }
            try
            {
                return Boolean.Parse(value);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns null for empty, non-numeric or out-of-range text, letting callers keep a
        /// default.
        /// </summary>
        public static int? ParseInt(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }
            try
            {
                return Int32.Parse(value);
            }
            catch
            {
                return null;
            }
        }

        #endregion

        /// <summary>
        /// Throws for a missing directory. A null format searches "*.*"; otherwise each of the
        /// format's wildcards is searched in turn, at the top level only. A file matching two
        /// wildcards appears twice in the result.
        /// </summary>
        public static FileInfo[] FindFilesInDirectory(string dir, FileFormat fmt)
        {
            if (string.IsNullOrEmpty(dir) || !Directory.Exists(dir))
            {
                throw new ArgumentException("Invalid directory specified");
            }
            Collection<string> wildcards = new Collection<string>();
            if (fmt == null)
            {
                wildcards.Add("*.*");
            }
            else
            {
                wildcards = fmt.Wildcards;
            }
            var files = new List<FileInfo>();
            var di = new DirectoryInfo(dir);
            foreach (string wildcard in wildcards)
            {
                files.AddRange(di.GetFiles(wildcard));
            }
            return files.ToArray();
        }

        /// <summary>
        /// Multiplies by 180/π, so π gives 180; DegreesToRadians is the inverse.
        /// </summary>
        public static double RadiansToDegrees(double radians)
        {
            return radians * (180 / Math.PI);
        }

        public static double DegreesToRadians(double degrees)
        {
            return degrees * (Math.PI / 180);
        }

        #region Control manipulation

        /// <summary>
        /// Adds the offsets to position and size inside SuspendLayout/ResumeLayout so layout runs
        /// once for both changes; a null control is ignored. The Shrink and Stretch helpers below
        /// are named for the direction their moving edge travels: ShrinkRight(c, 20) on x=10,
        /// width=100 gives x=30, width=80, keeping the right edge at 110.
        /// </summary>
        public static void AdjustSizeAndLocationByOffset(Control control, int horizontalLocationOffset,
                                                         int widthOffset,
                                                         int verticalLocationOffset, int heightOffset)
        {
            if (control == null)
            {
                return;
            }
            control.SuspendLayout();
            control.Location = new Point(control.Left + horizontalLocationOffset, control.Top + verticalLocationOffset);
            control.Size = new Size(control.Size.Width + widthOffset, control.Size.Height + heightOffset);
            control.ResumeLayout(true);
        }

        public static void ShrinkLeft(Control control, int offset)
        {
            AdjustSizeAndLocationByOffset(control, 0, -offset, 0, 0);
        }

        public static void ShrinkRight(Control control, int offset)
        {
            AdjustSizeAndLocationByOffset(control, offset, -offset, 0, 0);
        }

        public static void ShrinkUp(Control control, int offset)
        {
            AdjustSizeAndLocationByOffset(control, 0, 0, 0, -offset);
        }

        public static void ShrinkDown(Control control, int offset)
        {
            AdjustSizeAndLocationByOffset(control, 0, 0, offset, -offset);
        }

        public static void StretchLeft(Control control, int offset)
        {
            AdjustSizeAndLocationByOffset(control, -offset, offset, 0, 0);
        }

        public static void StretchRight(Control control, int offset)
        {
            AdjustSizeAndLocationByOffset(control, 0, offset, 0, 0);
        }

        public static void StretchUp(Control control, int offset)
        {
            AdjustSizeAndLocationByOffset(control, 0, 0, -offset, offset);
        }

        public static void StretchDown(Control control, int offset)
        {
            AdjustSizeAndLocationByOffset(control, 0, 0, 0, offset);
        }

        #endregion

        /// <summary>
        /// True only when every char passes Char.IsNumber, which also accepts non-Latin digits and
        /// other numeric symbols. Signs, decimal points and whitespace make it false, as does an
        /// empty string.
        /// </summary>
        public static bool IsNumeric(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return false;
            }
            foreach (char c in str)
            {
                if (!Char.IsNumber(c))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Both overloads pass the class's fixed show and hide delays to KNotifio; the second also
        /// passes the callback for a click on the message.
        /// </summary>
        public static void ShowNotification(string text)
        {
            KNotifio.Show(text, NotificationWindowShowDelay, NotificationWindowHideDelay);
        }

        public static void ShowNotification(string text, MethodInvoker messageClickEventCallback)
        {
            KNotifio.Show(text, NotificationWindowShowDelay, NotificationWindowHideDelay, messageClickEventCallback);
        }

        public static string GetImageInfo(Image img)
        {
            return img.Size.ToString();
        }

        /// <summary>
        /// Fills a 260-char buffer through the Win32 shell call and regularizes it. The call's
        /// result is not checked, so an empty buffer comes back as an empty string.
        /// </summary>
        public static string GetSpecialFolderPath(IntPtr hwnd, ShellSpecialFolders nFolder)
        {
            var sb = new StringBuilder(260);
            WinApi.SHGetSpecialFolderPath(hwnd, sb, nFolder, false);
            return RegularizeDirectory(sb.ToString());
        }

        #region Color
        private const string x86Suffix = @" (x86)\";
        /// <summary>
        /// Pads to two uppercase hex digits: the width-2 format right-aligns with a space, which
        /// becomes '0', so 10 gives "0A".
        /// </summary>
        public static string ByteToHexString(byte b)
        {
            return string.Format("{0, 2:X}", b).Replace(" ", "0");
        }

        /// <summary>
        /// Parses bare hex digits, e.g. "FF" gives 255; a "#" or "0x" prefix, or a value over FF,
        /// throws.
        /// </summary>
        public static byte HexStringToByte(string byteStr)
        {
            return Byte.Parse(byteStr, System.Globalization.NumberStyles.HexNumber);
        }

        /// <summary>
        /// Accepts only "#" followed by six characters that parse as hex, e.g. "#FF8000". The
        /// "#AARRGGBB" form read by StringToXColor is rejected here by the length check.
        /// </summary>
        public static bool IsColorString(string colorString)
        {
            if (string.IsNullOrEmpty(colorString) || colorString.Length != 7 || !colorString.StartsWith("#"))
            {
                return false;
            }
            string colorVal = colorString.Substring(1);
            try
            {
                Int32.Parse(colorVal, System.Globalization.NumberStyles.HexNumber);
                return true;
            }
            catch
            {
                return false;
            }
        }

        #endregion
    
        public const string FilterSeparator = "|";

        /// <summary>
        /// Math.Round on the widened value rounds halves to even by default, and the cast back to
        /// float can bring back small binary error.
        /// </summary>
        public static float RoundFloat(float f, int digits)
        {
            return (float) Math.Round(f, digits);
        }

        /// <summary>
        /// Shows the error form modelessly, owned by the main window, so it stays above that window
        /// without blocking it.
        /// </summary>
        public static void ShowError(SellanexException exception)
        {
            var emInstance = new ErrorMessageForm(exception.ToString());
            emInstance.Show(Global.MainWindow);
        }

        public static void ShowScreenTip(Elegant.Ui.Control control)
        {
            var screenTip = new ScreenTipPopup(control.ScreenTip, Cursor.Position, true);
            screenTip.Show();
        }

        /// <summary>
        /// The first style the family has, in the order regular, bold, italic, bold italic.
        /// </summary>
        public static PdfSharp.Drawing.XFontStyleEx GetAvailableFontStyle(FontFamily family)
        {
            // The cast carries the System.Drawing flag value over unchanged; if the family has
            // none of the four styles, Regular is returned.
            foreach (FontStyle style in new[] { FontStyle.Regular, FontStyle.Bold, FontStyle.Italic, FontStyle.Bold | FontStyle.Italic })
            {
                if (family.IsStyleAvailable(style))
                    return (PdfSharp.Drawing.XFontStyleEx)style;
            }
            return PdfSharp.Drawing.XFontStyleEx.Regular;
        }

        /// <summary>
        /// Colours are stored as "#RRGGBB" or, with their alpha, "#AARRGGBB".
        /// </summary>
        public static string RGBToString(uint r, uint g, uint b)
        {
            // Each component is written as two uppercase hex digits, e.g. 255, 128, 0 gives
            // "#FF8000".
            return string.Format("#{0:X2}{1:X2}{2:X2}", r, g, b);
        }

        public static string XColorToString(PdfSharp.Drawing.XColor color)
        {
            // XColor.A is a fraction from 0 to 1, so it is scaled to 0-255 and rounded half to
            // even: A of 0.5 gives 127.5, rounded to 128, written "80".
            return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", (int)Math.Round(color.A * 255), color.R, color.G, color.B);
        }

        public static PdfSharp.Drawing.XColor StringToXColor(string text)
        {
            // Parses the hex digits after any leading '#'. Six or fewer digits are taken as RGB
            // and made opaque, so "#FF8000" becomes 0xFFFF8000, while eight digits keep their own
            // alpha, matching XColorToString's output.
            uint argb = Convert.ToUInt32(text.TrimStart('#'), 16);
            if (text.TrimStart('#').Length <= 6)
                argb |= 0xFF000000;
            // The cast to int keeps the bit pattern, which FromArgb reads as alpha, red, green and
            // blue from the high byte down.
            return PdfSharp.Drawing.XColor.FromArgb((int)argb);
        }

        /// <summary>
        /// Any failure building the Uri or starting the browser is shown through the main window
        /// instead of propagating.
        /// </summary>
        public static void BuyNow()
        {
            try
            {
                OpenUrl(new Uri(Global.PurchaseUrl));
            }
            catch (Exception ex)
            {
                Global.MainWindow.ShowError(new SellanexException(ex.Message));
            }
        }
    }
}
