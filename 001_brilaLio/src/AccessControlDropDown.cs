/*
 * Builds a ribbon drop-down whose popup lists one toggle button per AccessControl enum value and
 * tracks which value is selected. When a button is clicked, the SelectedAccessControl setter
 * raises SelectedAccessControlChanged and re-syncs every button's pressed state, and then the
 * current page is refreshed.
 */
using System;

using Elegant.Ui;
using System.Drawing;

namespace brilaLio {
    class AccessControlDropDown : DropDown {
        PopupMenu accessControls;

        public event EventHandler SelectedAccessControlChanged;

        AccessControl selectedAccessControl;
        public AccessControl SelectedAccessControl {
            get {
                return selectedAccessControl;
            }
            set {
                // Assigning the value already selected does nothing: no event is raised and the
                // menu is not refreshed.
                if (value != selectedAccessControl) {
                    selectedAccessControl = value;
                    if (SelectedAccessControlChanged != null)
                        this.SelectedAccessControlChanged(this, new EventArgs());

                    RefreshMenuItems();
                }
            }
        }

        AccessControl[] accessControlValues = (AccessControl[])Enum.GetValues(typeof(AccessControl));
        public AccessControlDropDown()
        {
            InitializeComponent();
            this.LoadAccessControls();
        }

        public void InitializeComponent() {
            this.accessControls = new PopupMenu();
            ((System.ComponentModel.ISupportInitialize)(this.accessControls)).BeginInit();
            // 
            // Id
            // 
            this.Id = "490e461b-a649-488b-9130-0623b65b80a1";
            // 
            // InformativenessFixedLevel
            // 
            this.InformativenessFixedLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:LargeImageWithText";
            // 
            // LargeImages
            // 
            this.LargeImages.Images.Add(new ControlImage("Normal", global::brilaLio.Properties.Resources.AccessControl));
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
            this.Popup = this.accessControls;
            // 
            // ScreenTip
            // 
            this.ScreenTip.Caption = "Access Control";
            this.ScreenTip.Image = global::brilaLio.Properties.Resources.AccessControl;
            this.ScreenTip.Text = "Change the access control level of your uploaded documents";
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
            this.Text = "Access Control";
            // 
            // accessControls
            // 
            this.accessControls.PlacementMode = Elegant.Ui.PopupPlacementMode.MiddleRightOfMouseCursor;
            this.accessControls.Size = new System.Drawing.Size(100, 100);
            ((System.ComponentModel.ISupportInitialize)(this.accessControls)).EndInit();
        }

        void LoadAccessControls() {
            // The starting value is written to the field rather than the property, so no change
            // event fires during construction.
            this.selectedAccessControl = AccessControl.Private;

            for (int i = 0; i < this.accessControlValues.Length; i++) {
                AccessControl ac = this.accessControlValues[i];
                ToggleButton tb = new ToggleButton();
                tb.Id = Helper.GenerateGuid();
                tb.Name = ac.ToString();
                tb.Tag = ac;
                tb.Text = ac.ToString();
                tb.Pressed = this.selectedAccessControl == ac;
                // The handler reads the enum value back from the button's Tag, so Tag must stay an
                // AccessControl for this cast and for RefreshMenuItems.
                tb.Click += new EventHandler(delegate(object sender, EventArgs e) {
                    ToggleButton b = (ToggleButton)sender;
                    this.SelectedAccessControl = (AccessControl)b.Tag;
                    // This runs on every click, even when the setter ignored an unchanged value.
                    Global.CurrentPage.UpdatePage();
                });

                this.accessControls.Items.Add(tb);
            }
        }

        void RefreshMenuItems() {
            foreach (ToggleButton b in this.accessControls.Items) {
                AccessControl ac = (AccessControl)b.Tag;
                b.Pressed = (ac == this.SelectedAccessControl);
            }
        }
    }
}
