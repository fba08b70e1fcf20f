/*
 * Searches folders for files of the given formats on a BackgroundWorker while a ProgressDialog is
 * shown and the main window's ribbon is disabled. RetrieveFolders queues the directories and
 * starts the first. Each time the worker completes, OnFindingComplete starts the next queued one
 * until the queue empties or the user cancels. Each accepted file goes to OnItemFound as it is
 * found, on the worker's thread, and OnComplete is then called once with null. The static isBusy
 * flag is shared by every instance and stays true from the first start until the final completion.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using brilaLio.Properties;

namespace brilaLio
{
    internal class ItemRetrievor
    {
        public delegate void FindingComplete(string[] items);

        public delegate void FoundItem(string item);

        private List<FileFormat> formats;

        private ProgressDialog progressDialog;

        private FindingComplete OnComplete;

        private FoundItem OnItemFound;

        private BackgroundWorker worker;

        private SearchOption searchOption;

        private Queue<string> directoryQueue = new Queue<string>();

        private static bool isBusy = false;

        /// <summary>
        /// Set by Cancel in the dialog; it stops OnFindingComplete from starting further queued
        /// directories and is cleared at the end.
        /// </summary>
        private bool userCancelled;

        public List<FileFormat> Formats
        {
            get { return formats; }
            set { formats = value; }
        }

        public ProgressDialog ProgressDialog
        {
            get { return this.progressDialog; }
        }

        public static bool IsBusy
        {
            get { return isBusy; }
        }

        public ItemRetrievor()
            : this(FileFormat.PdfFormat)
        {
        }

        public ItemRetrievor(FileFormat fmt)
            : this(fmt, null, null)
        {
        }

        public ItemRetrievor(FileFormat fmt, FindingComplete onComplete, FoundItem onItemFound)
            : this(new FileFormat[] { fmt }, onComplete, onItemFound)
        {
        }

        /// <summary>
        /// The worker must support cancellation, or CancelAsync in CancelSearching would throw
        /// InvalidOperationException.
        /// </summary>
        public ItemRetrievor(FileFormat[] fmts, FindingComplete onComplete, FoundItem onItemFound)
        {
            formats = new List<FileFormat>();
            formats.AddRange(fmts);
            OnComplete = onComplete;
            OnItemFound = onItemFound;
            worker = new BackgroundWorker();
            worker.RunWorkerCompleted += OnFindingComplete;
            worker.DoWork += this.FindInFolder;
            worker.WorkerSupportsCancellation = true;
            progressDialog = new ProgressDialog();
            progressDialog.UserCancelled += CancelSearching;
        }

        /// <summary>
        /// Walks depth first: with AllDirectories, every subfolder is visited before this folder's
        /// own files. Exceptions such as access denied are swallowed, so an unreadable folder is
        /// skipped and the search goes on. Cancellation is checked before each subfolder and each
        /// wildcard.
        /// </summary>
        private void FindFilesInFolder(DirectoryInfo dirInfo)
        {
            if (searchOption == SearchOption.AllDirectories)
            {
                try
                {
                    DirectoryInfo[] dis = dirInfo.GetDirectories();
                    foreach (var di in dis)
                    {
                        if (worker.CancellationPending)
                        {
                            return;
                        }
                        FindFilesInFolder(di);
                    }
                }
                catch
                {
                }
            }
            foreach (var fmt in formats)
            {
                Collection<string> wildcards = fmt.Wildcards;
                foreach (string wildcard in wildcards)
                {
                    try
                    {
                        if (worker.CancellationPending)
                        {
                            return;
                        }
                        // A file matching more than one wildcard of the formats is reported once
                        // per match.
                        FileInfo[] fis = dirInfo.GetFiles(wildcard);
                        foreach (var fi in fis)
                        {
                            FileAttributes attrs = fi.Attributes;
                            // Accepts a file whose Normal flag is set, or which has none of the
                            // listed attributes. A read-only or hidden file therefore passes,
                            // while a system, temporary, compressed or encrypted file is skipped.
                            if (((attrs & FileAttributes.Normal) > 0) ||
                                ((attrs & FileAttributes.Compressed) == 0 && (attrs & FileAttributes.Device) == 0 &&
                                 (attrs & FileAttributes.Encrypted) == 0 && (attrs & FileAttributes.Offline) == 0 &&
                                 (attrs & FileAttributes.SparseFile) == 0 && (attrs & FileAttributes.System) == 0 &&
                                 (attrs & FileAttributes.Temporary) == 0))
                            {
                                if (OnItemFound != null)
                                {
                                    OnItemFound(fi.FullName);
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// The argument is the directory string passed to RunWorkerAsync.
        /// </summary>
        private void FindInFolder(object sender, DoWorkEventArgs e)
        {
            var dir = (string)e.Argument;
            var di = new DirectoryInfo(dir);
            FindFilesInFolder(di);
        }

        /// <summary>
        /// Cancellation is cooperative: the worker stops at its next CancellationPending check, and
        /// completion still runs through OnFindingComplete.
        /// </summary>
        private void CancelSearching()
        {
            worker.CancelAsync();
            userCancelled = true;
        }

        /// <summary>
        /// directories must hold at least one entry, since Dequeue on an empty queue throws.
        /// </summary>
        public void RetrieveFolders(SearchOption searchOption, string[] directories)
        {
            foreach (string dir in directories)
            {
                directoryQueue.Enqueue(dir);
            }
            StartSearching(searchOption, directoryQueue.Dequeue());
        }

        /// <summary>
        /// The worker runs on a pool thread while the modeless dialog stays open until
        /// OnFindingComplete ends the whole queue.
        /// </summary>
        private void StartSearching(SearchOption searchOption, string directory)
        {
            Global.MainWindow.EnableRibbon(false);
            progressDialog.Show(Global.MainWindow);
            this.searchOption = searchOption;
            worker.RunWorkerAsync(directory);
            isBusy = true;
        }

        private void OnFindingComplete(object sender, RunWorkerCompletedEventArgs e)
        {
            // Cancellation skips the directories still queued; otherwise the next directory starts
            // on the same worker, which is free again once this event fires.
            if (directoryQueue.Count > 0 && !userCancelled)
            {
                worker.RunWorkerAsync(directoryQueue.Dequeue());
                return;
            }
            if (OnComplete != null)
            {
                // Found items were already delivered one by one, so null is passed instead of an
                // array.
                OnComplete(null);
            }
            progressDialog.Close();
            isBusy = false;
            userCancelled = false;
            Global.MainWindow.EnableRibbon(true);
        }
    }
}
