/*
 * A drop-down entry made of a text and a Click delegate, tied to the drop-down that owns it. Every
 * Equals overload compares only Text. Validity means Text names an existing file or directory,
 * unless a subclass overrides it.
 */
using System;
using System.IO;
using System.Windows.Forms;
using KNotifier;
using Elegant.Ui;

namespace brilaLio
{
    public class SellanexDropDownItem
    {
        public EventHandler Click;
        protected SellanexDropDown sellanexDropDown;

        /// <summary>
        /// Looks up the item through the clicked button's Tag and makes its text the owner's
        /// selection; other senders are ignored.
        /// </summary>
        public virtual void ClickThrough(Object sender, EventArgs e)
        {
            if (sender is ToggleButton)
            {
                ToggleButton button = (ToggleButton)sender;

                SellanexDropDownItem item = (SellanexDropDownItem)button.Tag;
                this.sellanexDropDown.SelectedItem = item.Text;
            }
        }

        public virtual bool IsValid
        {
            get
            {
                return !String.IsNullOrEmpty(Text) &&
                    (File.Exists(Text) || Directory.Exists(Text));
            }
        }

        public virtual string Text
        {
            get;
            protected set;
        }

        public SellanexDropDownItem(SellanexDropDown sellanexDropDown)
        {
            this.sellanexDropDown = sellanexDropDown;
            this.Text = String.Empty;
            // Added first, so ClickThrough runs before any handler passed to the second
            // constructor.
            this.Click += new EventHandler(this.ClickThrough);
        }

        public SellanexDropDownItem(SellanexDropDown sellanexDropDown, string text, EventHandler clickHandler)
            : this(sellanexDropDown)
        {
            this.Text = text;
            if (clickHandler != null)
            {
                this.Click += clickHandler;
            }
        }


        public bool Equals(SellanexDropDownItem rhs)
        {
            if (rhs == null)
            {
                return false;
            }

            return this.Text == rhs.Text;
        }

        /// <summary>
        /// Null or empty input is never equal, even to an item whose Text is empty.
        /// </summary>
        public bool Equals(string str)
        {
            if (String.IsNullOrEmpty(str))
            {
                return false;
            }

            return (str == this.Text);
        }

        public override bool Equals(Object obj)
        {
            // A string passed as object lands here and compares unequal; only the string overload
            // matches by text.
            if (obj == null || !(obj is SellanexDropDownItem))
            {
                return false;
            }

            return this.Equals((SellanexDropDownItem)obj);
        }

        public override int GetHashCode()
        {
            // Only the text, as in Equals, so items equal by text hash alike whichever drop-down
            // owns them.
            return this.Text.GetHashCode();

        }
    }
}
