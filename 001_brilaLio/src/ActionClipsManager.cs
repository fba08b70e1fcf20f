/*
 * Hosts a tool strip above a grid of action clips and keeps the two in step. OnLoad loads the grid
 * and only then routes the grid's selection changes to the tool strip. The tool strip's Searching
 * event filters the grid and refreshes the buttons. Each time the control becomes visible inside a
 * visible parent, the tool strip is reset, the clips are reloaded and the buttons are recomputed;
 * otherwise the tool strip's drop-down is hidden.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace brilaLio
{
    /// <summary>
    /// Action Clips Manager for SELLANEX
    /// </summary>
    internal class ActionClipsManager : UserControl
    {
        /// <summary>
        /// Set once the tip has been shown, so the notification appears at most once per control
        /// instance, and only after a reload finds items.
        /// </summary>
        private bool isTipShown;
        private System.ComponentModel.IContainer components;
        private ActionClipsGrid actionClipsGrid;
        private ActionClipsGrid.ActionClipOperationToolStrip actionClipOperationToolStrip;

        public List<SellanexActionClip> ActionClipsList
        {
            get
            {
                return this.actionClipsGrid.ActionClipsList;
            }
        }

        public ActionClipsManager()
        {
            this.InitializeComponent();
        }

        public void AddActionClip(SellanexActionClip actionClip)
        {
            this.actionClipsGrid.AddActionClip(actionClip);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            this.actionClipsGrid.Load();
            // Wired after the grid's Load call, so selection changes raised from then on reach the
            // tool strip.
            this.actionClipsGrid.Selection.SelectionChanged
                += new SourceGrid.RangeRegionChangedEventHandler(
                this.actionClipOperationToolStrip.ActionClipsGridSelection_SelectionChanged);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // Skipped in the designer; at run time Parent is read, so the control is expected to
            // sit inside a parent when its visibility changes.
            if (!DesignMode)
            {
                if (Visible && Parent.Visible)
                {
                    // Reset the ToolStrip when this tab becomes visible
                    this.actionClipOperationToolStrip.Reset();

                    // Reload the action clips each time.
                    this.actionClipsGrid.LoadActionClips();

                    // Reset the cell context (falsely) so one always can add a new item.
                    this.actionClipOperationToolStrip.CellContext = new SourceGrid.CellContext(
                        this.actionClipsGrid,
                        SourceGrid.Position.Empty);
                    this.actionClipOperationToolStrip.UpdateToolStripButtons();

                    // The tip waits until the grid actually has items, so an empty first visit
                    // does not use up the one-time notification.
                    if (!this.isTipShown && this.actionClipsGrid.HasItems)
                    {
                        Global.ShowNotification(Properties.Resources.ActionClipsManagerTip);
                        this.isTipShown = true;
                    }
                }
                else
                {
                    this.actionClipOperationToolStrip.HideDropDown();
                }
            }
        }

        private void ActionClipOperationToolStrip_Searching(object sender, System.EventArgs e)
        {
            string searchText = this.actionClipOperationToolStrip.SearchText;

            this.actionClipsGrid.Search(searchText);

            this.actionClipOperationToolStrip.UpdateToolStripButtons();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.actionClipOperationToolStrip = new ActionClipsGrid.ActionClipOperationToolStrip();
            this.actionClipsGrid = new ActionClipsGrid();
            this.SuspendLayout();
            // 
            // actionClipOperationToolStrip
            // 
            this.actionClipOperationToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.actionClipOperationToolStrip.Location = new System.Drawing.Point(0, 0);
            this.actionClipOperationToolStrip.Name = "actionClipOperationToolStrip";
            this.actionClipOperationToolStrip.Size = new System.Drawing.Size(365, 25);
            this.actionClipOperationToolStrip.TabIndex = 3;
            this.actionClipOperationToolStrip.Searching += new System.EventHandler(this.ActionClipOperationToolStrip_Searching);
            // 
            // actionClipsGrid
            // 
            this.actionClipsGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.actionClipsGrid.AutoSize = true;
            this.actionClipsGrid.BackColor = System.Drawing.Color.White;
            this.actionClipsGrid.ColumnsCount = 2;
            this.actionClipsGrid.EnableSort = true;
            this.actionClipsGrid.Location = new System.Drawing.Point(0, 23);
            this.actionClipsGrid.Name = "actionClipsGrid";
            this.actionClipsGrid.OptimizeMode = SourceGrid.CellOptimizeMode.ForRows;
            this.actionClipsGrid.SelectionMode = SourceGrid.GridSelectionMode.Cell;
            this.actionClipsGrid.Size = new System.Drawing.Size(365, 417);
            this.actionClipsGrid.TabIndex = 2;
            this.actionClipsGrid.TabStop = true;
            // 
            // ActionClipsManager
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.actionClipOperationToolStrip);
            this.Controls.Add(this.actionClipsGrid);
            this.Name = "ActionClipsManager";
            this.Size = new System.Drawing.Size(367, 442);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

}
