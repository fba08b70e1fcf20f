/*
 * A button painted from four texture images, one for each state. The static constructor registers
 * a Vista product, four texture glyphs and a button skin under fixed names. Each instance takes
 * its size from the normal-state image. OnSkinChanged points each button state's background at
 * those glyph names, reusing the normal and hovered images for the drop-down and glass states.
 */
using System;
using System.Drawing;

namespace brilaLio
{
    class VistaStyleZoomOutButton : Elegant.Ui.Button
    {
        static VistaStyleZoomOutButton()
        {
            AddSkin();
        }

        /// <summary>
        /// Checks for the Normal glyph first, so the four glyphs and the skin are added only when
        /// it is missing and are not registered twice.
        /// </summary>
        private static void AddSkin()
        {
            if (!Elegant.Ui.SkinManager.ContainsProduct("Vista"))
                Elegant.Ui.SkinManager.AddProduct("Vista");

            Elegant.Ui.Glyph tmp_glyph;
            if (!Elegant.Ui.SkinManager.TryGetGlyph("VistaStyleZoomOutButton.Normal", out tmp_glyph))
            {
                Elegant.Ui.TextureGlyph tmp_texture_glyph = (Elegant.Ui.TextureGlyph)(Elegant.Ui.SkinManager.AddNewGlyph("Vista", typeof(Elegant.Ui.TextureGlyph), "VistaStyleZoomOutButton.Normal"));
                tmp_texture_glyph.Texture = Properties.Resources.ZoomOutButtonNormal;

                tmp_texture_glyph = (Elegant.Ui.TextureGlyph)(Elegant.Ui.SkinManager.AddNewGlyph("Vista", typeof(Elegant.Ui.TextureGlyph), "VistaStyleZoomOutButton.Hovered"));
                tmp_texture_glyph.Texture = Properties.Resources.ZoomOutButtonHovered;

                tmp_texture_glyph = (Elegant.Ui.TextureGlyph)(Elegant.Ui.SkinManager.AddNewGlyph("Vista", typeof(Elegant.Ui.TextureGlyph), "VistaStyleZoomOutButton.Pressed"));
                tmp_texture_glyph.Texture = Properties.Resources.ZoomOutButtonPressed;

                tmp_texture_glyph = (Elegant.Ui.TextureGlyph)(Elegant.Ui.SkinManager.AddNewGlyph("Vista", typeof(Elegant.Ui.TextureGlyph), "VistaStyleZoomOutButton.Disabled"));
                tmp_texture_glyph.Texture = Properties.Resources.ZoomOutButtonDisabled;

                Elegant.Ui.SkinManager.AddNewSkin("Vista", typeof(Elegant.Ui.ButtonSkin), "VistaStyleZoomOutButton");
            }
        }

        public VistaStyleZoomOutButton()
        {
            // Takes its size from the normal-state image.
            this.Size = Properties.Resources.ZoomOutButtonNormal.Size;
        }

        /// <summary>
        /// Runs after the base applies the new skin, so these glyph names replace whatever that
        /// skin set. The glyphs must already have been registered by AddSkin.
        /// </summary>
        protected override void OnSkinChanged(EventArgs e)
        {
            base.OnSkinChanged(e);

            this.Skin.GetPaintInformation(Elegant.Ui.ButtonState.Normal).BackgroundGlyphName = "VistaStyleZoomOutButton.Normal";
            this.Skin.GetPaintInformation(Elegant.Ui.ButtonState.Hovered).BackgroundGlyphName = "VistaStyleZoomOutButton.Hovered";
            this.Skin.GetPaintInformation(Elegant.Ui.ButtonState.Pressed).BackgroundGlyphName = "VistaStyleZoomOutButton.Pressed";
            this.Skin.GetPaintInformation(Elegant.Ui.ButtonState.Disabled).BackgroundGlyphName = "VistaStyleZoomOutButton.Disabled";
            this.Skin.GetPaintInformation(Elegant.Ui.ButtonState.DropDownVisible).BackgroundGlyphName = "VistaStyleZoomOutButton.Normal";
            this.Skin.GetPaintInformation(Elegant.Ui.ButtonState.DropDownVisibleNormal).BackgroundGlyphName = "VistaStyleZoomOutButton.Normal";
            this.Skin.GetPaintInformation(Elegant.Ui.ButtonState.DropDownVisibleHovered).BackgroundGlyphName = "VistaStyleZoomOutButton.Hovered";
            this.Skin.GetPaintInformation(Elegant.Ui.ButtonState.DropDownVisiblePressed).BackgroundGlyphName = "VistaStyleZoomOutButton.Pressed";
            this.Skin.GetPaintInformation(Elegant.Ui.ButtonState.NormalOnGlass).BackgroundGlyphName = "VistaStyleZoomOutButton.Hovered";
        }

        /// <summary>
        /// Returns the same string that AddSkin uses as the skin name.
        /// </summary>
        public override string ContextId
        {
            get
            {
                return "VistaStyleZoomOutButton";
            }
        }
    }
}
