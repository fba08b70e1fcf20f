/*
 * Text box that selects all its text when the mouse rests on it while it is enabled, focused and
 * non-empty, and drops the selection when the mouse leaves.
 */
using System;
using Elegant.Ui;

namespace brilaLio
{
    class HoverSelectionTextBox : TextBox
    {
        protected override void OnMouseHover(EventArgs e)
        {
            base.OnMouseHover(e);
            if (Enabled && Focused && !string.IsNullOrEmpty(Text))
                SelectAll();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            SelectionStart = Text.Length;
        }
    }
}
