using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace brilaLio.Tests
{
    /// <summary>
    /// Installs the program as its installer would (the registry's InstallationPath names the
    /// program's build output, with its Services folder), then starts it through Program.Main on a
    /// UI thread of its own. Every test of the "App" collection works on that one main window.
    /// </summary>
    public class AppFixture : IDisposable
    {
        private readonly Thread uiThread;

        public static readonly string InstallationPath = Path.GetFullPath(Path.Combine(
            Path.GetDirectoryName(typeof(AppFixture).Assembly.Location), "../../../../001_brilaLio/bin/Debug/net48/"));

        /// <summary>
        /// Every web request goes through this proxy, where nothing listens, so no run of the tests
        /// reaches (or looks up) an outside host; tests that serve put their own local proxy in.
        /// </summary>
        public static readonly IWebProxy NoOutsideHost = new WebProxy("http://127.0.0.1:9/");

        internal MainForm Form { get; private set; }

        public AppFixture()
        {
            WebRequest.DefaultWebProxy = NoOutsideHost;
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Cyrovo\brilaLio"))
                key.SetValue("InstallationPath", InstallationPath);

            uiThread = new Thread(() => typeof(MainForm).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] }));
            uiThread.SetApartmentState(ApartmentState.STA);
            uiThread.IsBackground = true;
            uiThread.Start();

            for (int i = 0; i < 600 && (Global.MainWindow == null || !Global.MainWindow.IsHandleCreated || !Global.MainWindow.Visible); i++)
                Thread.Sleep(100);
            Form = Global.MainWindow;
            Assert.NotNull(Form);
        }

        public void Ui(Action action)
        {
            Form.Invoke(action);
        }

        public T Ui<T>(Func<T> func)
        {
            return (T)Form.Invoke(func);
        }

        /// <summary>
        /// Waits until the condition holds, letting the UI thread run meanwhile.
        /// </summary>
        public void WaitFor(Func<bool> condition, int seconds = 60)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!Ui(condition))
            {
                Assert.True(DateTime.Now < end, "timed out");
                Thread.Sleep(100);
            }
        }

        public void Dispose()
        {
            Ui(() => Application.Exit());
            uiThread.Join(10000);
        }
    }

    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<AppFixture>
    {
    }
}
