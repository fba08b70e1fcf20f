/*
 * A fixed dialog without window buttons that shows a spinner, a searching message and a Cancel
 * button. Clicking Cancel raises UserCancelled for whoever subscribed, and the form does nothing
 * else to stop any work.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Elegant.Ui;

namespace brilaLio
{
    internal class ProgressDialog : Form
    {
        public delegate void CancelCallback();

        private IContainer components;

        private CNPOPSOFT.Controls.LoadingCircle LoadingCircle;

        private System.Windows.Forms.Label LoadingMessage;

        private Elegant.Ui.Button Cancel;

        public event CancelCallback UserCancelled;

        public ProgressDialog()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// With no subscriber the click does nothing.
        /// </summary>
        private void Cancel_Click(object sender, EventArgs e)
        {
            if (this.UserCancelled != null)
            {
                this.UserCancelled();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// ControlBox is false, so the Cancel button is the dialog's only control for stopping.
        /// </summary>
        private void InitializeComponent()
        {
            this.LoadingCircle = new CNPOPSOFT.Controls.LoadingCircle();
            this.LoadingMessage = new System.Windows.Forms.Label();
            this.Cancel = new Elegant.Ui.Button();
            base.SuspendLayout();
            this.LoadingCircle.Active = true;
            this.LoadingCircle.BackColor = Color.Transparent;
            this.LoadingCircle.Color = SystemColors.Window;
            this.LoadingCircle.ForeColor = SystemColors.HotTrack;
            this.LoadingCircle.InnerCircleRadius = 8;
            this.LoadingCircle.Location = new Point(464, 28);
            this.LoadingCircle.Margin = new Padding(4);
            this.LoadingCircle.Name = "LoadingCircle";
            this.LoadingCircle.NumberSpoke = 24;
            this.LoadingCircle.OuterCircleRadius = 9;
            this.LoadingCircle.RotationSpeed = 80;
            this.LoadingCircle.Size = new Size(51, 26);
            this.LoadingCircle.SpokeThickness = 4;
            this.LoadingCircle.StylePreset = CNPOPSOFT.Controls.LoadingCircle.StylePresets.IE7;
            this.LoadingCircle.TabIndex = 0;
            this.LoadingCircle.Text = "LoadingCircle";
            this.LoadingMessage.AutoSize = true;
            this.LoadingMessage.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.LoadingMessage.Location = new Point(16, 28);
            this.LoadingMessage.Margin = new Padding(4, 0, 4, 0);
            this.LoadingMessage.Name = "LoadingMessage";
            this.LoadingMessage.Size = new Size(280, 27);
            this.LoadingMessage.TabIndex = 1;
            this.LoadingMessage.Text = "Searching files, please wait...";
            this.Cancel.Id = "015d4b2f-643d-4dd0-b467-d9fa67892238";
            this.Cancel.Location = new Point(383, 83);
            this.Cancel.Name = "Cancel";
            this.Cancel.Size = new Size(132, 26);
            this.Cancel.TabIndex = 2;
            this.Cancel.Text = "Cancel Searching";
            this.Cancel.Click += Cancel_Click;
            base.AutoScaleDimensions = new SizeF(8f, 15f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.DimGray;
            base.ClientSize = new Size(561, 159);
            base.ControlBox = false;
            base.Controls.Add(this.Cancel);
            base.Controls.Add(this.LoadingMessage);
            base.Controls.Add(this.LoadingCircle);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.Margin = new Padding(4);
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "ProgressDialog";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Searching...";
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
