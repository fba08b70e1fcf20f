namespace brilaLio
{
    partial class FilesSelector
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
            this.fileExplorer = new brilaLio.FileExplorer();
            this.SuspendLayout();
            // 
            // fileExplorer
            // 
            this.fileExplorer.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.fileExplorer.AutoScroll = true;
            this.fileExplorer.Filter = "All Files|*.*";
            this.fileExplorer.InitialDirectory = null;
            this.fileExplorer.Location = new System.Drawing.Point(13, 13);
            this.fileExplorer.Margin = new System.Windows.Forms.Padding(4);
            this.fileExplorer.MultiSelect = true;
            this.fileExplorer.Name = "fileExplorer";
            this.fileExplorer.Size = new System.Drawing.Size(894, 342);
            this.fileExplorer.TabIndex = 0;
            this.fileExplorer.SelectionDone += new System.EventHandler(this.fileExplorer_SelectionDone);
            // 
            // FilesSelector
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.LightSkyBlue;
            this.ClientSize = new System.Drawing.Size(System.Windows.Forms.SystemInformation.WorkingArea.Width - 100 - 100, 400);
            this.Controls.Add(this.fileExplorer);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FilesSelector";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Select Files";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FilesSelector_FormClosing);
            this.Resize += new System.EventHandler(this.FilesSelector_Resize);
            this.ResumeLayout(false);

        }

        #endregion

        private FileExplorer fileExplorer;
    }
}
