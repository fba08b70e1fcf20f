using System.Linq;
using System.Drawing.Design;

namespace brilaLio
{
    /// <summary>
    /// the base class all action items
    /// </summary>
    public class ActionItem
    {
        public string Source;

        /// <summary>
        /// Returns the source path, so an item shows as its path wherever it is turned into text;
        /// null until Source is set.
        /// </summary>
        public override string ToString()
        {
            return Source;
        }
    }

    /// <summary>
    /// base of action items with destination property
    /// </summary>
    public class DestinationItem : ActionItem
    {
        public string Destination;
    }

    /// <summary>
    /// base ojf all action items with from and to properties
    /// </summary>
    class MergeItem : ActionItem
    {
        public int From;

        public int To;
    }
    
    /// <summary>
    /// split item with destination property
    /// </summary>
    class SplitItem : MergeItem
    {
        /// <summary>
        /// Starts as an empty string rather than null.
        /// </summary>
        public string Destination = string.Empty;
    }
}
