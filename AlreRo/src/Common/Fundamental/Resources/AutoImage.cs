using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace AlreRo.Common.Fundamental.Resources
{
	/// <summary>
	/// A picture that is resized around a split point: the four parts around it keep their size
	/// in the corners, and the row and column of pixels through the point stretch to fill the rest
	/// (a message box's rounded frame fitted to its text).
	/// </summary>
	public class AutoImage
	{
		#region Fields
		private Bitmap mImage;
		private Point mSplit;
		#endregion

		public AutoImage(Image image)
		{
			mImage = new Bitmap(image);
			mSplit = new Point(mImage.Width / 2, mImage.Height / 2);
		}

		/// <summary>Sets the point the picture stretches around.</summary>
		public void SplitAt(Point split)
		{
			mSplit = new Point(Math.Max(0, Math.Min(mImage.Width - 1, split.X)), Math.Max(0, Math.Min(mImage.Height - 1, split.Y)));
		}

		/// <summary>The colour of the original picture's pixel.</summary>
		public Color GetPixel(int x, int y)
		{
			return mImage.GetPixel(x, y);
		}

		/// <summary>The picture resized to the width and height around the split point.</summary>
		public Image GetImage(int width, int height)
		{
			int[] srcX = Cuts(mSplit.X, mImage.Width);
			int[] dstX = Cuts(mSplit.X, mImage.Width, width);
			int[] srcY = Cuts(mSplit.Y, mImage.Height);
			int[] dstY = Cuts(mSplit.Y, mImage.Height, height);
			Bitmap result = new Bitmap(Math.Max(1, width), Math.Max(1, height));
			using (Graphics g = Graphics.FromImage(result))
			{
				g.InterpolationMode = InterpolationMode.NearestNeighbor;
				g.PixelOffsetMode = PixelOffsetMode.Half;
				for (int row = 0; row < 3; row++)
					for (int col = 0; col < 3; col++)
					{
						Rectangle dst = Rectangle.FromLTRB(dstX[col], dstY[row], dstX[col + 1], dstY[row + 1]);
						Rectangle src = Rectangle.FromLTRB(srcX[col], srcY[row], srcX[col + 1], srcY[row + 1]);
						if (dst.Width > 0 && dst.Height > 0 && src.Width > 0 && src.Height > 0)
							using (Bitmap part = mImage.Clone(src, mImage.PixelFormat))
								g.DrawImage(part, dst);
					}
			}
			return result;
		}

		/// <summary>The edges of the three parts along one side of the picture: before, at and after the split.</summary>
		private static int[] Cuts(int split, int size)
		{
			return new int[] { 0, split, split + 1, size };
		}

		/// <summary>The same edges on the resized side: the parts before and after keep their size.</summary>
		private static int[] Cuts(int split, int size, int newSize)
		{
			int after = size - split - 1;
			int stretchEnd = Math.Max(split, newSize - after);
			return new int[] { 0, split, stretchEnd, stretchEnd + after };
		}
	}
}
