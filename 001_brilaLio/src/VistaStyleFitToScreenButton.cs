/*
 * A button drawn from four state images that are registered once in the skin manager. The static
 * constructor adds the skin product if it is missing. Unless the Normal glyph already exists, it
 * then creates Normal, Hovered, Pressed and Disabled texture glyphs and a ButtonSkin under the
 * name that ContextId also returns. Each time the skin changes, the button's paint states are
 * pointed at those glyphs by name, and the button takes the size of the Normal image.
 */
using System;
using System.Drawing;
using Elegant.Ui;

namespace brilaLio
{
    internal class VistaStyleFitToScreenButton : Button
    {
        /// <summary>
        /// Runs once, before the first instance is created, so the glyphs exist before any skin
        /// lookup.
        /// </summary>
        static VistaStyleFitToScreenButton()
        {
            AddSkin();
        }

        private static void AddSkin()
        {
            // The product is added only when absent, so this button and others registering under
            // it do not add it twice.
            if (SkinManager.ContainsProduct("Vista") == false)
                SkinManager.AddProduct("Vista");

            Glyph glyph;
            // The Normal glyph stands guard for the whole set: all four glyphs and the skin are
            // added together or not at all.
            if (SkinManager.TryGetGlyph("VistaStyleFitToScreenButton.Normal",
                out glyph) == false)
            {
                TextureGlyph textureGlyph =
                    (TextureGlyph)SkinManager.AddNewGlyph("Vista",
                    typeof(TextureGlyph), "VistaStyleFitToScreenButton.Normal");
                textureGlyph.Texture = Properties.Resources.FitToScreenButtonNormal;

                textureGlyph = (TextureGlyph)SkinManager.AddNewGlyph("Vista",
                    typeof(TextureGlyph), "VistaStyleFitToScreenButton.Hovered");
                textureGlyph.Texture = Properties.Resources.FitToScreenButtonHovered;

                textureGlyph = (TextureGlyph)SkinManager.AddNewGlyph("Vista",
                    typeof(TextureGlyph), "VistaStyleFitToScreenButton.Pressed");
                textureGlyph.Texture = Properties.Resources.FitToScreenButtonPressed;

                textureGlyph = (TextureGlyph)SkinManager.AddNewGlyph("Vista",
                    typeof(TextureGlyph), "VistaStyleFitToScreenButton.Disabled");
                textureGlyph.Texture = Properties.Resources.FitToScreenButtonDisabled;

                SkinManager.AddNewSkin("Vista", typeof(ButtonSkin),
                    "VistaStyleFitToScreenButton");
            }
        }

        public VistaStyleFitToScreenButton()
        {
            // The control takes the Normal texture's pixel size.
            this.Size = Properties.Resources.FitToScreenButtonNormal.Size;
        }

        protected override void OnSkinChanged(EventArgs e)
        {
            // The base call runs first, and the glyph names are then overwritten on the skin it
            // applied; the casts require Skin to be a ButtonSkin. Normal, Hovered, Pressed and
            // Disabled use their own glyphs. CheckedNormal reuses Normal; CheckedHovered,
            // CheckedPressed and Focused reuse Hovered; CheckedDisabled reuses Pressed.
            base.OnSkinChanged(e);

            ((ButtonSkin)Skin).GetPaintInformation(ButtonState.Normal).BackgroundGlyphName =
                "VistaStyleFitToScreenButton.Normal";
            ((ButtonSkin)Skin).GetPaintInformation(ButtonState.Hovered).BackgroundGlyphName =
                "VistaStyleFitToScreenButton.Hovered";
            ((ButtonSkin)Skin).GetPaintInformation(ButtonState.Pressed).BackgroundGlyphName =
                "VistaStyleFitToScreenButton.Pressed";
            ((ButtonSkin)Skin).GetPaintInformation(ButtonState.Disabled).BackgroundGlyphName =
                "VistaStyleFitToScreenButton.Disabled";

            //The following code is for custom states and you can remove it if
            //you do not define any custom states
            ((ButtonSkin)Skin).GetPaintInformation(ButtonState.CheckedNormal).BackgroundGlyphName =
                "VistaStyleFitToScreenButton.Normal";
            ((ButtonSkin)Skin).GetPaintInformation(ButtonState.CheckedHovered).BackgroundGlyphName =
                "VistaStyleFitToScreenButton.Hovered";
            ((ButtonSkin)Skin).GetPaintInformation(ButtonState.CheckedPressed).BackgroundGlyphName =
                "VistaStyleFitToScreenButton.Hovered";
            ((ButtonSkin)Skin).GetPaintInformation(ButtonState.CheckedDisabled).BackgroundGlyphName =
                "VistaStyleFitToScreenButton.Pressed";
            ((ButtonSkin)Skin).GetPaintInformation(ButtonState.Focused).BackgroundGlyphName =
                "VistaStyleFitToScreenButton.Hovered";
        }

        /// <summary>
        /// The same string names the skin in AddSkin and prefixes the glyph names. Changing one of
        /// them means changing all of them together.
        /// </summary>
        public override string ContextId
        {
            get
            {
                return "VistaStyleFitToScreenButton";
            }
        }
    }
}
