/*
 * Builds a ribbon drop-down that offers five fixed image scale ratios as toggle buttons and
 * exposes the chosen index and ratio. Each button's Tag holds its index into scalesArray. A click
 * sets SelectedScaleIndex, whose setter raises SelectedIndexChanged, re-syncs the pressed states
 * and updates the current page.
 */
using System;

using Elegant.Ui;
using System.Drawing;

namespace brilaLio {
    class ImageScaleDropDown : DropDown {
        PopupMenu scales;
        /// <summary>
        /// This defaults to 0, so 100% (ratio 1.0) is selected until a click changes it.
        /// </summary>
        int selectedIndex;
        public float SelectedScaleRatio {
            get {
                return this.scalesArray[this.selectedIndex];
            }
        }

        public int SelectedScaleIndex {
            get {
                return this.selectedIndex;
            }
            set {
                // Indices outside scalesArray, or equal to the current one, are ignored with no
                // event and no page update.
                if (value >= 0 && value < this.scalesArray.Length && value != this.selectedIndex) {
                    this.selectedIndex = value;
                    if (this.SelectedIndexChanged != null)
                        this.SelectedIndexChanged(this, new EventArgs());

                    this.RefreshMenuItems();
                    Global.CurrentPage.UpdatePage();
                }
            }
        }

        public event EventHandler SelectedIndexChanged;
        float[] scalesArray = new float[] { 1.0f, 0.75f, 0.50f, 0.25f, 0.10f };
        public ImageScaleDropDown() {
            this.InitializeComponent();
            this.LoadScales();
        }

        public void InitializeComponent() {
            this.scales = new Elegant.Ui.PopupMenu();
            ((System.ComponentModel.ISupportInitialize)(this.scales)).BeginInit();
            // 
            // Id
            // 
            this.Id = "5e5bccbf-50af-4a2f-97d7-9223856051f9";
            // 
            // InformativenessFixedLevel
            // 
            this.InformativenessFixedLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:LargeImageWithText";
            // 
            // LargeImages
            // 
            this.LargeImages.Images.Add(new ControlImage("Normal", global::brilaLio.Properties.Resources.Scale));
            // 
            // Location
            // 
            this.Location = new System.Drawing.Point(218, 50);
            // 
            // Name
            // 
            this.Name = "ImageScale";
            // 
            // Popup
            // 
            this.Popup = this.scales;
            // 
            // ScreenTip
            // 
            this.ScreenTip.Caption = "Image Scale";
            this.ScreenTip.Image = global::brilaLio.Properties.Resources.Scale;
            this.ScreenTip.Text = "Scale the image to fit the page";
            // 
            // Size
            // 
            this.Size = new System.Drawing.Size(211, 24);
            // 
            // TabIndex
            // 
            this.TabIndex = 5;
            // 
            // Text
            // 
            this.Text = "Image Scale";
            // 
            // scales
            // 
            this.scales.PlacementMode = Elegant.Ui.PopupPlacementMode.MiddleRightOfMouseCursor;
            this.scales.Size = new System.Drawing.Size(100, 100);
            ((System.ComponentModel.ISupportInitialize)(this.scales)).EndInit();
        }

        void LoadScales() {
            for (int i = 0; i < this.scalesArray.Length; i++) {
                float ratio = this.scalesArray[i];
                // The ratio is truncated to a whole percent, e.g. 0.75 gives 75 and the label
                // "75%".
                int percent = (int)(ratio * 100);
                string displayText = percent.ToString() + "%";
                ToggleButton tb = new ToggleButton();
                tb.Id = Helper.GenerateGuid();
                tb.Name = this.Name + i.ToString();
                tb.Pressed = i == this.selectedIndex;
                tb.Text = displayText;
                tb.Click += new EventHandler(delegate(object sender, EventArgs e) {
                    ToggleButton b = (ToggleButton)sender;
                    // Tag is assigned below, after this handler is attached but before any click
                    // can run it.
                    this.SelectedScaleIndex = (int)b.Tag;
                    // This runs even when the setter ignored the click because that scale was
                    // already selected.
                    Global.CurrentPage.UpdatePage();
                });

                tb.Tag = i;
                this.scales.Items.Add(tb);
            }
        }

        void RefreshMenuItems() {
            foreach (ToggleButton b in this.scales.Items) {
                int idx = (int)b.Tag;
                b.Pressed = (idx == this.selectedIndex);
            }
        }
    }
}
