/*
 * Carries the data for the three actor events: ItemStarted gets only the index, ItemFinished gets
 * the index, status and exception, and AllItemsFinished gets the report.
 */
using System;

namespace brilaLio
{
    /// <summary>
    /// the class for event argument
    /// </summary>
    public class ProcessItemEventArgs : EventArgs
    {
        /// <summary>
        /// Item position as counted by Actor.DoWork, starting at 1; it stays 0 in the report-only
        /// form.
        /// </summary>
        public int Index;
        public ItemStatus Status;
        public ActionReport Report;
        public SellanexException Exception;

        public ProcessItemEventArgs(int index)
        {
            Index = index;
        }

        public ProcessItemEventArgs(int index, ItemStatus status, SellanexException exception)
        {
            Index = index;
            Status = status;
            Exception = exception;
        }

        public ProcessItemEventArgs(ActionReport report)
        {
            Report = report;
        }
    }
}
