/*
 * Two ribbon combo boxes. The first reports which drop-down entry the mouse is over: on its first
 * drop-down it tags each popup item control with the matching entry of Items and listens for
 * MouseEnter. HoveredItemChanged fires on each hover and fires again with a null item when the
 * popup closes. The font-family picker built on it draws each family name in that family's own
 * face. As the user types, it highlights the first prefix match and sets SupposedIndex on an exact
 * name match.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using Elegant.Ui;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms.Design;

namespace brilaLio
{
    internal class SellanexComboBox : Elegant.Ui.ComboBox
    {
        /// <summary>
        /// Popup entries are recognised by comparing this string with their runtime type name, not
        /// by type.
        /// </summary>
        protected const string comboBoxPopupItemTypeName = "ComboBoxDropDownListItem";
        protected DropDown dropDownMenu;
        /// <summary>
        /// Hover handlers are installed on the first drop-down only; this flag keeps later
        /// drop-downs from adding them again.
        /// </summary>
        protected bool mouseHoverEventHandlerInstalled = false;
        /// <summary>
        /// The Items entry under the mouse, or null once the popup has closed.
        /// </summary>
        protected object hoveredItem;
        public event EventHandler HoveredItemChanged;

        protected DropDown DropDownMenu
        {
            get
            {
                // Found lazily among the child controls and cached. The popup-close handler is
                // attached in the same step, so it is attached only once.
                if (dropDownMenu == null)
                {
                    foreach (System.Windows.Forms.Control item in base.Controls)
                    {
                        if (item is DropDown)
                        {
                            dropDownMenu = item as DropDown;
                            break;
                        }
                    }

                    dropDownMenu.IsPopupOpenChanged += new EventHandler(DropDownMenu_IsPopupOpenChanged);
                }

                return dropDownMenu;
            }
        }

        protected Popup PopupMenu
        {
            get
            {
                // Null when no DropDown has been cached, and the chain below passes that null
                // along.
                return DropDownMenu == null ? null : DropDownMenu.Popup;
            }
        }

        protected System.Windows.Forms.Control.ControlCollection PopupChildControls
        {
            get
            {
                if (PopupMenu == null)
                    return null;
                System.Windows.Forms.Control child = PopupMenu.Child;
                return child == null ? null : child.Controls;
            }
        }

        /// <summary>
        /// Rebuilt on every access. It keeps the child-control order and filters out anything whose
        /// type name differs, so index i here is meant to pair with index i in Items.
        /// </summary>
        protected Collection<Elegant.Ui.Control> PopupItems
        {
            get
            {
                Collection<Elegant.Ui.Control> popupItems = new Collection<Elegant.Ui.Control>();

                foreach (Elegant.Ui.Control item in PopupChildControls)
                {
                    Type type = item.GetType();
                    if (type.Name == comboBoxPopupItemTypeName)
                        popupItems.Add(item);
                }

                return popupItems;
            }
        }

        public object HoveredItem
        {
            get
            {
                return hoveredItem;
            }
        }

        protected override void OnDropDown()
        {
            base.OnDropDown();

            // The flag is set before installing, so a re-entrant drop-down cannot install the
            // handlers twice.
            if (!mouseHoverEventHandlerInstalled)
            {
                mouseHoverEventHandlerInstalled = true;
                InstallHoverHandlersForPopupItems();
            }
        }

        private void DropDownMenu_IsPopupOpenChanged(object sender, EventArgs e)
        {
            // Only closing clears the hovered item; opening the popup changes nothing here.
            if (!dropDownMenu.IsPopupOpen)
            {
                hoveredItem = null;
                if (this.HoveredItemChanged != null)
                    this.HoveredItemChanged(this, new EventArgs());
            }
        }

        private void InstallHoverHandlersForPopupItems()
        {
            // Pairs the i-th entry of Items with the i-th popup item. This requires the popup to
            // hold one item control per entry, in the same order.
            int i = 0;
            foreach (object obj in base.Items)
            {
                Elegant.Ui.Control control = PopupItems[i++];
                control.Tag = obj;
                control.MouseEnter += new EventHandler(PopupItem_MouseHover);
            }
        }

        private void PopupItem_MouseHover(object sender, EventArgs e)
        {
            Elegant.Ui.Control control = sender as Elegant.Ui.Control;
            // Tag holds the Items entry stored by InstallHoverHandlersForPopupItems.
            hoveredItem = control.Tag;
            if (this.HoveredItemChanged != null)
                this.HoveredItemChanged(this, new EventArgs());
        }
    }


    // Font Family
    internal class FontFamilyComboBox : SellanexComboBox
    {
        /// <summary>
        /// Raised only through the SupposedIndex setter, which runs on an exact match while typing.
        /// The reset to -1 on each keystroke writes the field directly and raises nothing.
        /// </summary>
        public event EventHandler SupposedIndexChanged;

        public FontFamilyComboBox()
            : base()
        {
            // -1 means the typed text matches no family name exactly.
            supposedIndex = -1;

            DrawMode = DrawMode.OwnerDrawFixed;
            // Items are drawn by OnDrawItem at a row height of 30 scaled for the display.
            ItemHeight = ContentScale.ScaleHeight(30);

            DisplayMember = "Name";
            DropDownHeight = 200;
            DropDownWidth = 300;

            this.TextEditor.TextChanged += new EventHandler(TextEditor_TextChanged);

            this.ItemScreentipTextPropertyName = "Name";

            AutoCompleteMode = AutoCompleteMode.Append;
            AutoCompleteSource = AutoCompleteSource.CustomSource;

            // Autocomplete uses every installed family name, the same set that DataSource lists.
            AutoCompleteStringCollection list = new AutoCompleteStringCollection();
            foreach (FontFamily fontFamily in FontFamily.Families)
            {
                list.Add(fontFamily.Name);
            }
            AutoCompleteCustomSource = list;

            DataSource = FontFamily.Families;
        }

        [SuppressMessage("Microsoft.Design", "CA1010:CollectionsShouldImplementGenericInterface")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new ComboBoxItemCollection Items
        {
            get { return base.Items; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new int ItemHeight
        {
            get { return base.ItemHeight; }
            set { base.ItemHeight = value; }
        }

        //
        // Summary:
        //     It equals to where should be SelectedIndex.  This property only changes when
        //     user types something in ComboBox.
        private int supposedIndex;
        public int SupposedIndex
        {
            get
            {
                return supposedIndex;
            }
            protected set
            {
                supposedIndex = value;
                if (this.SupposedIndexChanged != null)
                    this.SupposedIndexChanged(this, new EventArgs());
            }
        }

        protected override void OnDropDown()
        {
            base.OnDropDown();
            // Moves keyboard focus back to the text editor when the list opens, so typing keeps
            // filtering.
            Elegant.Ui.WinApi.SetFocus(this.TextEditor.Handle);
        }

        protected override void OnDrawItem(DrawComboBoxItemEventArgs e)
        {
            if (e.IsSelected)
                e.PaintSelectedBackground();
            else
                e.PaintNormalBackground();

            // For a family named Cambria Math, the sample face comes from the previous item, while
            // the drawn text still reads Cambria Math.
            FontFamily fontFamily = Items[e.ItemIndex] as FontFamily;
            string fontName = fontFamily.Name;
            if (fontName == "Cambria Math")
                fontFamily = Items[e.ItemIndex - 1] as FontFamily;
            // The sample font is 12 points and is disposed right after the name is drawn.
            using (Font font = CreateSampleFont(fontFamily, 12))
                TextRenderer.DrawText
                (
                    e.Graphics, fontName, font, e.BoundsRelativeToPopup,
                    e.TextColor, TextFormatFlags.VerticalCenter
                );
        }

        private Font CreateSampleFont(FontFamily fontFamily, float size)
        {
            // Enum order is Regular, Bold, Italic, Underline, Strikeout, so the first style the
            // family supports wins; a family offering only Bold gets Bold. If the family supports
            // none, the name is drawn in this control's own font family.
            FontStyle[] styles = (FontStyle[])System.Enum.GetValues(typeof(FontStyle));
            FontStyle? fontStyle = null;
            foreach (FontStyle item in styles)
            {
                if (fontFamily.IsStyleAvailable(item))
                {
                    fontStyle = item;
                    break;
                }
            }

            if (fontStyle == null)
                return new Font(this.Font.FontFamily, size);
            else
                return new Font(fontFamily, size, (FontStyle)fontStyle);
        }

        void TextEditor_TextChanged(object sender, EventArgs e)
        {
            // Each edit first clears the field directly, so SupposedIndex stays -1 until an exact
            // match appears.
            supposedIndex = -1;

            string text = this.TextEditor.Text;
            if (string.IsNullOrEmpty(text))
                return;

            // A prefix search; when nothing starts with the text, the method stops with
            // SupposedIndex still at -1.
            int index = FindString(text);
            if (index == -1)
                return;
            // Only while the list is open, the first prefix match is scrolled into view and
            // highlighted. Typing "Ari" highlights the first family starting with those letters
            // but leaves SupposedIndex at -1.
            if (DroppedDown)
            {
                EnsureItemIsVisibleInDropDown(index);
                PopupItems[index].Select();
            }

            // Once the text equals a name, for example "Arial", the setter stores that index and
            // raises SupposedIndexChanged.
            index = FindStringExact(text);
            if (index != -1)
            {
                SupposedIndex = index;
            }
        }
    }
}
