/*
 * Provides the shared base for watermark pages. It builds a layout ribbon group with horizontal
 * and vertical position, rotation, opacity and an overlay/underlay choice, plus a preview toggle.
 * It turns those inputs into a position in points, an opacity fraction and an embedding level. It
 * drives the shared previewer window, which draws through the subclass's RenderPage. It also reads
 * and writes the layout as a Layout element of an XML action clip, and turns grid rows into
 * WatermarkItem work items. LayoutGallery is not created here, so it must be assigned before
 * InstallEventHandlers, UpdatePage or any layout property is used.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Elegant.Ui;
using PdfSharp;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Content;
using PdfSharp.Pdf.Content.Objects;
using System.Xml;
using System.Drawing;

namespace brilaLio
{
    /// <summary>
    /// The base class of the <see cref="TextWatermarkPage"/> and
    /// <see cref="ImageWatermarkPage"/>.
    /// </summary>
    abstract class WatermarkPage : ActionPage<DestinationItem, WatermarkOption>
    {
        /// <summary>
        /// Gets whether or not to load the background thumbnails.
        /// Always returns true to indicate that the background
        /// needs to be loaded.
        /// </summary>
        protected override bool NeedBackgroundLoading
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// Gets the action name which will be shown on the toolstrip of the <see cref="SelectionWindow"/>. 
        /// </summary>
        public override string ActionName
        {
            get
            {
                // Prefixes the selected layout's kind name to the base action name, so a Custom
                // layout shows "Custom" followed by the base text.
                return LayoutGallery.SelectedLayout.Kind.ToString() + base.ActionName;
            }

        }

        public override bool SelectionSensitive
        {
            get
            {
                return true;
            }
        }

        #region UI Elements
        /// <summary>
        /// Used to show the layout options
        /// </summary>
        protected RibbonGroup LayoutGroup;
        /// <summary>
        /// Used to set the horizontal position in inch via <see cref="NumericUpDown.Value"/>
        /// property to add flexibility to custom layout
        /// </summary>
        protected NumericUpDown HorizontalPosition;
        /// <summary>
        /// Used to set the vertical position in inch via <see cref="NumericUpDown.Value"/>
        /// property to add flexibility to custom layout
        /// </summary>
        protected NumericUpDown VerticalPosition;
        /// <summary>
        /// Used to describe <see cref="HorizontalPosition"/>
        /// </summary>
        protected Label HorizontalPositionDescription;
        /// <summary>
        /// Used to describe <see cref="VerticalPosition"/>
        /// </summary>
        protected Label VerticalPositionDescription;
        /// <summary>
        /// Used to set the rotation in degrees via <see cref="NumericUpDown.Value"/>
        /// property to add flexibility to custom layout
        /// </summary>
        protected NumericUpDown Rotation;
        /// <summary>
        /// Used to set the opacity level via <see cref="NumericUpDown.Value"/>
        /// property to add flexibility to custom layout
        /// </summary>
        protected NumericUpDown OpacityLevel;
        /// <summary>
        /// Used to describe <see cref="Rotation"/>
        /// </summary>
        protected Label RotationDescription;
        /// <summary>
        /// Used to describe <see cref="OpacityLevel"/>
        /// </summary>
        protected Label OpacityLevelDescription;
        /// <summary>
        /// Used to draw a line in the <see cref="LayoutGroup"/>
        /// </summary>
        protected Separator Separator;
        /// <summary>
        /// Indicates that the mark embedding level is
        /// <see cref="WatermarkEmbeddingLevel.Overlay"/>
        /// </summary>
        protected RadioButton Overlay;
        /// <summary>
        /// Indicates that the mark embedding level is
        /// <see cref="WatermarkEmbeddingLevel.Underlay"/>
        /// </summary>
        protected RadioButton Underlay;
        /// <summary>
        /// Used to show the preview toolstrip button
        /// </summary>
        protected RibbonGroup PreviewGroup;
        /// <summary>
        /// Toggles the preview window
        /// </summary>
        protected ToggleButton Preview;
        /// <summary>
        /// The preview gallery of layout
        /// </summary>
        protected LayoutGallery LayoutGallery;
        #endregion

        #region New/Init/Install
        /// <summary>
        /// Creates every control that InitializeComponent configures, after the base controls; it
        /// must run before InitializeComponent, which dereferences each of these fields.
        /// </summary>
        protected override void NewUpObjects()
        {
            base.NewUpObjects();
            LayoutGroup = new RibbonGroup();
            HorizontalPosition = new NumericUpDown();
            VerticalPosition = new NumericUpDown();
            HorizontalPositionDescription = new Label();
            VerticalPositionDescription = new Label();
            Separator = new Separator();
            Rotation = new NumericUpDown();
            OpacityLevel = new NumericUpDown();
            RotationDescription = new Label();
            OpacityLevelDescription = new Label();
            Overlay = new RadioButton();
            Underlay = new RadioButton();
            PreviewGroup = new RibbonGroup();
            Preview = new ToggleButton();
        }

        /// <summary>
        /// Suspends init and layout on the page and groups so the property batch does not relayout
        /// piece by piece, then resumes them at the end. The decimal bit arrays follow
        /// System.Decimal's layout (low, mid, high, flags with the scale in bits 16–23 and the sign
        /// in bit 31). Position therefore steps by 0.1 inch within ±65536, and rotation spans ±360
        /// degrees. Opacity starts at 100, and Overlay starts checked. Overlay and Underlay share
        /// the radio group "WatermarkLevel", so checking one clears the other.
        /// </summary>
        protected override void InitializeComponent()
        {
            base.InitializeComponent();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.LayoutGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.HorizontalPosition)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.VerticalPosition)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Rotation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OpacityLevel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PreviewGroup)).BeginInit();
            this.PreviewGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // PreviewGroup
            // 
            this.Controls.Add(this.PreviewGroup);
            // 
            // LayoutGroup
            // 
            this.LayoutGroup.BackColor = System.Drawing.SystemColors.Control;
            this.LayoutGroup.Controls.Add(this.HorizontalPosition);
            this.LayoutGroup.Controls.Add(this.VerticalPosition);
            this.LayoutGroup.Controls.Add(this.Rotation);
            this.LayoutGroup.Controls.Add(this.HorizontalPositionDescription);
            this.LayoutGroup.Controls.Add(this.VerticalPositionDescription);
            this.LayoutGroup.Controls.Add(this.RotationDescription);
            this.LayoutGroup.Controls.Add(this.Separator);
            this.LayoutGroup.Controls.Add(this.OpacityLevel);
            this.LayoutGroup.Controls.Add(this.Overlay);
            this.LayoutGroup.Controls.Add(this.Underlay);
            this.LayoutGroup.Controls.Add(this.OpacityLevelDescription);
            this.LayoutGroup.DialogLauncherButtonVisible = false;
            this.LayoutGroup.Id = "f61e2f70-fa6d-4804-9117-8d32e890ce7a";
            this.LayoutGroup.Location = new System.Drawing.Point(222, 3);
            this.LayoutGroup.Name = "LayoutGroup";
            this.LayoutGroup.Size = new System.Drawing.Size(342, 94);
            this.LayoutGroup.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::brilaLio.Properties.Resources.Layout16)});
            this.LayoutGroup.TabIndex = 1;
            this.LayoutGroup.Text = "Layout";
            // 
            // HorizontalPosition
            // 
            this.HorizontalPosition.DecimalPlaces = 1;
            this.HorizontalPosition.Id = "99f71fe5-aaae-4160-affc-bf218700641f";
            this.HorizontalPosition.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.HorizontalPosition.LabelText = "Horizontal";
            this.HorizontalPosition.Location = new System.Drawing.Point(25, 10);
            this.HorizontalPosition.Maximum = new decimal(new int[] {
            65536,
            0,
            0,
            0});
            this.HorizontalPosition.Minimum = new decimal(new int[] {
            65536,
            0,
            0,
            -2147483648});
            this.HorizontalPosition.Name = "HorizontalPosition";
            this.HorizontalPosition.ScreenTip.Caption = "Horizontal Position";
            this.HorizontalPosition.ScreenTip.Text = "Change the horizontal position";
            this.HorizontalPosition.Size = new System.Drawing.Size(106, 24);
            this.HorizontalPosition.TabIndex = 4;
            this.HorizontalPosition.TextEditorWidth = 25;
            // 
            // VerticalPosition
            // 
            this.VerticalPosition.DecimalPlaces = 1;
            this.VerticalPosition.Id = "4E22DBDB-B596-4914-85BC-53D249FE78EA";
            this.VerticalPosition.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.VerticalPosition.LabelAreaWidthTemplate = "Horizontal";
            this.VerticalPosition.LabelText = "Vertical";
            this.VerticalPosition.Location = new System.Drawing.Point(25, 42);
            this.VerticalPosition.Maximum = new decimal(new int[] {
            65536,
            0,
            0,
            0});
            this.VerticalPosition.Minimum = new decimal(new int[] {
            65536,
            0,
            0,
            -2147483648});
            this.VerticalPosition.Name = "VerticalPosition";
            this.VerticalPosition.ScreenTip.Caption = "Vertical Position";
            this.VerticalPosition.ScreenTip.Text = "Change the vertical position";
            this.VerticalPosition.Size = new System.Drawing.Size(106, 24);
            this.VerticalPosition.TabIndex = 5;
            this.VerticalPosition.TextEditorWidth = 25;
            // 
            // HorizontalPositionDescription
            // 
            this.HorizontalPositionDescription.Id = "DCA10FA4-726B-4afb-AD78-0732BD69370E";
            this.HorizontalPositionDescription.Location = new System.Drawing.Point(132, 10);
            this.HorizontalPositionDescription.Name = "HorizontalPositionDescription";
            this.HorizontalPositionDescription.Size = new System.Drawing.Size(10, 24);
            this.HorizontalPositionDescription.TabIndex = 6;
            this.HorizontalPositionDescription.Text = "in";
            this.HorizontalPositionDescription.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // VerticalPositionDescription
            // 
            this.VerticalPositionDescription.Id = "78D1A26E-F23E-4cd5-A3A6-941072DCF06E";
            this.VerticalPositionDescription.Location = new System.Drawing.Point(132, 42);
            this.VerticalPositionDescription.Name = "HorizontalPositionDescription";
            this.VerticalPositionDescription.Size = new System.Drawing.Size(10, 24);
            this.VerticalPositionDescription.TabIndex = 7;
            this.VerticalPositionDescription.Text = "in";
            this.VerticalPositionDescription.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Separator
            // 
            this.Separator.Id = "D74C0191-54FF-4145-A890-DECFBDEB4185";
            this.Separator.Location = new System.Drawing.Point(145, 7);
            this.Separator.Name = "Separator";
            this.Separator.Size = new System.Drawing.Size(2, 60);
            this.Separator.TabIndex = 14;
            this.Separator.Text = "Separator";
            // 
            // Rotation
            // 
            this.Rotation.Id = "13FC43BC-ED2E-47a7-B036-3337342AB630";
            this.Rotation.LabelText = "Rotation";
            this.Rotation.LabelAreaWidthTemplate = "Horizontal";
            this.Rotation.Location = new System.Drawing.Point(151, 10);
            this.Rotation.Maximum = new decimal(new int[] {
            360,
            0,
            0,
            0});
            this.Rotation.Minimum = new decimal(new int[] {
            360,
            0,
            0,
            -2147483648});
            this.Rotation.Name = "Rotation";
            this.Rotation.ScreenTip.Caption = "Rotation";
            this.Rotation.ScreenTip.Text = "Change the rotation";
            this.Rotation.Size = new System.Drawing.Size(96, 24);
            this.Rotation.TabIndex = 9;
            this.Rotation.TextEditorWidth = 25;
            // 
            // OpacityLevel
            // 
            this.OpacityLevel.Id = "3B2FAA7C-0E7B-467c-A5AD-8139E4137806";
            this.OpacityLevel.LabelAreaWidthTemplate = "Rotation";
            this.OpacityLevel.LabelText = "Opacity";
            this.OpacityLevel.Location = new System.Drawing.Point(151, 42);
            this.OpacityLevel.Name = "OpacityLevel";
            this.OpacityLevel.ScreenTip.Caption = "Opacity Level";
            this.OpacityLevel.ScreenTip.Text = "Change the opacity level";
            this.OpacityLevel.Size = new System.Drawing.Size(96, 24);
            this.OpacityLevel.TabIndex = 11;
            this.OpacityLevel.TextEditorWidth = 25;
            this.OpacityLevel.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            // 
            // RotationDescription
            // 
            this.RotationDescription.Id = "EA0F554A-77BF-40bf-998F-9A43D2C750FF";
            this.RotationDescription.Location = new System.Drawing.Point(248, 10);
            this.RotationDescription.Name = "RotationDescription";
            this.RotationDescription.Size = new System.Drawing.Size(90, 24);
            this.RotationDescription.TabIndex = 12;
            this.RotationDescription.Text = "clockwise";
            this.RotationDescription.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // OpacityLevelDescription
            // 
            this.OpacityLevelDescription.Id = "17796627-9ABB-4dcf-9740-081B0229414F";
            this.OpacityLevelDescription.Location = new System.Drawing.Point(248, 42);
            this.OpacityLevelDescription.Name = "OpacityLevelDescription";
            this.OpacityLevelDescription.Size = new System.Drawing.Size(10, 24);
            this.OpacityLevelDescription.TabIndex = 13;
            this.OpacityLevelDescription.Text = "%";
            this.OpacityLevelDescription.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Overlay
            // 
            this.Overlay.Checked = true;
            this.Overlay.Id = "861b2ab8-d24a-479c-972a-2da8c2f67430";
            this.Overlay.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.Overlay.InformativenessFixedLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
            this.Overlay.Location = new System.Drawing.Point(480, 235);
            this.Overlay.Name = "Overlay";
            this.Overlay.RadioGroupName = "WatermarkLevel";
            this.Overlay.ScreenTip.Text = "Layer watermark on top of the page. You should use it when underlay watermark is" +
    " invisible.";
            this.Overlay.Size = new System.Drawing.Size(143, 37);
            this.Overlay.TabIndex = 12;
            this.Overlay.Text = "Overlay";
            this.Overlay.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            // 
            // Underlay
            // 
            this.Underlay.Id = "490e461b-a649-488b-9130-0623b65b80a1";
            this.Underlay.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.Underlay.InformativenessFixedLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
            this.Underlay.Location = new System.Drawing.Point(480, 273);
            this.Underlay.Name = "Underlay";
            this.Underlay.RadioGroupName = "WatermarkLevel";
            this.Underlay.ScreenTip.Text = "Layout watermark beneath the page. It is preferred and is the default choice wit" +
    "h built-in layouts.";
            this.Underlay.Size = new System.Drawing.Size(143, 37);
            this.Underlay.TabIndex = 13;
            this.Underlay.Text = "Underlay";
            this.Underlay.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            // 
            // PreviewGroup
            // 
            this.PreviewGroup.Controls.Add(this.Preview);
            this.PreviewGroup.DialogLauncherButtonVisible = false;
            this.PreviewGroup.Id = Helper.GenerateGuid();
            this.PreviewGroup.Location = new System.Drawing.Point(566, 3);
            this.PreviewGroup.Name = "PreviewGroup";
            this.PreviewGroup.Size = new System.Drawing.Size(71, 94);
            this.PreviewGroup.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::brilaLio.Properties.Resources.Preview16)});
            this.PreviewGroup.TabIndex = 3;
            this.PreviewGroup.Text = "Preview";
            // 
            // Preview
            // 
            this.Preview.Id = Helper.GenerateGuid();
            this.Preview.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::brilaLio.Properties.Resources.Preview)});
            this.Preview.Location = new System.Drawing.Point(4, 2);
            this.Preview.Name = "WatermarkPreview";
            this.Preview.ScreenTip.Caption = "Preview";
            this.Preview.ScreenTip.Image = global::brilaLio.Properties.Resources.Preview;
            this.Preview.ScreenTip.Text = "Preview the watermark on a specific PDF document";
            this.Preview.Size = new System.Drawing.Size(62, 72);
            this.Preview.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::brilaLio.Properties.Resources.Preview16)});
            this.Preview.TabIndex = 0;
            this.Preview.Text = "Preview";
            // 
            // WatermarkPage
            // 
            ((System.ComponentModel.ISupportInitialize)(this.LayoutGroup)).EndInit();
            this.LayoutGroup.ResumeLayout(false);
            this.LayoutGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.HorizontalPosition)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.VerticalPosition)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Rotation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.OpacityLevel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PreviewGroup)).EndInit();
            this.PreviewGroup.ResumeLayout(false);
            this.PreviewGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Installed the event handlers
        /// </summary>
        protected override void InstallEventHandlers()
        {
            // Each layout parameter change only redraws an open preview; it does not re-evaluate
            // which controls are enabled.
            Preview.PressedChanged += new EventHandler(Preview_PressedChanged);
            HorizontalPosition.ValueChanged += new EventHandler(CustomLayout_Changed);
            VerticalPosition.ValueChanged += new EventHandler(CustomLayout_Changed);
            Rotation.ValueChanged += new EventHandler(CustomLayout_Changed);
            OpacityLevel.ValueChanged += new EventHandler(CustomLayout_Changed);
            // Runs UpdatePage first so the custom parameters are enabled or disabled for the new
            // layout before the preview redraws with it.
            LayoutGallery.SelectedItemChanged += (sender, e) =>
                {
                    UpdatePage();
                    UpdatePreviewer();
                };
            LayoutGallery.HoveredItemChanged += new EventHandler<GalleryHoveredItemChangedEventArgs>(Gallery_HoveredItemChanged);
            // Keeps the toggle in step when the previewer is shown or hidden by other means;
            // Pressed is written only on a mismatch, avoiding a redundant change.
            Global.MainWindow.Previewer.VisibleChanged += (sender, e) =>
                {
                    if (Preview.Pressed != Global.MainWindow.Previewer.Visible)
                    {
                        Preview.Pressed = Global.MainWindow.Previewer.Visible;
                    }
                };
        }
        #endregion

        /// <summary>
        /// Enables or disables the layout parameters
        /// </summary>
        /// <param name="enable">True to enable, false to disable.</param>
        protected void EnableLayoutParameters(bool enable)
        {
            // Switches the value editors, their unit labels and both embedding radio buttons
            // together; the separator, the groups and the gallery are left to UpdatePage.
            HorizontalPosition.Enabled = enable;
            HorizontalPositionDescription.Enabled = enable;
            VerticalPosition.Enabled = enable;
            VerticalPositionDescription.Enabled = enable;
            Rotation.Enabled = enable;
            RotationDescription.Enabled = enable;
            OpacityLevel.Enabled = enable;
            OpacityLevelDescription.Enabled = enable;
            Overlay.Enabled = enable;
            Underlay.Enabled = enable;
        }

        /// <summary>
        /// Gets the watermark position entered by the end-users
        /// </summary>
        public SellanexPosition WatermarkPosition
        {
            get
            {
                SellanexPosition position;
                // Position values are entered in inches and stored in points through
                // UnitConverter; rotation passes through unchanged in degrees.
                position.X = UnitConverter.InchToPoints((float)HorizontalPosition.Value);
                position.Y = UnitConverter.InchToPoints((float)VerticalPosition.Value);
                position.Rotation = (float)Rotation.Value;
                 
                return position;
            }
        }

        /// <summary>
        /// Gets the watermark opacity entered by the end-users
        /// </summary>
        public float WatermarkOpacity
        {
            get
            {
                // Converts the percentage to a fraction; the cast happens before the division, so
                // 35 gives 0.35 rather than an integer 0.
                return (float)OpacityLevel.Value/100;
            }
        }

        /// <summary>
        /// Indicates whether or not a layout is selected in
        /// <see cref="LayoutGallery"/>. The return value will depend on if
        /// the expression LayoutGallery.SelectedItem != null is true.
        /// </summary>
        protected bool LayoutSelected
        {
            get
            {
                return this.LayoutGallery.SelectedItem != null;
            }
        }

        /// <summary>
        /// Defaults to false; UpdatePage reads it to gate the layout group, the gallery, the custom
        /// parameters and the preview group.
        /// </summary>
        protected bool layoutGroupEnabled = false;

        /// <summary>
        /// Update the page
        /// </summary>
        public override void UpdatePage()
        {
            // Skips all enabling until the controls exist, since UpdatePage can be called before
            // initialization.
            if (!componentsInitialized)
                return;
            Helper.EnableControl(LayoutGroup, layoutGroupEnabled);
            Helper.EnableControl(LayoutGallery, layoutGroupEnabled);
            // The custom position, rotation, opacity and embedding inputs are editable only while
            // the custom layout is chosen and the group itself is enabled.
            EnableLayoutParameters(layoutGroupEnabled && LayoutGallery.IsCustomLayoutSelected);
            // Preview needs a current document, so an empty or null OperateItem keeps the preview
            // group disabled.
            Helper.EnableControl(PreviewGroup, layoutGroupEnabled && !string.IsNullOrEmpty(Global.Grid.OperateItem));

            base.UpdatePage();
        }

        /// <summary>
        /// Update the previewer if the preview is shown
        /// </summary>
        protected void UpdatePreviewer()
        {
            // Redraws only when the toggle is pressed and the window is visible; otherwise changes
            // are ignored until the next preview opens.
            if (Preview.Pressed && Global.MainWindow.Previewer.Visible)
            {
                Global.MainWindow.Previewer.UpdatePreviewer();
            }
        }

        /// <summary>
        /// Handles the value changes of the custom layout parameters.
        /// </summary>
        private void CustomLayout_Changed(object sender, EventArgs e)
        {
            UpdatePreviewer(); 
        }

        /// <summary>
        /// Handles the HoveredItemChanged event of
        /// the <see cref="LayoutGallery"/>.
        /// </summary>
        protected void Gallery_HoveredItemChanged(Object sender,
            GalleryHoveredItemChangedEventArgs e)
        {
            UpdatePreviewer();
        }

        /// <summary>
        /// Handles the <see cref="Preview.PressedChanged"/> event.
        /// </summary>
        private void Preview_PressedChanged(object sender, EventArgs e)
        {
            if (Preview.Pressed)
            {
                // The preview always targets the grid's current OperateItem path.
                string currentPdf = Global.Grid.OperateItem;
                Previewer previewer = Global.MainWindow.Previewer;
                // The page informer is reloaded only when none is loaded or it belongs to another
                // file; otherwise the loaded one is reused.
                if (previewer.PageInformer == null || previewer.PageInformer.Path != currentPdf)
                {
                    // the current pdf has been changed, load the page informer
                    // if neccessary
                    PdfPageInformer pageInformer = null;
                    // Reuses a cached informer keyed by path; a newly created informer is not
                    // added to the cache here.
                    if (PdfPageInformer.Cache.ContainsKey(currentPdf))
                    {
                        // load the page informer from the cache
                        pageInformer = PdfPageInformer.Cache[currentPdf];
                    }
                    else
                    {
                        pageInformer = new PdfPageInformer(currentPdf);
                    }

                    // An invalid informer produces the UnableToOpenFile text with {file} replaced
                    // by the path. The method then returns before Show, so the previewer keeps its
                    // earlier informer.
                    if (!pageInformer.IsValid)
                    {
                        // the file is in use
                        string notification = Properties.Resources.UnableToOpenFile;
                        notification = notification.Replace("{file}", currentPdf);
                        Global.ShowNotification(notification);
                        return;
                    }

                    Global.MainWindow.Previewer.PageInformer = pageInformer;
                }

                Global.MainWindow.Previewer.Show();
                Global.MainWindow.Previewer.BringToFront();
                // Points the previewer's drawing callback at this page's RenderPage; it is
                // reassigned on every press, so the page pressed last owns rendering.
                Global.MainWindow.Previewer.RenderEvent = RenderPage;
                // The ribbon is refreshed after each show or hide so it reflects the previewer
                // state.
                Global.MainWindow.UpdateRibbon();
            }
            else
            {
                Global.MainWindow.Previewer.Hide();
                Global.MainWindow.UpdateRibbon();
            }
        }

        /// <summary>
        /// Handles a change of the watermark by updating the previewer.
        /// </summary>
        protected void WatermarkChanged(object sender, EventArgs e)
        {
            UpdatePreviewer();
        }

        /// <summary>
        /// Renders the preview
        /// </summary>
        /// <param name="gfx">The <see cref="XGraphics"/> in which the
        /// page preview is being rendered.</param>
        protected abstract void RenderPage(XGraphics gfx);

        protected SellanexLayout WatermarkLayout
        {
            get
            {
                // Each read pushes the current position, opacity and embedding level into the
                // gallery's custom layout, so a Custom result always matches the inputs.
                LayoutGallery.SetupCustomLayout(WatermarkPosition, WatermarkOpacity, MarkEmbeddingLevel);
                // A hovered gallery item takes priority, so hovering previews that layout. When
                // nothing is hovered, the test fails and the selection is used; a hovered item
                // whose Data is not a SellanexLayout yields null.
                if (LayoutGallery.HoveredItem is GalleryItem)
                {
                    return ((GalleryItem)LayoutGallery.HoveredItem).Data as SellanexLayout;
                }
                else
                {
                    return LayoutGallery.SelectedLayout;
                }
            }
        }

        /// <summary>
        /// Element and attribute names for the action clip XML. Kind is always written; Horizontal,
        /// Vertical, Rotation, Opacity and EmbeddingLevel appear only for Custom. markTag is
        /// protected for use by derived pages.
        /// </summary>
        private string layoutTag = "Layout";
        private string layoutKindAttr = "Kind";
        private string horizontalPositionAttr = "Horizontal";
        private string verticalPositionAttr = "Vertical";
        private string rotationAttr = "Rotation";
        private string opacityAttr = "Opacity";
        protected string markTag = "Mark";
        private string embeddingLevelAttr = "EmbeddingLevel";

        /// <summary>
        /// Gets or sets whether the mark will be overlayed
        /// (<see cref="WatermarkEmbeddingLevel.Overlay"/>) or underlayed (<see cref="WatermarkEmbeddingLevel.Underlay"/>)
        /// </summary>
        protected WatermarkEmbeddingLevel MarkEmbeddingLevel
        {
            get
            {
                // Any state where Overlay is unchecked reads as Underlay.
                return Overlay.Checked ? WatermarkEmbeddingLevel.Overlay : WatermarkEmbeddingLevel.Underlay;
            }
            set
            {
                Overlay.Checked = value == WatermarkEmbeddingLevel.Overlay;
                Underlay.Checked = value == WatermarkEmbeddingLevel.Underlay;
            }
        }

        /// <summary>
        ///  Creates a new <see cref="WatermarkPage"/>.
        /// </summary>
        public WatermarkPage()
            : base()
        {
            // The grid shows the Destination, From and To columns for this page.
            visibleColumns.Add(Global.Grid.Destination);
            visibleColumns.Add(Global.Grid.From);
            visibleColumns.Add(Global.Grid.To);
        }
        
        protected override DestinationItem GetIthActionItem(SellanexGrid grid, int i)
        {
            // Joins the destination cell with the default output folder; for example "out.pdf"
            // under "C:\Out" gives "C:\Out\out.pdf", while a rooted destination is returned
            // unchanged by Path.Combine. From and To are parsed through ToString, so any cell type
            // with integer text works, and non-numeric text throws FormatException.
            return new WatermarkItem()
            {
                Source = (string)grid.Source.GetValueAt(i),
                Destination = Path.Combine(Global.MainWindow.DefaultOutputFolder, (string)grid.Destination.GetValueAt(i)),
                From = int.Parse(grid.From.GetValueAt(i).ToString()),
                To = int.Parse(grid.To.GetValueAt(i).ToString())
            };
        }

        public override void ImportActionClip(XmlElement actionClipNode)
        {
            base.ImportActionClip(actionClipNode);
            // Takes the first Layout element found anywhere beneath the clip node.
            XmlElement layoutNode = (XmlElement)actionClipNode.GetElementsByTagName(layoutTag)[0];
            // The kind name is matched case-insensitively; a name that is not a SellanexLayoutKind
            // makes Enum.Parse throw.
            SellanexLayoutKind layoutKind = (SellanexLayoutKind)Enum.Parse(typeof(SellanexLayoutKind), layoutNode.GetAttribute(layoutKindAttr), true);
            LayoutGallery.SelectedLayout = SellanexLayout.CreateLayout(layoutKind);
            // Only a Custom clip restores the parameters; built-in layouts leave the controls at
            // their current values.
            if (layoutKind == SellanexLayoutKind.Custom)
            {
                float horizontal = 0;
                // TryParse writes 0 to its out value on failure, so a missing or malformed
                // position or rotation becomes 0.
                float.TryParse(layoutNode.GetAttribute(horizontalPositionAttr), out horizontal);
                float vertical = 0;
                float.TryParse(layoutNode.GetAttribute(verticalPositionAttr), out vertical);
                int rotation = 0;
                int.TryParse(layoutNode.GetAttribute(rotationAttr), out rotation);
                int opacity = 100;
                // The reset to 100 is needed because a failed TryParse has already overwritten the
                // default with 0.
                if (!int.TryParse(layoutNode.GetAttribute(opacityAttr), out opacity)) opacity = 100;
                // Setting these values raises ValueChanged, which redraws an open preview.
                HorizontalPosition.Value = (decimal)horizontal;
                VerticalPosition.Value = (decimal)vertical;
                Rotation.Value = (decimal)rotation;
                OpacityLevel.Value = (decimal)opacity;
                try
                {
                    // A missing or unrecognized level makes Enum.Parse throw, which falls back to
                    // Overlay.
                    MarkEmbeddingLevel = (WatermarkEmbeddingLevel)Enum.Parse(typeof(WatermarkEmbeddingLevel), layoutNode.GetAttribute(embeddingLevelAttr), true);
                }
                catch
                {
                    MarkEmbeddingLevel = WatermarkEmbeddingLevel.Overlay;
                }
            }
        }

        public override void ExportActionClip(XmlElement actionClipNode)
        {
            base.ExportActionClip(actionClipNode);
            // The Layout element is created from the clip's own document and appended after
            // whatever the base export wrote.
            XmlElement layoutNode = actionClipNode.OwnerDocument.CreateElement(layoutTag);
            // WatermarkLayout prefers a hovered gallery item over the selection, and its getter
            // refreshes the custom layout before Kind is read.
            layoutNode.SetAttribute(layoutKindAttr, WatermarkLayout.Kind.ToString());
            if (WatermarkLayout.Kind == SellanexLayoutKind.Custom)
            {
                // Values are written with the current culture's decimal format, matching the
                // culture-sensitive TryParse on import; for example, 1.5 inches round-trips as
                // "1.5" in the same culture.
                layoutNode.SetAttribute(horizontalPositionAttr, HorizontalPosition.Value.ToString());
                layoutNode.SetAttribute(verticalPositionAttr, VerticalPosition.Value.ToString());
                layoutNode.SetAttribute(rotationAttr, Rotation.Value.ToString());
                layoutNode.SetAttribute(opacityAttr, OpacityLevel.Value.ToString());
                layoutNode.SetAttribute(embeddingLevelAttr, MarkEmbeddingLevel.ToString());
            }
            actionClipNode.AppendChild(layoutNode);
        }        
    }
}
