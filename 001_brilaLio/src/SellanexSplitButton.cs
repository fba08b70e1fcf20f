/*
 * Keeps a list of attached items behind a split button's popup menu and rebuilds the menu from it.
 * Every rebuild clears the popup and adds one toggle button for each valid item whose text is not
 * already shown. It then drops invalid items from the list and, if nothing was added, shows a
 * default button copied from this button. Rebuilds happen when the popup is about to open and
 * whenever SelectedItem is set.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using KNotifier;
using Elegant.Ui;
using System.ComponentModel;
using Button = Elegant.Ui.Button;
using Control = System.Windows.Forms.Control;

namespace brilaLio
{
    [ToolboxItem(true)]
    public class SellanexSplitButton : SplitButton
    {
        protected Collection<SellanexSplitButtonItem> attachItems;
        /// <summary>
        /// Text of the chosen item; each item is compared with it when its button is created, to
        /// set Pressed.
        /// </summary>
        protected string selectedItem;
        protected Button defaultMenuItem;

        public string SelectedItem
        {
            get
            {
                return this.selectedItem;
            }
            set
            {
                this.selectedItem = value;
                this.RefreshMenuItems();
            }
        }

        /// <summary>
        /// Popup must be a PopupMenu, or the cast throws.
        /// </summary>
        public ListWithEvents<Control> DropDownMenuItems
        {
            get
            {
                // All menu items in current splitbutton.
                PopupMenu menu = (PopupMenu)this.Popup;
                return menu.Items;
            }
        }

        public Button DefaultMenuItem
        {
            get
            {
                return this.defaultMenuItem;
            }
            set
            {
                this.defaultMenuItem = value;
            }
        }

        public SellanexSplitButton() : base()
        {
            this.selectedItem = String.Empty;
            this.attachItems = new Collection<SellanexSplitButtonItem>();
            this.IsPopupOpen = false;

            this.IsPopupOpenChanging += delegate(object sender, IsPopupOpenChangingEventArgs e)
            {
                if (e.NewIsPopupOpenValue)
                {
                    RefreshMenuItems();
                }
            };
        }

        /// <summary>
        /// The default button is built once and reused. selectedItem is cleared through the field
        /// because the property would rebuild the menu and call this method again.
        /// </summary>
        protected void LoadDefaultMenuItem()
        {
            if (this.defaultMenuItem == null)
            {
                this.defaultMenuItem = new Button();
                this.defaultMenuItem.Text = this.Text;
                this.defaultMenuItem.CommandName = this.CommandName;
                this.defaultMenuItem.SmallImages.Images.AddRange(this.SmallImages.Images.ToArray());
            }

            this.DropDownMenuItems.Add(this.defaultMenuItem);
            this.selectedItem = String.Empty;
        }

        public virtual void RefreshMenuItems()
        {
            DropDownMenuItems.Clear();

            // Invalid items are removed after the loop, since removing from attachItems while
            // enumerating it would throw.
            Collection<SellanexSplitButtonItem> rejects = new Collection<SellanexSplitButtonItem>();

            foreach (SellanexSplitButtonItem item in attachItems)
            {
                if (item.IsValid)
                {
                    // The item is already in attachItems, so only its button is created.
                    CreatePopupMenuItem(item);
                }
                else
                {
                    rejects.Add(item);
                }
            }

            foreach (SellanexSplitButtonItem reject in rejects)
            {
                this.attachItems.Remove(reject);
            }

            if (DropDownMenuItems.Count == 0)
            {
                LoadDefaultMenuItem();
            }
        }

        public void CreatePopupMenuItem(SellanexSplitButtonItem item)
        {
            if (this.Contains(item))
            {
                return;
            }

            if (!attachItems.Contains(item))
            {
                attachItems.Add(item);
            }

            ToggleButton itemMenu = new ToggleButton();
            itemMenu.Id = Helper.GenerateGuid();
            // For example, a button named "Output" with two entries names the next one "Output2".
            itemMenu.Name = this.Name + DropDownMenuItems.Count.ToString();
            itemMenu.Pressed = item.Equals(this.selectedItem);
            itemMenu.Text = item.Text;
            // The item's delegate is attached as it is now; handlers added to item.Click later do
            // not reach this button.
            itemMenu.Click += item.Click;
            // Tag lets click handlers get the item back from the button.
            itemMenu.Tag = item;

            this.DropDownMenuItems.Add(itemMenu);
        }

        public void AddItem(SellanexSplitButtonItem item)
        {
            this.CreatePopupMenuItem(item);
        }

        public void AddItem(string item, EventHandler clickHandler)
        {
            SellanexSplitButtonItem splitButtonItem = new SellanexSplitButtonItem(this, item, clickHandler);

            AddItem(splitButtonItem);
        }

        public void AddItems(SellanexSplitButtonItem[] items)
        {
            foreach (SellanexSplitButtonItem item in items)
            {
                CreatePopupMenuItem(item);
            }
        }

        public bool Contains(SellanexSplitButtonItem item)
        {
            return Contains(item.Text);
        }

        public bool Contains(String item)
        {
            if (DropDownMenuItems.Count == 0)
            {
                return false;
            }

            // Every control in the popup is checked, including the default button, whose text is
            // this button's own.
            foreach (Control menu in DropDownMenuItems)
            {
                if (menu.Text == item)
                {
                    return true;
                }
            }

            return false;
        }


        public void AddStringArray(string[] items, EventHandler clickHandler)
        {
            if (items == null)
            {
                return;
            }

            foreach (string item in items)
            {
                SellanexSplitButtonItem splitButtonItem = new SellanexSplitButtonItem(this, item, clickHandler);

                CreatePopupMenuItem(splitButtonItem);
            }
        }

        public virtual string[] ToStringArray()
        {
            List<string> list = new List<string>();

            // Reads attachItems, not the popup, in insertion order, skipping invalid items.
            foreach (SellanexSplitButtonItem item in attachItems)
            {
                if (item.IsValid)
                {
                    list.Add(item.Text);
                }
            }

            return list.ToArray();
        }

    }
}
