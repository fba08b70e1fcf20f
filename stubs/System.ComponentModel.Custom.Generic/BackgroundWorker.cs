// Stand-in for the System.ComponentModel.Custom.Generic library: a BackgroundWorker whose argument
// is typed. It wraps System.ComponentModel.BackgroundWorker, so RunWorkerCompleted comes back on
// the thread that called RunWorkerAsync (the UI thread in a Windows Forms program).
using System;

namespace System.ComponentModel.Custom.Generic
{
    public class BackgroundWorker<T>
    {
        private readonly BackgroundWorker worker = new BackgroundWorker { WorkerSupportsCancellation = true };

        public event EventHandler<DoWorkEventArgs<T>> DoWork;
        public event EventHandler<RunWorkerCompletedEventArgs<T>> RunWorkerCompleted;

        public BackgroundWorker()
        {
            worker.DoWork += (sender, e) =>
            {
                var args = new DoWorkEventArgs<T>((T)e.Argument);
                DoWork?.Invoke(this, args);
                e.Result = args.Result;
                e.Cancel = args.Cancel;
            };
            worker.RunWorkerCompleted += (sender, e) =>
            {
                // Reading Result of a failed or cancelled run throws, so it is only taken on success.
                object result = e.Error == null && !e.Cancelled ? e.Result : null;
                RunWorkerCompleted?.Invoke(this, new RunWorkerCompletedEventArgs<T>(result, e.Error, e.Cancelled));
            };
        }

        public bool IsBusy
        {
            get { return worker.IsBusy; }
        }

        public void RunWorkerAsync(T argument)
        {
            worker.RunWorkerAsync(argument);
        }

        public void CancelAsync()
        {
            worker.CancelAsync();
        }
    }

    public class DoWorkEventArgs<T> : DoWorkEventArgs
    {
        public DoWorkEventArgs(T argument) : base(argument)
        {
        }

        public new T Argument
        {
            get { return (T)base.Argument; }
        }
    }

    public class RunWorkerCompletedEventArgs<T> : RunWorkerCompletedEventArgs
    {
        public RunWorkerCompletedEventArgs(object result, Exception error, bool cancelled)
            : base(result, error, cancelled)
        {
        }
    }
}
