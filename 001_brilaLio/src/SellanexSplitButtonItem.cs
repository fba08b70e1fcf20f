/*
 * Represents one split-button entry whose Text is treated as a path; it counts as valid only while
 * that path names an existing file or directory. Each item's Click chain starts with ClickThrough,
 * which writes the clicked entry's Text back to the owning split button as its selection, then
 * runs any handler the caller supplied. Equality goes by Text alone.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace brilaLio
{
    public class SellanexSplitButtonItem
    {
        public EventHandler Click;

        protected SellanexSplitButton splitButton;

        public virtual bool IsValid
        {
            get
            {
                // The file system is checked on every read, so the result can change between
                // calls.
                return !string.IsNullOrEmpty(Text) && (File.Exists(Text) || Directory.Exists(Text));
            }
        }

        public virtual void ClickThrough(object sender, EventArgs e)
        {
            // Other senders are ignored; a ToggleButton's Tag must hold a SellanexSplitButtonItem or
            // the cast throws.
            if (sender is Elegant.Ui.ToggleButton)
            {
                Elegant.Ui.ToggleButton selectedItem = (Elegant.Ui.ToggleButton)sender;
                SellanexSplitButtonItem theItem = (SellanexSplitButtonItem)(selectedItem.Tag);

                splitButton.SelectedItem = theItem.Text;
            }
        }

        public virtual string Text
        {
            get;
            protected set;
        }

        public SellanexSplitButtonItem(SellanexSplitButton splitButton)
        {
            this.splitButton = splitButton;
            Text = string.Empty;
            // ClickThrough is subscribed in the base constructor, so it runs before any handler
            // the three-argument constructor adds.
            Click += ClickThrough;
        }

        public SellanexSplitButtonItem(SellanexSplitButton splitButton, string text, EventHandler clickHandler) : this(splitButton)
        {
            Text = text;

            if (clickHandler != null)
            {
                Click += clickHandler;
            }
        }

        public bool Equals(SellanexSplitButtonItem rhs)
        {
            if (rhs == null)
            {
                return false;
            }
            else
            {
                return this.Text == rhs.Text;
            }
        }

        public bool Equals(string str)
        {
            // Null or empty never matches, even when Text is itself empty.
            if (string.IsNullOrEmpty(str))
            {
                return false;
            }

            return this.Text == str;
        }

        public override bool Equals(object obj)
        {
            if ((obj == null) || !(obj is SellanexSplitButtonItem))
            {
                return false;
            }

            return Equals((SellanexSplitButtonItem)obj);
        }

        public override int GetHashCode()
        {
            return this.Text.GetHashCode() | splitButton.GetHashCode();
        }
    }
}
