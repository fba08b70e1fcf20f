using System;
using System.ComponentModel;

namespace brilaLio
{
    /// <summary>
    /// updater class
    /// </summary>
    static class AutoUpdater
    {
        const string UpdateXmlUrl = "http://updates.example/update/update.xml";

        /// <summary>
        /// start the update thread
        /// </summary>
        public static void StartUpdate(Action<Uri> updater)
        {
            BackgroundWorker worker = new BackgroundWorker();

            worker.DoWork += (sender, e) =>
            {
                // Offline or without update info the check ends silently.
                if (!NetworkStatus.IsAvailable)
                    return;

                Update update = UpdateGetter.GetUpdate(UpdateXmlUrl);

                // update info not found
                if (update == null)
                    return;

                // update version is newer
                if (update.Version > Global.CurrentLocalVersion
                    && update.ReleaseNotesUrl.IsAbsoluteUri)
                {
                    // wait for the form to show first
                    // the notification window needs the form handle to show up
                    while (Global.MainWindow == null)
                        Helper.Sleep(Global.RestTime);

                    // The callback runs on the worker thread, so any UI work inside it has to be
                    // marshalled.
                    if (updater != null)
                        updater(update.ReleaseNotesUrl);
                }
            };

            worker.RunWorkerAsync();
        }
    }
}
