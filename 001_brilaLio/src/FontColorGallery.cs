/*
 * A ribbon button that, when clicked, shows a colour-grid panel and passes on that panel's
 * selected and hovered colours and their change events as its own. The panel is created with the
 * button. It is added to the main window's controls the first time a click finds that window, and
 * it is placed below the button's parent on every opening. The panel hides itself as soon as a
 * colour is picked or the mouse leaves it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Elegant.Ui;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms.Design;

using PJLControls;

namespace brilaLio
{
    internal class FontColorGallery : Elegant.Ui.Button
    {
        /// <summary>
        /// The single panel reused by every click; once shown it is parented to the main window,
        /// not to this button.
        /// </summary>
        ColorPanel colorPanel = new ColorPanel();

        /// <summary>
        /// Offsets added to the parent's location to place the panel, in pixels.
        /// </summary>
        int locationAdjustmentX = 50;
        int locationAdjustmentY = 50;

        Point PreferredLocation
        {
            get
            {
                // Converting Parent.Location to screen coordinates and back on this same control
                // returns the same coordinates. The result is Parent.Location shifted by the two
                // adjustments, e.g. parent at (10, 100) gives (60, 150).
                Point point = base.PointToClient(base.PointToScreen(Parent.Location));
                point.X += locationAdjustmentX;
                point.Y += locationAdjustmentY;

                return point;
            }
        }

        public FontColorGallery()
            : base()
        {
            InitializeColorPanel();
            LargeImages.Images.AddRange(new ControlImage[] {
                new ControlImage("Normal", Properties.Resources.FontColor)});
            SmallImages.Images.AddRange(new ControlImage[] {
                new ControlImage("Normal", Properties.Resources.FontColor16)});
        }

        // Initialize a ColorPanel
        private void InitializeColorPanel()
        {
            // The panel is 452 by 84 pixels and lays its colours out as a grid.
            this.colorPanel.ColorSortOrder = PJLControls.ColorSortOrder.Grid;
            this.colorPanel.Name = "colorPanel";
            this.colorPanel.Size = new System.Drawing.Size(452, 84);
            this.colorPanel.TabIndex = 13;
            // Stays hidden until OnClick shows it.
            this.colorPanel.Visible = false;
            // Picking a colour closes the panel. Handlers added through SelectedColorChanged sit
            // on this same panel event, so they run on the same pick.
            this.colorPanel.SelectedColorChanged += delegate(object sender, PJLControls.ColorChangedEventArgs e)
            {
                this.colorPanel.Hide();
            };
            // Moving the mouse off the panel closes it without changing the selection.
            this.colorPanel.MouseLeave += delegate(object sender, EventArgs e)
            {
                this.colorPanel.Hide();
            };
        }

        public Color HoveredColor
        {
            get
            {
                return colorPanel.HoveredColor;
            }
        }

        public Color SelectedColor
        {
            get
            {
                return colorPanel.SelectedColor;
            }
        }

        /// <summary>
        /// Drops the panel's selection, so a colour the page set itself stays in use.
        /// </summary>
        public void ResetSelectedColor()
        {
            this.colorPanel.ResetSelectedColor();
        }

        /// <summary>
        /// Subscriptions are forwarded to the panel's event, so they stay valid for the panel's
        /// whole lifetime.
        /// </summary>
        public event ColorChangedEventHandler SelectedColorChanged
        {
            add
            {
                this.colorPanel.SelectedColorChanged += value;
            }
            remove
            {
                this.colorPanel.SelectedColorChanged -= value;
            }
        }

        public event ColorChangedEventHandler HoveredColorChanged
        {
            add
            {
                this.colorPanel.HoveredColorChanged += value;
            }
            remove
            {
                this.colorPanel.HoveredColorChanged -= value;
            }
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            // A click while the button is disabled or the panel is already open only runs the base
            // click handling.
            if (Enabled && !colorPanel.Visible)
            {
                MainForm mainForm = Global.MainWindow;
                // The Contains check keeps the panel from being added to the window a second time.
                // If no main window exists yet, the panel is positioned and shown without being
                // added.
                if (mainForm != null && !mainForm.Controls.Contains(colorPanel))
                {
                    colorPanel.Location = new Point(PreferredLocation.X, PreferredLocation.Y + 5);
                    mainForm.Controls.Add(colorPanel);
                }
                // Recomputed on every opening because the parent may have moved since the last
                // one. With the example above, the panel lands at (60, 155), five pixels below the
                // adjusted point.
                colorPanel.Location = new Point(PreferredLocation.X, PreferredLocation.Y + 5);
                // The previous pick is dropped before showing, so the panel opens with no
                // selection left from last time.
                this.colorPanel.ResetSelectedColor();
                colorPanel.Show();
                // Raises the panel above the other main-window controls it overlaps.
                colorPanel.BringToFront();
            }
        }
    }
}
