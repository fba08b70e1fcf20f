/*
 * Computes the transforms that place a watermark element on a page, once for an on-screen preview
 * and once for the PDF page itself, and lists the available placements in ribbon galleries. Each
 * built-in layout maps its kind to a horizontal anchor, a vertical anchor and an optional diagonal
 * rotation. The custom layout uses a stored position and angle instead. The preview transform uses
 * a top-down y axis, while the PDF transform starts at the page box origin and flips y, so both
 * put the element in the same visual spot. Galleries hold shared static layout instances, so their
 * static InitializeLayouts must run before any gallery is constructed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

using iTextSharp.text;
using iTextSharp.text.pdf;
using PdfSharp.Drawing;

using Rectangle = iTextSharp.text.Rectangle;
using Color = System.Drawing.Color;

namespace brilaLio
{
        public abstract class SellanexLayout
        {
                #region Members

                /// <summary>
                /// Handles every kind except Custom. Placement comes from the page and element
                /// sizes alone, so one instance per kind is enough, and it is shared through the
                /// static fields below.
                /// </summary>
                private class BuiltInLayout : SellanexLayout
                {
                        /// <summary>
                        /// Margin kept from the page edge, as a fraction of the page width or
                        /// height (1.25%): a page 600 wide gets a side margin of 7.5.
                        /// </summary>
                        protected const float horizontalMarginRatio = 0.0125f;

                        protected const float verticalMarginRatio = 0.0125f;

                        /// <summary>
                        /// Built-in layouts start fully opaque with Underlay embedding, while the
                        /// custom layout starts with Overlay.
                        /// </summary>
                        public BuiltInLayout(SellanexLayoutKind kind)
                        {
                                this.Kind = kind;
                                this.Opacity = 1.0f;
                                this.EmbeddingLevel = WatermarkEmbeddingLevel.Underlay;
                        }

                        /// <summary>
                        /// Returns the element's left edge measured from the page's left. With page
                        /// width 600 and element width 100, Left gives 7.5, Rigtht gives 600 - 100
                        /// - 7.5 = 492.5, Center gives 250, and None falls through to 0.
                        /// </summary>
                        protected static float CalculateHorizontalPosition(SizeF pageSize, SizeF elementSize, LocationType type)
                        {
                                switch (type)
                                {
                                        case LocationType.Left:
                                                return pageSize.Width * horizontalMarginRatio;
                                        case LocationType.Rigtht:
                                                return pageSize.Width - elementSize.Width - pageSize.Width * horizontalMarginRatio;
                                        case LocationType.Center:
                                                return pageSize.Width / 2.0f - elementSize.Width / 2.0f;
                                        default:
                                                return 0.0f;
                                }
                        }

                        /// <summary>
                        /// Returns the element's top edge measured down from the page top, so
                        /// callers that need a bottom-up y must flip it. With page height 800 and
                        /// element height 50, Top gives 10, Bottom gives 800 - 10 - 50 = 740,
                        /// Middle gives 375, and None gives 0.
                        /// </summary>
                        protected static float CalculateVerticalPosition(SizeF pageSize, SizeF elementSize, LocationType type)
                        {
                                switch (type)
                                {
                                        case LocationType.Top:
                                                return pageSize.Height * verticalMarginRatio;
                                        case LocationType.Bottom:
                                                return pageSize.Height - pageSize.Height * verticalMarginRatio - elementSize.Height;
                                        case LocationType.Middle:
                                                return pageSize.Height / 2.0f - elementSize.Height / 2.0f;
                                        default:
                                                return 0.0f;
                                }
                        }

                        /// <summary>
                        /// Returns the angle of the page diagonal in radians, from atan2(height,
                        /// width). For a 600 by 800 page that is about 0.927 rad (53.13°).
                        /// BottomLeftToTopRight uses 2π minus it, about 306.87°, which equals a
                        /// turn of -53.13° and follows the opposite diagonal. None gives no
                        /// rotation.
                        /// </summary>
                        protected static double CalculateRotation(SizeF pageSize, RotationType type)
                        {
                                double maxRotation = Math.Atan2(pageSize.Height, pageSize.Width);
                                switch (type)
                                {
                                        case RotationType.TopLeftToBottomRight:
                                                return maxRotation;
                                        case RotationType.BottomLeftToTopRight:
                                                return 2 * Math.PI - maxRotation;
                                        default:
                                                return 0;
                                }
                        }

                        /// <summary>
                        /// Left and right kinds anchor to their side, while middle, center and both
                        /// diagonal kinds are centered horizontally. Custom is not listed and would
                        /// give None, which places the element at 0.
                        /// </summary>
                        protected LocationType GetHorizontalLocationTypeByLayoutKind()
                        {
                                switch (this.Kind)
                                {
                                        case SellanexLayoutKind.UpperLeft:
                                        case SellanexLayoutKind.LowerLeft:
                                                return LocationType.Left;
                                        case SellanexLayoutKind.UpperRight:
                                        case SellanexLayoutKind.LowerRight:
                                                return LocationType.Rigtht;
                                        case SellanexLayoutKind.UpperMiddle:
                                        case SellanexLayoutKind.LowerMiddle:
                                        case SellanexLayoutKind.Center:
                                        case SellanexLayoutKind.LowerLeftToUpperRight:
                                        case SellanexLayoutKind.UpperLeftToLowerRight:
                                                return LocationType.Center;
                                        default:
                                                return LocationType.None;
                                }
                        }

                        /// <summary>
                        /// Upper kinds anchor to the top, lower kinds to the bottom, and center and
                        /// diagonal kinds to the vertical middle.
                        /// </summary>
                        protected LocationType GetVerticalLocationTypeByLayoutKind()
                        {
                                switch (this.Kind)
                                {
                                        case SellanexLayoutKind.UpperLeft:
                                        case SellanexLayoutKind.UpperRight:
                                        case SellanexLayoutKind.UpperMiddle:
                                                return LocationType.Top;
                                        case SellanexLayoutKind.LowerLeft:
                                        case SellanexLayoutKind.LowerRight:
                                        case SellanexLayoutKind.LowerMiddle:
                                                return LocationType.Bottom;
                                        case SellanexLayoutKind.Center:
                                        case SellanexLayoutKind.LowerLeftToUpperRight:
                                        case SellanexLayoutKind.UpperLeftToLowerRight:
                                                return LocationType.Middle;
                                        default:
                                                return LocationType.None;
                                }
                        }

                        /// <summary>
                        /// Only the two diagonal kinds rotate; every other kind gets None and
                        /// therefore a zero angle.
                        /// </summary>
                        protected RotationType GetRotationTypeByLayoutKind()
                        {
                                switch (this.Kind)
                                {
                                        case SellanexLayoutKind.UpperLeftToLowerRight:
                                                return RotationType.TopLeftToBottomRight;
                                        case SellanexLayoutKind.LowerLeftToUpperRight:
                                                return RotationType.BottomLeftToTopRight;
                                        default:
                                                return RotationType.None;
                                }
                        }

                        protected enum LocationType
                        {
                                None,
                                Left,
                                Rigtht,
                                Center,
                                Top,
                                Bottom,
                                Middle
                        }

                        protected enum RotationType
                        {
                                None,
                                TopLeftToBottomRight,
                                BottomLeftToTopRight
                        }

                        /// <summary>
                        /// Builds the preview transform in top-down coordinates. Both calls
                        /// prepend, so a point of the element is first rotated about the element's
                        /// own center and then moved to its page position. The element therefore
                        /// turns in place instead of swinging around the page origin. PdfSharp's
                        /// rotate takes degrees, hence the conversion.
                        /// </summary>
                        public override XMatrix PerformLayoutOnPreviewPage(SizeF pageSize, SizeF elementSize)
                        {
                                XMatrix matrix = new XMatrix();
                                float transX = CalculateHorizontalPosition(pageSize, elementSize, GetHorizontalLocationTypeByLayoutKind());
                                float transY = CalculateVerticalPosition(pageSize, elementSize, GetVerticalLocationTypeByLayoutKind());
                                matrix.TranslatePrepend(transX, transY);
                                double angle = CalculateRotation(pageSize, GetRotationTypeByLayoutKind());
                                float rotateAngle = (float)Helper.RadiansToDegrees(angle);
                                matrix.RotateAtPrepend(rotateAngle, new XPoint(elementSize.Width / 2.0f, elementSize.Height / 2.0f));
                                return matrix;
                        }

                        /// <summary>
                        /// Builds the transform for the PDF page, whose y axis points up and whose
                        /// box may not start at 0,0. System.Drawing Matrix operations prepend by
                        /// default, so element points are rotated about the element center, then
                        /// placed inside the box, then shifted by the box's lower-left corner.
                        /// </summary>
                        public override Matrix PerformLayoutOnPdfPage(Rectangle actualBox, SizeF elementSize)
                        {
                                Matrix matrix = new Matrix();
                                matrix.Translate(actualBox.Left, actualBox.Bottom);
                                SizeF pageSize = new SizeF(actualBox.Width, actualBox.Height);
                                float transX = CalculateHorizontalPosition(pageSize, elementSize, GetHorizontalLocationTypeByLayoutKind());
                                float transY = CalculateVerticalPosition(pageSize, elementSize, GetVerticalLocationTypeByLayoutKind());
                                // Turns the top-down offset into a bottom-up offset of the
                                // element's lower edge. With box height 800, element height 50 and
                                // the Top anchor's 10, this gives 800 - 10 - 50 = 740.
                                transY = pageSize.Height - transY - elementSize.Height;
                                matrix.Translate(transX, transY);
                                double angle = CalculateRotation(pageSize, GetRotationTypeByLayoutKind());
                                float rotateAngle = (float)Helper.RadiansToDegrees(angle);
                                // The angle is negated because y points up here, so the element
                                // turns the same visual way as in the preview.
                                matrix.RotateAt(-rotateAngle, new PointF(elementSize.Width / 2.0f, elementSize.Height / 2.0f));
                                return matrix;
                        }
                }

                /// <summary>
                /// LayoutGallery matches layouts by this field rather than by reference.
                /// </summary>
                public SellanexLayoutKind Kind;

                public WatermarkEmbeddingLevel EmbeddingLevel;

                /// <summary>
                /// Shared instances, one per built-in kind, created when the type is first used.
                /// The galleries put these same objects into their items, so changing one changes
                /// it in every gallery that shows it.
                /// </summary>
                public static SellanexLayout UpperLeftLayout = SellanexLayout.CreateLayout(SellanexLayoutKind.UpperLeft);

                public static SellanexLayout UpperMiddleLayout = SellanexLayout.CreateLayout(SellanexLayoutKind.UpperMiddle);

                public static SellanexLayout UpperRightLayout = SellanexLayout.CreateLayout(SellanexLayoutKind.UpperRight);

                public static SellanexLayout CenterLayout = SellanexLayout.CreateLayout(SellanexLayoutKind.Center);

                public static SellanexLayout LowerLeftLayout = SellanexLayout.CreateLayout(SellanexLayoutKind.LowerLeft);

                public static SellanexLayout LowerMiddleLayout = SellanexLayout.CreateLayout(SellanexLayoutKind.LowerMiddle);

                public static SellanexLayout LowerRightLayout = SellanexLayout.CreateLayout(SellanexLayoutKind.LowerRight);

                public static SellanexLayout UpperLeftToLowerRightLayout = SellanexLayout.CreateLayout(SellanexLayoutKind.UpperLeftToLowerRight);

                public static SellanexLayout LowerLeftToUpperRightLayout = SellanexLayout.CreateLayout(SellanexLayoutKind.LowerLeftToUpperRight);

                /// <summary>
                /// The cast relies on CreateLayout returning a SellanexCustomLayout for Custom.
                /// </summary>
                public static SellanexCustomLayout CustomLayout = (SellanexCustomLayout)SellanexLayout.CreateLayout(SellanexLayoutKind.Custom);

                /// <summary>
                /// Set again by the built-in constructor; the custom layout keeps this default
                /// until SetupCustomLayout replaces it.
                /// </summary>
                public float Opacity = 1.0f;

                #endregion

                #region Construction and initialization

                protected SellanexLayout()
                {
                }

                /// <summary>
                /// Factory for all layouts: Custom gets a SellanexCustomLayout positioned from
                /// stored values, and any other kind gets a BuiltInLayout computed from sizes.
                /// </summary>
                public static SellanexLayout CreateLayout(SellanexLayoutKind kind)
                {
                        switch (kind)
                        {
                                case SellanexLayoutKind.Custom:
                                        return new SellanexCustomLayout();
                                default:
                                        return new BuiltInLayout(kind);
                        }
                }

                #endregion

                #region Public functions

                /// <summary>
                /// Implementations treat y as growing downward from the page top.
                /// </summary>
                public abstract XMatrix PerformLayoutOnPreviewPage(SizeF pageSize, SizeF elementSize);

                /// <summary>
                /// Implementations start from actualBox's lower-left corner and treat y as growing
                /// upward, converting from the same top-down placement the preview uses.
                /// </summary>
                public abstract Matrix PerformLayoutOnPdfPage(Rectangle actualBox, SizeF elementSize);

                #endregion
        }

        /// <summary>
        /// Places the element at a stored position and angle instead of deriving them from the page
        /// size. Position.X and Position.Y act as the element's top-left offset in top-down page
        /// coordinates. Rotation is passed straight to both matrix APIs, which take degrees.
        /// </summary>
        public class SellanexCustomLayout : SellanexLayout
        {

                public SellanexPosition Position = new SellanexPosition();

                /// <summary>
                /// Custom layouts start with Overlay embedding, unlike built-in ones.
                /// </summary>
                public SellanexCustomLayout()
                {
                        this.Kind = SellanexLayoutKind.Custom;
                        this.EmbeddingLevel = WatermarkEmbeddingLevel.Overlay;
                }

                /// <summary>
                /// Uses the same prepend order as the built-in preview: rotate about the element
                /// center, then translate to the stored offset, with no margins or anchors.
                /// </summary>
                public override XMatrix PerformLayoutOnPreviewPage(SizeF pageSize, SizeF elementSize)
                {
                        XMatrix matrix = new XMatrix();
                        matrix.TranslatePrepend(this.Position.X, this.Position.Y);
                        matrix.RotateAtPrepend(this.Position.Rotation, new XPoint(elementSize.Width / 2.0f, elementSize.Height / 2.0f));
                        return matrix;
                }

                public override Matrix PerformLayoutOnPdfPage(Rectangle actualBox, SizeF elementSize)
                {
                        Matrix matrix = new Matrix();
                        matrix.Translate(actualBox.Left, actualBox.Bottom);

                        SizeF pageSize = new SizeF(actualBox.Width, actualBox.Height);
                        // Flips the stored top-down Y into a bottom-up offset of the element's
                        // lower edge: box height 800, Y 100 and element height 50 give 650.
                        float transY = pageSize.Height - this.Position.Y - elementSize.Height;
                        matrix.Translate(this.Position.X, transY);

                        // Negated for the upward y axis so the element turns the same visual way
                        // as in the preview.
                        matrix.RotateAt(-this.Position.Rotation, new PointF(elementSize.Width / 2.0f, elementSize.Height / 2.0f));
                        return matrix;
                }
        }

        class LayoutEngine
        {
                public static void PerformLayout(PdfReader reader, PdfStamper stamper, int from, int to)
                {
                }
        }

        class TextLayoutEngine : LayoutEngine
        {
        }

        class ImageLayoutEngine : LayoutEngine
        {
        }


        /// <summary>
        /// Ribbon gallery whose items carry layout objects in their Data; each subclass fills Items
        /// and selects the first one.
        /// </summary>
        class LayoutGallery : Elegant.Ui.Gallery
        {
                /// <summary>
                /// One custom layout shared by this class and both subclasses, since the static
                /// field lives here, so SetupCustomLayout through any gallery changes it for all of
                /// them. It is a separate object from SellanexLayout.CustomLayout.
                /// </summary>
                protected static SellanexCustomLayout customLayout = new SellanexCustomLayout();

                /// <summary>
                /// Compares by reference against the shared custom instance, so a custom layout
                /// from elsewhere, such as SellanexLayout.CustomLayout, does not count.
                /// </summary>
                public bool IsCustomLayoutSelected
                {
                        get
                        {
                                if (this.SelectedLayout != null)
                                        return (this.SelectedLayout == LayoutGallery.customLayout);
                                else
                                        return false;
                        }
                }

                public SellanexLayout SelectedLayout
                {
                        // Selects the first item whose layout has the same Kind as value (not the
                        // same object) and scrolls it into view. If nothing matches, the selection
                        // stays as it was. value must not be null, and every item's Data must be a
                        // SellanexLayout.
                        set
                        {
                                foreach (Elegant.Ui.GalleryItem item in this.Items)
                                {
                                        SellanexLayout layout = item.Data as SellanexLayout;
                                        if (layout.Kind == value.Kind)
                                        {
                                                this.SelectedItem = item;
                                                this.EnsureItemVisible(item);
                                                return;
                                        }
                                }
                        }
                        // Returns the selected item's layout, or null when nothing is selected or
                        // the selection is not a GalleryItem.
                        get
                        {
                                Elegant.Ui.GalleryItem item = this.SelectedItem as Elegant.Ui.GalleryItem;
                                if (item != null)
                                        return (SellanexLayout)item.Data;
                                else
                                        return null;
                        }
                }

                public LayoutGallery()
                {
                        this.MaximumItemsInRowCount = 3;
                        this.MinimumItemsInRowCount = 1;
                        this.ItemWidth = 78;
                        this.ItemHeight = 62;
                        this.ItemContentPadding = new System.Windows.Forms.Padding(6);
                        this.ItemContentBackgroundColor = Color.LightSkyBlue;
                        this.InteractionMode = Elegant.Ui.GalleryInteractionMode.Default;
                        this.InformativenessMinimumLevel = "Elegant.Ui.RibbonGroupGalleryInformativenessLevel:Expanded";
                        this.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
                                               new Elegant.Ui.ControlImage("Normal", Properties.Resources.Layout16)});
                }

                /// <summary>
                /// Updates the shared custom layout in place, so items already holding it see the
                /// new position, opacity and embedding level at once.
                /// </summary>
                public void SetupCustomLayout(SellanexPosition position, float opacity,
                       WatermarkEmbeddingLevel embeddingLevel)
                {
                        LayoutGallery.customLayout.Position = position;
                        LayoutGallery.customLayout.Opacity = opacity;
                        LayoutGallery.customLayout.EmbeddingLevel = embeddingLevel;
                }
        }

        class TextLayoutGallery : LayoutGallery
        {
                private static Elegant.Ui.GalleryItem[] textLayouts;

                /// <summary>
                /// Builds the ten text items: nine built-in placements, including both diagonals,
                /// followed by the custom layout. Must run before any TextLayoutGallery is
                /// constructed, because the constructor adds this static array.
                /// </summary>
                public static void InitializeLayouts()
                {
                        textLayouts = new Elegant.Ui.GalleryItem[] { 
                                new Elegant.Ui.GalleryItem(SellanexLayout.UpperLeftLayout, Properties.Resources.UpperLeftText,
                                        null, Properties.Resources.UpperLeftLayoutTip), 
                                new Elegant.Ui.GalleryItem(SellanexLayout.UpperMiddleLayout, Properties.Resources.UpperMiddleText,
                                        null, Properties.Resources.UpperMiddleLayoutTip),
                                new Elegant.Ui.GalleryItem(SellanexLayout.UpperRightLayout, Properties.Resources.UpperRightText,
                                        null, Properties.Resources.UpperRightLayoutTip), 
                                new Elegant.Ui.GalleryItem(SellanexLayout.CenterLayout, Properties.Resources.CenterText,
                                        null, Properties.Resources.CenterLayoutTip),
                                new Elegant.Ui.GalleryItem(SellanexLayout.UpperLeftToLowerRightLayout, Properties.Resources.UpperLeftToLowerRightText,
                                        null, Properties.Resources.UpperLeftToLowerRightLayoutTip), 
                                new Elegant.Ui.GalleryItem(SellanexLayout.LowerLeftToUpperRightLayout, Properties.Resources.LowerLeftToUpperRightText,
                                        null, Properties.Resources.LowerLeftToUpperRightLayoutTip), 
                                new Elegant.Ui.GalleryItem(SellanexLayout.LowerLeftLayout, Properties.Resources.LowerLeftText,
                                        null, Properties.Resources.LowerLeftLayoutTip),
                                new Elegant.Ui.GalleryItem(SellanexLayout.LowerMiddleLayout, Properties.Resources.LowerMiddleText,
                                        null, Properties.Resources.LowerMiddleLayoutTip),
                                new Elegant.Ui.GalleryItem(SellanexLayout.LowerRightLayout, Properties.Resources.LowerRightText,
                                        null, Properties.Resources.LowerRightLayoutTip),
                                new Elegant.Ui.GalleryItem(TextLayoutGallery.customLayout, Properties.Resources.CustomText,
                                         null, Properties.Resources.CustomLayoutTip) };
                }

                /// <summary>
                /// Every TextLayoutGallery adds the same static item objects and selects the first,
                /// the upper-left layout.
                /// </summary>
                public TextLayoutGallery(SellanexRibbonPage page)
                {
                        this.PopupMinimumItemsInRowCount = 5;
                        this.Items.AddRange(TextLayoutGallery.textLayouts);
                        this.SelectedItem = this.Items[0];
                }
        }

        class ImageLayoutGallery : LayoutGallery
        {
                private static Elegant.Ui.GalleryItem[] imageLayouts;

                /// <summary>
                /// Builds eight image items: the seven non-diagonal built-in placements and the
                /// custom layout, so diagonal layouts appear only in the text gallery. Must run
                /// before any ImageLayoutGallery is constructed.
                /// </summary>
                public static void InitializeLayouts()
                {
                        imageLayouts = new Elegant.Ui.GalleryItem[] { 
                                new Elegant.Ui.GalleryItem(SellanexLayout.UpperLeftLayout, Properties.Resources.UpperLeftImage,
                                        null, Properties.Resources.UpperLeftLayoutTip), 
                                new Elegant.Ui.GalleryItem(SellanexLayout.UpperMiddleLayout, Properties.Resources.UpperMiddleImage,
                                        null, Properties.Resources.UpperMiddleLayoutTip),
                                new Elegant.Ui.GalleryItem(SellanexLayout.UpperRightLayout, Properties.Resources.UpperRightImage,
                                        null, Properties.Resources.UpperRightLayoutTip), 
                                new Elegant.Ui.GalleryItem(SellanexLayout.CenterLayout, Properties.Resources.CenterImage,
                                        null, Properties.Resources.CenterLayoutTip),
                                new Elegant.Ui.GalleryItem(SellanexLayout.LowerLeftLayout, Properties.Resources.LowerLeftImage,
                                        null, Properties.Resources.LowerLeftLayoutTip),
                                new Elegant.Ui.GalleryItem(SellanexLayout.LowerMiddleLayout, Properties.Resources.LowerMiddleImage,
                                        null, Properties.Resources.LowerMiddleLayoutTip),
                                new Elegant.Ui.GalleryItem(SellanexLayout.LowerRightLayout, Properties.Resources.LowerRightImage,
                                        null, Properties.Resources.LowerRightLayoutTip),
                                new Elegant.Ui.GalleryItem(ImageLayoutGallery.customLayout, Properties.Resources.CustomImage,
                                         null, Properties.Resources.CustomLayoutTip) };
                }

                /// <summary>
                /// Shares the static item array like the text gallery and starts with upper left
                /// selected.
                /// </summary>
                public ImageLayoutGallery(SellanexRibbonPage page)
                {
                        this.PopupMinimumItemsInRowCount = 4;
                        this.Items.AddRange(ImageLayoutGallery.imageLayouts);
                        this.SelectedItem = this.Items[0];
                }
        }
}
