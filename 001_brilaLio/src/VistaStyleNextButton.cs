/*
 * Skins an Elegant.Ui button with the next-page images from the project resources. The static
 * constructor runs AddSkin once per type. AddSkin registers the Vista product if needed, four
 * texture glyphs and a skin named VistaNextButton. Each instance then sizes itself to the normal
 * image, and OnSkinChanged points every button state at one of those glyphs.
 */
using System;
using Elegant.Ui;
using System.Drawing;

namespace brilaLio
{
    class VistaStyleNextButton : Button
    {
        static VistaStyleNextButton()
        {
            AddSkin();
        }

        private static void AddSkin()
        {
            // Another button type may register the Vista product first, so it is added only when
            // absent.
            if (!SkinManager.ContainsProduct("Vista"))
                SkinManager.AddProduct("Vista");

            Glyph glyph;
            // The Normal glyph stands for the whole set: when it exists, no glyphs and no skin are
            // added again.
            if (!SkinManager.TryGetGlyph("VistaNextButton.Normal", out glyph))
            {
                TextureGlyph g;

                g = (TextureGlyph)SkinManager.AddNewGlyph("Vista", typeof(TextureGlyph), "VistaNextButton.Normal");
                g.Texture = Properties.Resources.NextButtonNormal;

                g = (TextureGlyph)SkinManager.AddNewGlyph("Vista", typeof(TextureGlyph), "VistaNextButton.Hovered");
                g.Texture = Properties.Resources.NextButtonHovered;

                g = (TextureGlyph)SkinManager.AddNewGlyph("Vista", typeof(TextureGlyph), "VistaNextButton.Pressed");
                g.Texture = Properties.Resources.NextButtonPressed;

                g = (TextureGlyph)SkinManager.AddNewGlyph("Vista", typeof(TextureGlyph), "VistaNextButton.Disabled");
                g.Texture = Properties.Resources.NextButtonDisabled;

                SkinManager.AddNewSkin("Vista", typeof(ButtonSkin), "VistaNextButton");
            }
        }

        public VistaStyleNextButton()
        {
            // Matches the control's size to the Normal texture's size.
            Size = Properties.Resources.NextButtonNormal.Size;
        }

        protected override void OnSkinChanged(EventArgs e)
        {
            base.OnSkinChanged(e);

            Skin.GetPaintInformation(ButtonState.Normal).BackgroundGlyphName = "VistaNextButton.Normal";
            Skin.GetPaintInformation(ButtonState.Hovered).BackgroundGlyphName = "VistaNextButton.Hovered";
            Skin.GetPaintInformation(ButtonState.Pressed).BackgroundGlyphName = "VistaNextButton.Pressed";
            Skin.GetPaintInformation(ButtonState.Disabled).BackgroundGlyphName = "VistaNextButton.Disabled";
            
            // Checked and focused states reuse the four plain-state glyphs instead of having
            // images of their own.
            Skin.GetPaintInformation(ButtonState.CheckedNormal).BackgroundGlyphName = "VistaNextButton.Normal";
            Skin.GetPaintInformation(ButtonState.CheckedHovered).BackgroundGlyphName = "VistaNextButton.Hovered";
            Skin.GetPaintInformation(ButtonState.CheckedPressed).BackgroundGlyphName = "VistaNextButton.Hovered";
            Skin.GetPaintInformation(ButtonState.CheckedDisabled).BackgroundGlyphName = "VistaNextButton.Pressed";
            Skin.GetPaintInformation(ButtonState.Focused).BackgroundGlyphName = "VistaNextButton.Hovered";
        }

        public override string ContextId
        {
            // Returns the same name as the skin added in AddSkin.
            get { return "VistaNextButton"; }
        }
    }
}
