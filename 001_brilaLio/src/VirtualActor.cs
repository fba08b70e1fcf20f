using System;
using System.Linq;
using System.Threading;
using System.ComponentModel;

namespace brilaLio
{
    /// <summary>
    /// Actor class body. Initializes the object data. All actor's action start from this class
    /// </summary>
    public abstract class VirtualActor
    {
        /// <summary>
        /// Event of execution start for each item
        /// </summary>
        public static event EventHandler<ProcessItemEventArgs> ItemStarted;

        /// <summary>
        /// Event of execution finish for each item
        /// </summary>
        public static event EventHandler<ProcessItemEventArgs> ItemFinished;

        /// <summary>
        /// Event of execution finish for all items
        /// </summary>
        public static event EventHandler<ProcessItemEventArgs> AllItemsFinished;

        /// <summary>
        /// the background execution manager
        /// </summary>
        protected BackgroundWorker worker;

        /// <summary>
        /// the protected constructor
        /// </summary>
        protected VirtualActor()
        {
            // Created here so that derived constructors, which run after this one, can attach
            // their handlers.
            worker = new BackgroundWorker();
        }

        /// <summary>
        /// called when any error happened before action start and the virtual method 'Prepare' is called
        /// </summary>
        /// <param name="itemCount"></param>
        protected void NotPrepared(int itemCount)
        {
            // With no listener there is nobody to report to.
            if (AllItemsFinished == null)
                return;

            // Nothing has run yet, so the whole batch counts as undone.
            ActionReport report = new ActionReport();

            report.ErrorItemsCount = 0;
            report.DoneItemsCount = 0;
            report.UndoneItemsCount = itemCount;

            AllItemsFinished(this, new ProcessItemEventArgs(report));
        }

        /// <summary>
        /// raise the event 'ItemStarted'
        /// </summary>
        /// <param name="curItemIndex"></param>
        protected void StartItem(int curItemIndex)
        {
            // These events are static: the handlers are shared by all actors and are called on the
            // worker thread, not the UI thread.
            if (ItemStarted != null)
                ItemStarted(this, new ProcessItemEventArgs(curItemIndex));
        }

        /// <summary>
        /// raise the event 'ItemFinished'
        /// </summary>
        /// <param name="curItemIndex"></param>
        /// <param name="curItemStatus"></param>
        /// <param name="exception"></param>
        protected void FinishItem(int curItemIndex, ItemStatus curItemStatus, SellanexException exception)
        {
            if (ItemFinished != null)
                ItemFinished(this, new ProcessItemEventArgs(curItemIndex, curItemStatus, exception));
        }

        /// <summary>
        /// raise the event 'AllItemsFinished'
        /// </summary>
        /// <param name="report"></param>
        protected void FinishAllItems(ActionReport report)
        {
            if (AllItemsFinished != null)
                AllItemsFinished(this, new ProcessItemEventArgs(report));
        }

        /// <summary>
        /// virtual method of single work
        /// </summary>
        protected virtual void Work()
        {
        }

        /// <summary>
        /// virtual method of preprocessing before action started
        /// </summary>
        protected virtual void Prepare()
        {
        }

        /// <summary>
        /// virtual method of postprocessing after action started
        /// </summary>
        protected virtual void Finish()
        {
            // Default post-processing opens the output folder; an override that does not call this
            // skips it.
            if (Global.CurrentPage.HasOutput)
                Helper.OpenDirectory(Global.MainWindow.DefaultOutputFolder);
        }
    }

    /// <summary>
    /// implements actor with item and option
    /// </summary>
    /// <typeparam name="ItemType">type of work item</typeparam>
    /// <typeparam name="OptionType">type of page option</typeparam>
    public abstract class Actor<ItemType, OptionType> : VirtualActor
        where ItemType : ActionItem
    {
        /// <summary>
        /// the page options
        /// </summary>
        protected OptionType pageOption;

        /// <summary>
        /// the work item
        /// </summary>
        protected ItemType workItem;

        /// <summary>
        /// the protected constructor
        /// </summary>
        protected Actor()
            : base()
        {
            // The base constructor has already created the worker, so it can be hooked here; every
            // actor of this type runs DoWork on its own worker.
            worker.DoWork += new DoWorkEventHandler(DoWork);
        }

        /// <summary>
        /// execute all works
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DoWork(object sender, DoWorkEventArgs e)
        {
            // Batch work runs at the lowest thread priority so it yields the CPU to the interface.
            Thread.CurrentThread.Priority = ThreadPriority.Lowest;

            // Execute passes the items array as the worker argument, so this cast only holds for
            // arrays of exactly ItemType.
            ItemType[] items = (ItemType[])e.Argument;

            int allItemsCount = items.Length;

            try
            {
                // If Prepare throws, no item runs: a cancel ends quietly, any other failure is
                // shown, and every item is reported as undone.
                Prepare();
            }
            catch (ActionCancelled)
            {
                NotPrepared(allItemsCount);
                return;
            }
            catch (SellanexException ex)
            {
                Global.MainWindow.ShowError(ex);

                NotPrepared(allItemsCount);
                return;
            }
            catch (Exception ex)
            {
                Global.MainWindow.ShowError(new SellanexException(ex.Message));

                NotPrepared(allItemsCount);
                return;
            }

            // create the report object
            ActionReport report = new ActionReport();

            // Undone starts at the full count and drops by one per processed item, so items
            // skipped by a cancel stay undone. Example: 5 items, cancelled after 2, gives Done +
            // Error = 2 and Undone = 3.
            report.UndoneItemsCount = items.Length;
            report.DoneItemsCount
            = report.ErrorItemsCount
            = 0;

            // Item indexes reported to listeners are 1-based.
            int currentItemIndex = 1;

            // execute all items one by one
            foreach (ItemType item in items)
            {
                // stop actions if cancelling
                if (MainForm.ActionCancelled)
                    break;

                // raise the event of item start
                StartItem(currentItemIndex);

                SellanexException itemException = null;
                ItemStatus itemStatus;

                try
                {
                    // execute single item operation
                    workItem = item;
                    // Work takes no parameters and reads the current item from this field, so one
                    // actor runs one batch at a time; RunWorkerAsync throws while the worker is
                    // busy.
                    Work();

                    report.DoneItemsCount++;
                    itemStatus = ItemStatus.Done;
                }
                catch (SellanexException ex)
                {
                    // A failed item is counted and reported, and the loop moves on to the next
                    // item.
                    report.ErrorItemsCount++;
                    itemStatus = ItemStatus.Error;
                    itemException = ex;
                }
                catch (Exception ex)
                {
                    report.ErrorItemsCount++;
                    itemStatus = ItemStatus.Error;
                    // Other exceptions are wrapped keeping only the message.
                    itemException = new SellanexException(ex.Message);
                }

                // decrease undone count
                report.UndoneItemsCount--;

                FinishItem(currentItemIndex, itemStatus, itemException);
                currentItemIndex++;
            }

            // postprocessing tasks
            try
            {
                // Errors from Finish are shown but never stop the final event; the finally also
                // raises it if showing the error throws.
                try
                {
                    Finish();
                }
                catch (Exception ex)
                {
                    Global.MainWindow.ShowError(new SellanexException(ex.Message));
                }
            }
            finally
            {
                // raise the event of all items finished
                FinishAllItems(report);
            }
        }

        /// <summary>
        /// execute the actor
        /// </summary>
        /// <param name="items">all work items</param>
        /// <param name="opt">the page option</param>
        public void Execute(ItemType[] items, OptionType opt)
        {
            // Stored before the worker starts, so Prepare and Work see the options for this batch.
            pageOption = opt;
            worker.RunWorkerAsync(items);
        }
    }
}
