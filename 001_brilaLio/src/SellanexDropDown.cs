/*
 * Keeps a capped, ordered list of entries behind a drop-down and rebuilds its popup of toggle
 * buttons from that list whenever the popup starts to open. AddItem, AddItems and AddStringArray
 * all funnel into CreatePopupMenuItem. It skips an entry whose Text already shows in the popup and
 * evicts the oldest stored entry and the oldest popup button at the cap. It also marks the new
 * button pressed when its entry matches SelectedItem. RefreshMenuItems drops entries that report
 * themselves invalid, and ToStringArray exports the remaining texts in stored order.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace brilaLio
{
    [ToolboxItem(true)]
    public class SellanexDropDown : Elegant.Ui.DropDown
    {
        /// <summary>
        /// Entries are kept in insertion order; index 0 is the oldest and is evicted first.
        /// </summary>
        protected Collection<SellanexDropDownItem> attachItems;
        protected string selectedItem;
        protected Elegant.Ui.Button defaultMenuItem;
        protected Int32 maxItemsCount;

        public SellanexDropDown()
        {
            selectedItem = string.Empty;
            maxItemsCount = 10;
            attachItems = new Collection<SellanexDropDownItem>();
            IsPopupOpen = false;
            // Rebuilding as the popup opens removes entries that have become invalid before the
            // user sees the list.
            IsPopupOpenChanging += (sender, e) =>
            {
                if (e.NewIsPopupOpenValue)
                {
                    RefreshMenuItems();
                }
            };
        }

        public string SelectedItem
        {
            get
            {
                return selectedItem;
            }

            // Setting the value rebuilds the popup, so Pressed moves to the button whose entry
            // matches the new text.
            set
            {
                selectedItem = value;
                RefreshMenuItems();
            }
        }

        public Elegant.Ui.ListWithEvents<Control> DropDownMenuItems
        {
            get
            {
                // This is an explicit cast, so it throws InvalidCastException if Popup holds
                // another type.
                Elegant.Ui.PopupMenu popupMenu = (Elegant.Ui.PopupMenu)Popup;

                return popupMenu.Items;
            }
        }

        public Int32 MaxItemsCount
        {
            get
            {
                return maxItemsCount;
            }

            // Eviction tests for equality with this value. Lowering it below the current count
            // therefore stops eviction instead of trimming the list.
            set
            {
                maxItemsCount = value;
            }
        }

        public Elegant.Ui.Button DefaultMenuItem
        {
            get
            {
                return defaultMenuItem;
            }

            set
            {
                defaultMenuItem = value;
            }
        }

        public virtual void RefreshMenuItems()
        {
            // The popup is cleared first so Contains finds nothing and every valid entry gets a
            // fresh button.
            DropDownMenuItems.Clear();

            List<SellanexDropDownItem> removeList = new List<SellanexDropDownItem>();

            // The loop walks a copy because CreatePopupMenuItem can remove and re-add entries in
            // attachItems, which would break enumeration of the live collection.
            foreach (SellanexDropDownItem currentItem in new List<SellanexDropDownItem>(attachItems))
            {
                if (currentItem.IsValid)
                {
                    CreatePopupMenuItem(currentItem);
                }
                else
                {
                    removeList.Add(currentItem);
                }
            }

            // Invalid entries are removed only after the loop, so the loop's collection is not
            // changed while it runs.
            foreach (SellanexDropDownItem removeItem in removeList)
            {
                attachItems.Remove(removeItem);
            }
        }

        public void CreatePopupMenuItem(SellanexDropDownItem item)
        {
            if (Contains(item))
            {
                return;
            }

            // With the cap at 10 and 10 stored entries, a new entry drops attachItems[0] and is
            // appended, leaving 10. This also runs when the entry is already stored, as during a
            // refresh, and then moves that entry from the front to the back.
            if (attachItems.Count == maxItemsCount)
            {
                attachItems.RemoveAt(0);
            }

            if (!attachItems.Contains(item))
            {
                attachItems.Add(item);
            }

            if (DropDownMenuItems.Count == maxItemsCount)
            {
                DropDownMenuItems.RemoveAt(0);
            }

            Elegant.Ui.ToggleButton menuItem = new Elegant.Ui.ToggleButton();

            menuItem.Id = Helper.GenerateGuid();
            // The name uses the popup count before the add: a drop-down named "dd" gives "dd0",
            // then "dd1".
            menuItem.Name = this.Name + DropDownMenuItems.Count.ToString();
            menuItem.Pressed = item.Equals(selectedItem);
            menuItem.Text = item.Text;
            menuItem.Click += item.Click;
            // Tag holds the entry so a click handler can get back to it from the sender.
            menuItem.Tag = item;

            DropDownMenuItems.Add(menuItem);
        }

        public void AddItem(SellanexDropDownItem item)
        {
            CreatePopupMenuItem(item);
        }

        public void AddItem(string item, EventHandler clickHandler)
        {
            SellanexDropDownItem dropDownItem = new SellanexDropDownItem(this, item, clickHandler);

            AddItem(dropDownItem);
        }

        /// <summary>
        /// A null array throws here, unlike AddStringArray, which ignores null.
        /// </summary>
        public void AddItems(SellanexDropDownItem[] items)
        {
            foreach (SellanexDropDownItem item in items)
            {
                CreatePopupMenuItem(item);
            }
        }

        public bool Contains(SellanexDropDownItem item)
        {
            return Contains(item.Text);
        }

        /// <summary>
        /// Matches exact text against the buttons now in the popup, not against attachItems.
        /// </summary>
        public bool Contains(string item)
        {
            if (DropDownMenuItems.Count == 0)
            {
                return false;
            }

            foreach (Elegant.Ui.Control currentItem in DropDownMenuItems)
            {
                if (currentItem.Text == item)
                {
                    return true;
                }
            }

            return false;
        }

        public void AddStringArray(string[] items, EventHandler clickHandler)
        {
            if (items != null)
            {
                foreach (string item in items)
                {
                    SellanexDropDownItem dropDownItem = new SellanexDropDownItem(this, item, clickHandler);

                    CreatePopupMenuItem(dropDownItem);
                }
            }
        }

        /// <summary>
        /// Invalid entries are skipped here but, unlike in RefreshMenuItems, are not removed.
        /// </summary>
        public virtual string[] ToStringArray()
        {
            List<string> itemsList = new List<string>();

            foreach (SellanexDropDownItem item in attachItems)
            {
                if (item.IsValid)
                {
                    itemsList.Add(item.Text);
                }
            }

            return itemsList.ToArray();
        }
    }
}
