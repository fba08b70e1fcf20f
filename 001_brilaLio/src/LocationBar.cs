/*
 * Wraps an address text box and an Up button, and gives the hosting browser the text, the button's
 * enabled state and two events.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace brilaLio
{
    public partial class LocationBar : UserControl
    {
        /// <summary>
        /// Backs LocationTextChanged. It is raised from KeyUp rather than a text-change event, so
        /// only keystrokes notify listeners, not values set from code.
        /// </summary>
        private EventHandler textChanged;
        public string LocationText
        {
            get
            {
                return gotoLocationBox.Text;
            }
            set
            {
                // Skips writes while the box has focus, so tree selection changes do not overwrite
                // what the user is typing.
                if (!gotoLocationBox.ContainsFocus)
                {
                    gotoLocationBox.Text = value;
                }
            }
        }

        [DefaultValue(false)]
        public bool CanGoUp
        {
            set
            {
                upStripButton.Enabled = value;
            }
        }

        public event EventHandler GoUp { add { upStripButton.Click += value; } remove { upStripButton.Click -= value; } }
        public event EventHandler LocationTextChanged
        {
            add
            {
                textChanged += value;
            }
            remove
            {
                textChanged -= value;
            }
        }

        public LocationBar()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fires on every key release, including keys that leave the text unchanged, with the text
        /// box as sender.
        /// </summary>
        private void gotoLocationBox_KeyUp(object sender, KeyEventArgs e)
        {
            if (textChanged != null)
            {
                textChanged(sender, e);
            }
        }

        /// <summary>
        /// Pins the Up strip to the right edge and stretches the box across the rest. Example: at
        /// width 359 with a 26-wide strip, the strip sits at x=328 and the box is 318 wide.
        /// </summary>
        private void LocationBar_Resize(object sender, EventArgs e)
        {
            operationToolStrip.Location = new Point(Width - 5 - operationToolStrip.Width, 5);
            gotoLocationBox.Location = new Point(5, 5);
            gotoLocationBox.Width = operationToolStrip.Left - 5 - gotoLocationBox.Left;
        }


    }
}
