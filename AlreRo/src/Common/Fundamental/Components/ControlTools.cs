using System;
using System.Drawing;
using System.Windows.Forms;

namespace AlreRo.Common.Fundamental.Components
{
	/// <summary>
	/// Sizes controls to their text: a label widened to show its text on one line, a text box's
	/// font made smaller while its text does not fit.
	/// </summary>
	public static class ControlTools
	{
		/// <summary>Widens the control (a label) until its text fits on one line.</summary>
		public static void Resize(Control control)
		{
			int width = TextRenderer.MeasureText(control.Text, control.Font).Width + control.Padding.Horizontal;
			if (width > control.Width)
				control.Width = width;
		}

		/// <summary>
		/// From now on the text box's font is scaled down from its present size, whenever its
		/// text or size changes, until the text fits the box (6 points at the least).
		/// </summary>
		public static void SetScaledFont(this TextBoxBase box)
		{
			Font original = box.Font;
			EventHandler fit = delegate { FitFont(box, original); };
			box.TextChanged += fit;
			box.Resize += fit;
			FitFont(box, original);
		}

		private static void FitFont(TextBoxBase box, Font original)
		{
			TextFormatFlags flags = TextFormatFlags.TextBoxControl | (box.Multiline ? TextFormatFlags.WordBreak : TextFormatFlags.SingleLine);
			Size area = box.ClientSize;
			Font font = original;
			while (box.Text.Length > 0 && font.Size > 6f && !Fits(box.Text, font, area, flags))
			{
				Font smaller = new Font(original.FontFamily, Math.Max(6f, font.Size - 0.5f), original.Style, original.Unit);
				if (font != original)
					font.Dispose();
				font = smaller;
			}
			Font old = box.Font;
			box.Font = font;
			if (old != original && old != font)
				old.Dispose();
		}

		private static bool Fits(string text, Font font, Size area, TextFormatFlags flags)
		{
			Size size = TextRenderer.MeasureText(text, font, new Size(area.Width, int.MaxValue), flags);
			return size.Width <= area.Width && size.Height <= area.Height;
		}
	}
}
