// Stand-in for the DevAge controls library that SourceGrid builds on: the editors' text box (with a
// balloon tip) and the painting of grid cells and headers.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DevAge.Windows.Forms
{
	public class DevAgeTextBox : System.Windows.Forms.TextBox
	{
		ToolTip balloon;

		// The icon is the caller's balloon-icon enum (None, Info, Warning/Exclamation, Error).
		public void ShowBalloon(string message, string title, Enum icon)
		{
			if (balloon == null)
				balloon = new ToolTip { IsBalloon = true };
			balloon.ToolTipTitle = title ?? string.Empty;
			balloon.ToolTipIcon = ToToolTipIcon(icon);
			balloon.Show(message, this, Width / 2, Height - 2, 4000);
		}

		static ToolTipIcon ToToolTipIcon(Enum icon)
		{
			switch (icon == null ? "None" : icon.ToString())
			{
				case "Info":
				case "Information":
				case "Asterisk":
					return ToolTipIcon.Info;
				case "Warning":
				case "Exclamation":
					return ToolTipIcon.Warning;
				case "Error":
				case "Hand":
				case "Stop":
					return ToolTipIcon.Error;
				default:
					return ToolTipIcon.None;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && balloon != null)
				balloon.Dispose();
			base.Dispose(disposing);
		}
	}
}

namespace DevAge.Drawing
{
	// Paints cell backgrounds, header buttons, sort glyphs and cell text for the grid.
	internal static class CellPainter
	{
		const TextFormatFlags TextFlags = TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine
			| TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.Left;

		internal static readonly Color GridLine = Color.FromArgb(208, 215, 229);

		internal static void DrawCell(Graphics g, Rectangle r, bool selected, bool gridFocused)
		{
			Color back = selected ? (gridFocused ? SystemColors.Highlight : Color.FromArgb(205, 220, 243)) : SystemColors.Window;
			using (var brush = new SolidBrush(back))
				g.FillRectangle(brush, r);
			using (var pen = new Pen(GridLine))
			{
				g.DrawLine(pen, r.Left, r.Bottom - 1, r.Right - 1, r.Bottom - 1);
				g.DrawLine(pen, r.Right - 1, r.Top, r.Right - 1, r.Bottom - 1);
			}
		}

		internal static void DrawHeader(Graphics g, Rectangle r, bool highlighted, bool pressed)
		{
			Color top = pressed ? Color.FromArgb(196, 208, 224) : highlighted ? Color.FromArgb(255, 231, 162) : Color.FromArgb(252, 252, 253);
			Color bottom = pressed ? Color.FromArgb(218, 226, 238) : highlighted ? Color.FromArgb(255, 214, 110) : Color.FromArgb(226, 230, 238);
			if (r.Width > 0 && r.Height > 0)
			{
				using (var brush = new LinearGradientBrush(r, top, bottom, LinearGradientMode.Vertical))
					g.FillRectangle(brush, r);
			}
			using (var pen = new Pen(Color.FromArgb(160, 170, 186)))
			{
				g.DrawLine(pen, r.Left, r.Bottom - 1, r.Right - 1, r.Bottom - 1);
				g.DrawLine(pen, r.Right - 1, r.Top, r.Right - 1, r.Bottom - 1);
			}
		}

		internal static void DrawSortGlyph(Graphics g, Rectangle r, bool ascending)
		{
			int cx = r.Right - 10, cy = r.Top + r.Height / 2;
			Point[] triangle = ascending
				? new[] { new Point(cx - 4, cy + 2), new Point(cx + 4, cy + 2), new Point(cx, cy - 3) }
				: new[] { new Point(cx - 4, cy - 2), new Point(cx + 4, cy - 2), new Point(cx, cy + 3) };
			using (var brush = new SolidBrush(Color.FromArgb(90, 100, 120)))
				g.FillPolygon(brush, triangle);
		}

		internal static void DrawText(Graphics g, string text, Font font, Rectangle r, Color color)
		{
			var textRect = new Rectangle(r.Left + 3, r.Top, r.Width - 6, r.Height - 1);
			TextRenderer.DrawText(g, text, font, textRect, color, TextFlags);
		}

		internal static int MeasureText(string text, Font font)
		{
			return TextRenderer.MeasureText(text, font, new Size(int.MaxValue, int.MaxValue), TextFlags).Width + 8;
		}
	}
}
