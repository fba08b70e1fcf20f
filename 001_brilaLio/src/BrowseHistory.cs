/*
 * Keeps a most-recent-first list of at most five distinct items, dropping the oldest when a sixth
 * arrives.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace brilaLio
{
    public class BrowseHistory
    {
        private int maxHistoryCount = 5;
        private List<BaseItem> history = new List<BaseItem>();

        public void Add(BaseItem item)
        {
            // An item already present is ignored, so it keeps its old position.
            if (history.Contains(item))
                return;

            history.Insert(0, item);

            if (history.Count > maxHistoryCount)
                history.RemoveAt(history.Count - 1);
        }

        public ReadOnlyCollection<BaseItem> Items
        {
            get { return new ReadOnlyCollection<BaseItem>(history); }
        }
    }
}
