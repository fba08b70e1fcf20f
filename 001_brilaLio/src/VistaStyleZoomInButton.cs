/*
 * A zoom-in button drawn from four state images. They are registered once in the skin manager as
 * texture glyphs, with a ButtonSkin named the same as ContextId. When the skin changes, each
 * listed button state is pointed at one of those glyphs by name. The button is sized to the Normal
 * image.
 */
using System;
using System.Drawing;
using Elegant.Ui;

namespace brilaLio
{
    internal class VistaStyleZoomInButton : Button
    {
        /// <summary>
        /// Runs once before the first instance is created, so the glyphs and skin exist before any
        /// skin lookup.
        /// </summary>
        static VistaStyleZoomInButton()
        {
            AddSkin();
        }

        private static void AddSkin()
        {
            if (SkinManager.ContainsProduct("Vista") == false)
                SkinManager.AddProduct("Vista");

            Glyph glyph;
            // If the Normal glyph already exists, the whole set is assumed present, because all
            // four glyphs and the skin are added in one step.
            if (SkinManager.TryGetGlyph("VistaStyleZoomInButton.Normal",
                out glyph) == false)
            {
                TextureGlyph textureGlyph = (TextureGlyph)SkinManager.AddNewGlyph("Vista",
                    typeof(TextureGlyph), "VistaStyleZoomInButton.Normal");
                textureGlyph.Texture = Properties.Resources.ZoomInButtonNormal;

                textureGlyph = (TextureGlyph)SkinManager.AddNewGlyph("Vista",
                    typeof(TextureGlyph), "VistaStyleZoomInButton.Hovered");
                textureGlyph.Texture = Properties.Resources.ZoomInButtonHovered;

                textureGlyph = (TextureGlyph)SkinManager.AddNewGlyph("Vista",
                    typeof(TextureGlyph), "VistaStyleZoomInButton.Pressed");
                textureGlyph.Texture = Properties.Resources.ZoomInButtonPressed;

                textureGlyph = (TextureGlyph)SkinManager.AddNewGlyph("Vista",
                    typeof(TextureGlyph), "VistaStyleZoomInButton.Disabled");
                textureGlyph.Texture = Properties.Resources.ZoomInButtonDisabled;

                SkinManager.AddNewSkin("Vista", typeof(ButtonSkin),
                    "VistaStyleZoomInButton");
            }
        }

        public VistaStyleZoomInButton()
        {
            // The control takes the Normal texture's pixel size.
            this.Size = Properties.Resources.ZoomInButtonNormal.Size;
        }

        protected override void OnSkinChanged(EventArgs e)
        {
            // The base call runs first; the glyph names below then override what it set.
            base.OnSkinChanged(e);

            Skin.GetPaintInformation(ButtonState.Normal).BackgroundGlyphName =
                "VistaStyleZoomInButton.Normal";
            Skin.GetPaintInformation(ButtonState.Hovered).BackgroundGlyphName =
                "VistaStyleZoomInButton.Hovered";
            Skin.GetPaintInformation(ButtonState.Pressed).BackgroundGlyphName =
                "VistaStyleZoomInButton.Pressed";
            Skin.GetPaintInformation(ButtonState.Disabled).BackgroundGlyphName =
                "VistaStyleZoomInButton.Disabled";

            //The following code is for custom states and you can remove it if
            //you do not define any custom states
            Skin.GetPaintInformation(ButtonState.CheckedNormal).BackgroundGlyphName =
                "VistaStyleZoomInButton.Normal";
            // CheckedHovered reuses the Normal image, so a checked button shows no hover change.
            Skin.GetPaintInformation(ButtonState.CheckedHovered).BackgroundGlyphName =
                "VistaStyleZoomInButton.Normal";
            // CheckedPressed draws the Hovered image.
            Skin.GetPaintInformation(ButtonState.CheckedPressed).BackgroundGlyphName =
                "VistaStyleZoomInButton.Hovered";
            // CheckedDisabled draws the Pressed image.
            Skin.GetPaintInformation(ButtonState.CheckedDisabled).BackgroundGlyphName =
                "VistaStyleZoomInButton.Pressed";
            // The Flat state draws the Hovered image.
            Skin.GetPaintInformation(ButtonState.Flat).BackgroundGlyphName =
                "VistaStyleZoomInButton.Hovered";
        }

        /// <summary>
        /// The skin name in AddSkin and the glyph-name prefix use this same string, so all of them
        /// must change together.
        /// </summary>
        public override string ContextId
        {
            get
            {
                return "VistaStyleZoomInButton";
            }
        }
    }
}
