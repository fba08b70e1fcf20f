// Stand-in for the Elegant.Ui ribbon library: its Win32 helpers, done through .NET and Windows
// Forms so they work under Mono too.
using System;
using System.Media;
using System.Text;
using System.Windows.Forms;
using WinControl = System.Windows.Forms.Control;

namespace Elegant.Ui
{
    // CSIDL numbers of the shell folders the program asks for.
    public enum ShellSpecialFolders
    {
        FONTS = 0x14,
        PROGRAM_FILES = 0x26,
    }

    public static class WinApi
    {
        public static bool Is64Bit => Environment.Is64BitOperatingSystem;

        public static IntPtr GetForegroundWindow()
        {
            var form = Form.ActiveForm;
            return form != null && form.IsHandleCreated ? form.Handle : IntPtr.Zero;
        }

        public static void MessageBeep(int type) => SystemSounds.Beep.Play();

        public static bool SHGetSpecialFolderPath(IntPtr hwndOwner, StringBuilder path, ShellSpecialFolders folder, bool create)
        {
            var special = folder == ShellSpecialFolders.FONTS ? Environment.SpecialFolder.Fonts : Environment.SpecialFolder.ProgramFiles;
            path.Append(Environment.GetFolderPath(special));
            return path.Length > 0;
        }

        public static void SetFocus(IntPtr handle) => WinControl.FromHandle(handle)?.Focus();

        public static void ShowToFront(IntPtr handle)
        {
            if (!(WinControl.FromHandle(handle) is Form form))
                return;
            if (form.WindowState == FormWindowState.Minimized)
                form.WindowState = FormWindowState.Normal;
            form.Show();
            form.BringToFront();
            form.Activate();
        }
    }
}
