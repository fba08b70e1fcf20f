using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace brilaLio
{
    partial class LocationBar
    {
        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private Elegant.Ui.TextBox gotoLocationBox;
        private ToolStrip operationToolStrip;
        private ToolStripButton upStripButton;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LocationBar));
            this.gotoLocationBox = new Elegant.Ui.TextBox();
            this.operationToolStrip = new System.Windows.Forms.ToolStrip();
            this.upStripButton = new System.Windows.Forms.ToolStripButton();
            this.operationToolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // gotoLocationBox
            // 
            this.gotoLocationBox.AcceptsReturn = true;
            this.gotoLocationBox.AcceptsTab = true;
            this.gotoLocationBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gotoLocationBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.gotoLocationBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystemDirectories;
            this.gotoLocationBox.BannerText = "Address";
            this.gotoLocationBox.Id = "757bdb9a-3c65-42c1-a8c6-14c9423ecee0";
            this.gotoLocationBox.InformativenessFixedLevel = "Elegant.Ui.TextBoxInformativenessLevel:TextBoxWithLabel";
            this.gotoLocationBox.LabelText = "Go To";
            this.gotoLocationBox.Location = new System.Drawing.Point(6, 6);
            this.gotoLocationBox.Name = "gotoLocationBox";
            this.gotoLocationBox.Size = new System.Drawing.Size(310, 21);
            this.gotoLocationBox.TabIndex = 8;
            this.gotoLocationBox.TextEditorWidth = 455;
            this.gotoLocationBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.gotoLocationBox_KeyUp);
            // 
            // operationToolStrip
            // 
            this.operationToolStrip.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.operationToolStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.operationToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.operationToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.upStripButton});
            this.operationToolStrip.Location = new System.Drawing.Point(330, 3);
            this.operationToolStrip.Name = "operationToolStrip";
            this.operationToolStrip.Size = new System.Drawing.Size(26, 25);
            this.operationToolStrip.TabIndex = 9;
            // 
            // upStripButton
            // 
            this.upStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.upStripButton.Enabled = false;
            this.upStripButton.Image = ((System.Drawing.Image)(resources.GetObject("upStripButton.Image")));
            this.upStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.upStripButton.Name = "upStripButton";
            this.upStripButton.Size = new System.Drawing.Size(23, 22);
            this.upStripButton.Text = "Up";
            // 
            // LocationBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.LightSkyBlue;
            this.Controls.Add(this.operationToolStrip);
            this.Controls.Add(this.gotoLocationBox);
            this.Name = "LocationBar";
            this.Size = new System.Drawing.Size(359, 34);
            this.Resize += new System.EventHandler(this.LocationBar_Resize);
            this.operationToolStrip.ResumeLayout(false);
            this.operationToolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
