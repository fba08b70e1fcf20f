/*
 * Shows an error text in a resizable tool window; the Close button, which is also the accept
 * button, closes the form.
 */
using System;
using System.Windows.Forms;

namespace brilaLio
{
    public partial class ErrorMessageForm : Form
    {
        public ErrorMessageForm(string errorMessage)
        {
            InitializeComponent();
            errorMessageBox.Text = errorMessage;
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
