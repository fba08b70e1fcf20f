namespace brilaLio
{
    partial class ChoiceBar
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.selectButton = new Elegant.Ui.Button();
            this.cancelButton = new Elegant.Ui.Button();
            this.SuspendLayout();
            // 
            // selectButton
            // 
            this.selectButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.selectButton.Enabled = false;
            this.selectButton.Id = "feafa45b-c95f-497d-9ae4-32f4818e3402";
            this.selectButton.Location = new System.Drawing.Point(13, 10);
            this.selectButton.Name = "selectButton";
            this.selectButton.Size = new System.Drawing.Size(93, 22);
            this.selectButton.TabIndex = 0;
            this.selectButton.Text = "OK";
            this.selectButton.Click += new System.EventHandler(this.MakeChoice);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.cancelButton.Id = "5642cafa-9f2c-402a-b0c8-46651e8d87f8";
            this.cancelButton.Location = new System.Drawing.Point(177, 10);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(88, 22);
            this.cancelButton.TabIndex = 1;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.Click += new System.EventHandler(this.MakeChoice);
            // 
            // ChoiceBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.LightSkyBlue;
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.selectButton);
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.Name = "ChoiceBar";
            this.Size = new System.Drawing.Size(278, 40);
            this.Resize += new System.EventHandler(this.ChoiceBar_Resize);
            this.ResumeLayout(false);

        }

        #endregion

        private Elegant.Ui.Button selectButton;
        private Elegant.Ui.Button cancelButton;


    }
}
