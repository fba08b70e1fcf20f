/*
 * Panel that paints its background with the current skin's popup menu texture, and paints nothing
 * when the skin has none.
 */
using System.Windows.Forms;
using System.Drawing;
using Elegant.Ui;

namespace brilaLio
{
	class TransparentPanel : System.Windows.Forms.Panel
	{
		public TransparentPanel()
		{
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
    		BackColor = Color.Transparent;
		}
		
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			TextureGlyph background = SkinManager.GetGlyph("PopupMenu.Normal.Background") as TextureGlyph;
			if (background == null)
				return;
				
			background.Render(this, e.Graphics, this.ClientRectangle);
		}
	}
}
