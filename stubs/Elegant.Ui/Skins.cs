// Stand-in for the Elegant.Ui ribbon library: skins, glyphs, themes, the form frame skinner and
// DPI settings. They keep what they are given; a button draws the texture glyph that its skin
// names for its state as its background, and nothing else is themed.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using WinControl = System.Windows.Forms.Control;

namespace Elegant.Ui
{
    public enum EmbeddedTheme { Office2010Silver }

    public enum ButtonState
    {
        Normal, Hovered, Pressed, Disabled, Focused, Flat, NormalOnGlass,
        CheckedNormal, CheckedHovered, CheckedPressed, CheckedDisabled,
        DropDownVisible, DropDownVisibleNormal, DropDownVisibleHovered, DropDownVisiblePressed,
    }

    public abstract class Glyph
    {
        internal string Name { get; set; }
    }

    public class TextureGlyph : Glyph
    {
        Color color;

        internal TextureGlyph() { }

        public TextureGlyph(string name, Image texture, Padding margins, Color color)
        {
            Name = name;
            Texture = texture;
            this.color = color;
        }

        public Image Texture { get; set; }

        // Draws the texture stretched over the bounds, or the glyph's colour when it has none.
        public void Render(WinControl control, Graphics graphics, Rectangle bounds)
        {
            if (Texture != null)
                graphics.DrawImage(Texture, bounds);
            else if (color.A > 0)
                using (var brush = new SolidBrush(color))
                    graphics.FillRectangle(brush, bounds);
        }
    }

    public class ButtonPaintInformation
    {
        public string BackgroundGlyphName { get; set; }
    }

    public class ButtonSkin
    {
        readonly Dictionary<ButtonState, ButtonPaintInformation> states = new Dictionary<ButtonState, ButtonPaintInformation>();

        public ButtonPaintInformation GetPaintInformation(ButtonState state)
        {
            if (!states.TryGetValue(state, out var info))
                states[state] = info = new ButtonPaintInformation();
            return info;
        }

        // The glyph named for a state, falling back to the plain states.
        internal string GlyphName(ButtonState state)
        {
            foreach (var s in new[] { state, ButtonState.Normal })
                if (states.TryGetValue(s, out var info) && info.BackgroundGlyphName != null)
                    return info.BackgroundGlyphName;
            return null;
        }
    }

    public static class SkinManager
    {
        static readonly HashSet<string> products = new HashSet<string>();
        static readonly Dictionary<string, Glyph> glyphs = new Dictionary<string, Glyph>();
        static readonly Dictionary<string, Type> skins = new Dictionary<string, Type>();

        public static EmbeddedTheme DefaultTheme { get; set; }

        public static void AddProduct(string product) => products.Add(product);

        public static bool ContainsProduct(string product) => products.Contains(product);

        public static Glyph AddNewGlyph(string product, Type glyphType, string name)
        {
            var glyph = (Glyph)Activator.CreateInstance(glyphType, true);
            glyph.Name = name;
            glyphs[name] = glyph;
            return glyph;
        }

        public static void AddNewSkin(string product, Type skinType, string name) => skins[name] = skinType;

        public static Glyph GetGlyph(string name)
        {
            TryGetGlyph(name, out var glyph);
            return glyph;
        }

        public static bool TryGetGlyph(string name, out Glyph glyph) => glyphs.TryGetValue(name, out glyph);

        // A new skin of the type registered under a control's ContextId, or a plain one.
        internal static ButtonSkin CreateButtonSkin(string contextId) =>
            contextId != null && skins.TryGetValue(contextId, out var type) && typeof(ButtonSkin).IsAssignableFrom(type)
                ? (ButtonSkin)Activator.CreateInstance(type, true)
                : new ButtonSkin();
    }

    // Would draw the form's frame in the theme; here it only keeps its form.
    public class FormFrameSkinner
    {
        public Form Form { get; set; }
    }

    public static class ContentScale
    {
        // A height at 96 DPI scaled to the screen's DPI.
        public static int ScaleHeight(int height)
        {
            using (var g = Graphics.FromHwnd(IntPtr.Zero))
                return (int)Math.Round(height * g.DpiY / 96f);
        }
    }

    public static class ProcessDpiAwareSettings
    {
        public static bool IsProcessDpiAware { get; set; }
    }
}
