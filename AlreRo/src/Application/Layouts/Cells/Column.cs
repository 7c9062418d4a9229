using System;
using System.Drawing;

namespace AlreRo.Application.Layouts.Cells
{
	/// <summary>
	/// Implements the CellCollection using vertical orientation.
	/// </summary>
	/// <remarks>
	/// This means the cells are placed top-to-bottom.
	/// </remarks>
	public class Column : CellCollection
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="layout">The layout to which this belongs.</param>
		/// <param name="parent">The control to which this is a child.</param>
		/// <param name="preview">Whether this is a preview or fully generatable real instance.</param>
		/// <param name="name">The name (identifier) for this cell.</param>
		/// <param name="back">The background color.</param>
		/// <param name="fore">The foreground color.</param>
		public Column(Layout layout, CellCollection parent, bool preview, string name,
				   Color back, Color fore)
		: base(layout, parent, preview, name, back, fore)
		{
		}

		// Required Size
		protected override void AddCellToRequiredSize(ref Size requiredSize, Size cellSize)
		{
			// Cells sit one above the other, so heights add up and the column is as wide as its
			// widest cell.
			requiredSize.Height = requiredSize.Height + cellSize.Height;

			if (cellSize.Width > requiredSize.Width)
			{
				requiredSize.Width = cellSize.Width;
			}
		}

		protected override void AddSpacingToRequiredSize(ref Size requiredSize,
			int requiredSpacing)
		{
			requiredSize.Height = requiredSize.Height + requiredSpacing;
		}

		// Remaining Sizes
		protected override int GetNumFills(int numWidthFills, int numHeightFills)
		{
			return numHeightFills;
		}

		protected override int GetTotalSpacing(Size requiredSize, Size actualSize)
		{
			return Math.Max(0, actualSize.Height - requiredSize.Height);
		}

		protected override void SplitTotalSpacing(int totalSpacing, out int beginSpacing,
			out int cellSpacing, out int endSpacing, out int extraSpacing)
		{
			switch (VerticalAlign)
			{
				case Dimension.VerticalAlignment.Top:
				beginSpacing = 0;
				cellSpacing = 0;
				endSpacing = totalSpacing;
				extraSpacing = 0;
				break;

				case Dimension.VerticalAlignment.Middle:
				beginSpacing = totalSpacing / 2;
				cellSpacing = 0;
				endSpacing = totalSpacing - beginSpacing;
				extraSpacing = 0;
				break;

				case Dimension.VerticalAlignment.Bottom:
				beginSpacing = totalSpacing;
				cellSpacing = 0;
				endSpacing = 0;
				extraSpacing = 0;
				break;

				case Dimension.VerticalAlignment.Fill:
				default:
				beginSpacing = 0;
				if (this.Controls.Count > 1)
				{
					cellSpacing = totalSpacing/(this.Controls.Count - 1);
					endSpacing = 0;
					extraSpacing = totalSpacing%(this.Controls.Count - 1);
				}
				else
				{
					cellSpacing = 0;
					endSpacing = 0;
					extraSpacing = 0;
				}
				break;
			}
		}

		protected override void GetRemainingSizes(Size requiredSize, Size actualSize,
			out int remainingWidth, out int remainingHeight, out int remainingSize)
		{
			// The column's available width is never less than its required width.
			remainingWidth = Math.Max(requiredSize.Width, actualSize.Width);

			remainingHeight = Math.Max(0, actualSize.Height - requiredSize.Height);

			remainingSize = remainingHeight;
		}

		// Remaining calculations
		protected override void CalculateFirstTopLeft(int beginSpacing, int leftPadding,
			int topPadding, out int x, out int y)
		{
			x = this.Panel.AutoScrollPosition.X + leftPadding;

			y = this.Panel.AutoScrollPosition.Y + topPadding + beginSpacing;
		}

		protected override void CalculateNextTopLeft(Rectangle bounds, int cellSpacing,
			ref int extraSpacing, ref int x, ref int y)
		{
			y = bounds.Top + bounds.Height + cellSpacing;

			if (extraSpacing > 0)
			{
				y++;
				extraSpacing--;
			}
		}

		protected override int CalculateFillHeight(int virtualHeight, int cellHeight, ref int extraFill)
		{
			if (extraFill > 0)
			{
				cellHeight++;

				extraFill--;
			}
			return cellHeight;
		}
		protected override int CalculateFillWidth(int virtualWidth, int cellWidth, ref int extraFill)
		{
			return virtualWidth;
		}

		protected override int CalculateX(int x, int virtualWidth, int width)
		{
			switch (HorizontalAlign)
			{
				// A Fill cell is also centred horizontally if it ends up narrower than the column.
				case Dimension.HorizontalAlignment.Center:
				case Dimension.HorizontalAlignment.Fill:
				x = x + (virtualWidth - width)/2;
				break;

				case Dimension.HorizontalAlignment.Right:
				x = x + (virtualWidth - width);
				break;

				case Dimension.HorizontalAlignment.Left:
				default:
				break;
			}
			return x;
		}
		protected override int CalculateY(int y, int virtualHeight, int height)
		{
			return y;
		}
	}
}
