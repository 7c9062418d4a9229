using System;
using System.Collections;
using System.Drawing;
using System.Text;

namespace AlreRo.Common.Fundamental.Utility
{
	/// <summary>
	/// Text helpers for controls that draw their own text.
	/// </summary>
	public sealed class Tools
	{
		private Tools()
		{
		}

		/// <summary>
		/// Breaks the text into lines no wider than the width (pixels) in the font: at its line
		/// breaks, and between words where a line would grow too wide. A word wider than the width
		/// stands on a line of its own. No text gives no lines.
		/// </summary>
		public static string[] WordWrap(string text, int width, Font font, Graphics g)
		{
			SizeF[] sizes;
			return WordWrap(text, width, font, g, out sizes);
		}

		/// <summary>As WordWrap, also giving each line's measured size.</summary>
		public static string[] WordWrap(string text, int width, Font font, Graphics g, out SizeF[] sizes)
		{
			ArrayList lines = new ArrayList();
			if (text != null)
				foreach (string paragraph in text.Replace("\r\n", "\n").Split('\n'))
				{
					StringBuilder line = new StringBuilder();
					foreach (string word in paragraph.Split(' '))
					{
						string longer = line.Length == 0 ? word : line + " " + word;
						if (line.Length > 0 && g.MeasureString(longer, font).Width > width)
						{
							lines.Add(line.ToString());
							line.Length = 0;
							line.Append(word);
						}
						else
						{
							line.Length = 0;
							line.Append(longer);
						}
					}
					lines.Add(line.ToString());
				}
			string[] result = (string[])lines.ToArray(typeof(string));
			sizes = new SizeF[result.Length];
			for (int i = 0; i < result.Length; i++)
				sizes[i] = g.MeasureString(result[i], font);
			return result;
		}
	}
}
