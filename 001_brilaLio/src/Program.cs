/*
 * Configures the application before its first window exists, then runs MainForm on this
 * single-threaded apartment thread until that form closes.
 */
using System;
using System.Windows.Forms;
using Elegant.Ui;

namespace brilaLio
{
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            RibbonLicenser.LicenseKey = "YOUR-RIBBON-LICENSE-KEY";
            // The exception mode and the ThreadException handler must be set before any form is
            // created; with CatchException, UI-thread exceptions go to the handler instead of
            // ending the process.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            var exceptionHandler = new ThreadExceptionHandler();
            Application.ThreadException += exceptionHandler.Application_ThreadException;
            SkinManager.DefaultTheme = EmbeddedTheme.Office2010Silver;
            ProcessDpiAwareSettings.IsProcessDpiAware = true;
            // PDFsharp finds fonts only through a resolver, set once for the whole run.
            MachineFontResolver.Install();
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}
