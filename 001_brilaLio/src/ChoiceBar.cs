/*
 * Button bar reporting whether OK or Cancel was pressed. Both buttons share one click handler,
 * which stores Choice before raising ChoiceMade, so listeners can read Choice inside the event.
 * ResetChoice puts it back to None between uses.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace brilaLio
{
    [Obfuscation(Feature = "renaming", ApplyToMembers = true)]
    public partial class ChoiceBar : UserControl
    {
        public ChoiceBar()
        {
            InitializeComponent();
        }

        private void MakeChoice(object sender, EventArgs e)
        {
            // Any sender other than selectButton counts as Cancel.
            Choice = (sender == selectButton) ? UserChoice.Select : UserChoice.Cancel;

            if (ChoiceMade != null)
                ChoiceMade(sender, e);
        }

        public void ResetChoice()
        {
            Choice = UserChoice.None;
        }

        public bool SelectionEnabled
        {
            set { selectButton.Enabled = value; }
        }

        public event EventHandler ChoiceMade;

        public UserChoice Choice
        {
            get;
            protected set;
        }

        public void DoSelection()
        {
            selectButton.PerformClick();
        }

        /// <summary>
        /// Pins OK to the left and Cancel to the right, each 5 pixels in; at height 40 both become
        /// 30 tall.
        /// </summary>
        private void ChoiceBar_Resize(object sender, EventArgs e)
        {
            selectButton.Location = new System.Drawing.Point(5, 5);
            selectButton.Height = Height - 5 - 5;
            cancelButton.Location = new System.Drawing.Point(Width - 5 - cancelButton.Width, 5);
            cancelButton.Height = Height - 5 - 5;
        }
    }
}
