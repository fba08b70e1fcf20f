/*
 * Skins an Elegant.Ui button with the previous-page images from the project resources. It follows
 * the next-page button but uses its own glyph and skin names. AddSkin runs once from the static
 * constructor and registers the Vista product when absent, four texture glyphs and a skin named
 * VistaPreviousButton. Instances take the size of the normal image, and OnSkinChanged assigns one
 * of those glyphs to every button state.
 */
using System;
using Elegant.Ui;
using System.Drawing;

namespace brilaLio
{
    class VistaStylePreviousButton : Button
    {
        static VistaStylePreviousButton()
        {
            AddSkin();
        }

        private static void AddSkin()
        {
            // Whichever skinned button type loads first adds the shared Vista product; later ones
            // skip that step.
            if (!SkinManager.ContainsProduct("Vista"))
                SkinManager.AddProduct("Vista");

            Glyph glyph;
            // Only the Normal glyph is checked. If it already exists, none of the glyphs and not
            // the skin are added a second time.
            if (!SkinManager.TryGetGlyph("VistaPreviousButton.Normal", out glyph))
            {
                TextureGlyph g;

                g = (TextureGlyph)SkinManager.AddNewGlyph("Vista", typeof(TextureGlyph), "VistaPreviousButton.Normal");
                g.Texture = Properties.Resources.PreviousButtonNormal;

                g = (TextureGlyph)SkinManager.AddNewGlyph("Vista", typeof(TextureGlyph), "VistaPreviousButton.Hovered");
                g.Texture = Properties.Resources.PreviousButtonHovered;

                g = (TextureGlyph)SkinManager.AddNewGlyph("Vista", typeof(TextureGlyph), "VistaPreviousButton.Pressed");
                g.Texture = Properties.Resources.PreviousButtonPressed;

                g = (TextureGlyph)SkinManager.AddNewGlyph("Vista", typeof(TextureGlyph), "VistaPreviousButton.Disabled");
                g.Texture = Properties.Resources.PreviousButtonDisabled;

                SkinManager.AddNewSkin("Vista", typeof(ButtonSkin), "VistaPreviousButton");
            }
        }

        public VistaStylePreviousButton()
        {
            // Sizes the button to the Normal texture.
            Size = Properties.Resources.PreviousButtonNormal.Size;
        }

        protected override void OnSkinChanged(EventArgs e)
        {
            base.OnSkinChanged(e);

            Skin.GetPaintInformation(ButtonState.Normal).BackgroundGlyphName = "VistaPreviousButton.Normal";
            Skin.GetPaintInformation(ButtonState.Hovered).BackgroundGlyphName = "VistaPreviousButton.Hovered";
            Skin.GetPaintInformation(ButtonState.Pressed).BackgroundGlyphName = "VistaPreviousButton.Pressed";
            Skin.GetPaintInformation(ButtonState.Disabled).BackgroundGlyphName = "VistaPreviousButton.Disabled";
            
            // Checked and focused states have no textures of their own and borrow the Normal,
            // Hovered or Pressed glyph.
            Skin.GetPaintInformation(ButtonState.CheckedNormal).BackgroundGlyphName = "VistaPreviousButton.Normal";
            Skin.GetPaintInformation(ButtonState.CheckedHovered).BackgroundGlyphName = "VistaPreviousButton.Hovered";
            Skin.GetPaintInformation(ButtonState.CheckedPressed).BackgroundGlyphName = "VistaPreviousButton.Hovered";
            Skin.GetPaintInformation(ButtonState.CheckedDisabled).BackgroundGlyphName = "VistaPreviousButton.Pressed";
            Skin.GetPaintInformation(ButtonState.Focused).BackgroundGlyphName = "VistaPreviousButton.Hovered";
        }

        public override string ContextId
        {
            // Same name as the skin registered in AddSkin.
            get { return "VistaPreviousButton"; }
        }
    }
}
