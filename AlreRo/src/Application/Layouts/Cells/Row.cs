/*
 * Lays out the cells of a CellCollection in one horizontal line, supplying the horizontal-specific
 * steps of the base class's sizing and placement. Widths and spacing add up along the row, while
 * the row's height is that of its tallest cell. Width left over is split by HorizontalAlign into
 * space before, between and after the cells. Each cell is then placed left to right, and its
 * vertical position comes from VerticalAlign.
 */
using System;
using System.Drawing;

namespace AlreRo.Application.Layouts.Cells
{	
	/// <summary>
	/// Implements the CellCollection using horizontal orientation.
	/// </summary>
	/// <remarks>
	/// This means the cells are placed left-to-right.
	/// </remarks>
	
	public class Row : CellCollection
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
		public Row(Layout layout, CellCollection parent, bool preview, string name, 
				   Color back, Color fore)
		: base(layout, parent, preview, name, back, fore)
		{
		}

		
		// Required Size
		protected override void AddCellToRequiredSize(ref Size requiredSize, Size cellSize)
		{
			// Widths add up, but height keeps only the tallest cell: cells of 40x20 and 30x50 need
			// 70x50.
			requiredSize.Width = requiredSize.Width + cellSize.Width;

			if (cellSize.Height > requiredSize.Height)
			{
				requiredSize.Height = cellSize.Height;
			}
		}

		protected override void AddSpacingToRequiredSize(ref Size requiredSize, 
			int requiredSpacing)
		{
			requiredSize.Width = requiredSize.Width + requiredSpacing;
		}

		// Remaining Sizes
		protected override int GetNumFills(int numWidthFills, int numHeightFills)
		{
			return numWidthFills;
		}
		
		protected override int GetTotalSpacing(Size requiredSize, Size actualSize)
		{
			// Clamped at zero, so a row given less width than it needs gets no negative spacing.
			return Math.Max(0, actualSize.Width - requiredSize.Width);
		}
		

		protected override void SplitTotalSpacing(int totalSpacing, out int beginSpacing,
			out int cellSpacing, out int endSpacing, out int extraSpacing)
		{
			switch (HorizontalAlign)
			{
				case Dimension.HorizontalAlignment.Left:
				beginSpacing = 0;
				cellSpacing = 0;
				endSpacing = totalSpacing;
				extraSpacing = 0;
				break;

				case Dimension.HorizontalAlignment.Center:
				beginSpacing = totalSpacing / 2;
				cellSpacing = 0;
				endSpacing = totalSpacing - beginSpacing;
				extraSpacing = 0;
				break;

				case Dimension.HorizontalAlignment.Right:
				beginSpacing = totalSpacing;
				cellSpacing = 0;
				endSpacing = 0;
				extraSpacing = 0;
				break;

				// Fill spreads the spare width over the gaps between cells. With 10 spare pixels
				// and 4 controls there are 3 gaps, so cellSpacing is 3 and extraSpacing is 1.
				case Dimension.HorizontalAlignment.Fill:
				default:
				beginSpacing = 0;

				// A single control, or none, has no gap, so the division is skipped and the spare
				// width goes unused.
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
			remainingWidth = Math.Max(0, actualSize.Width - requiredSize.Width);
			
			// Height is not a remainder: it is the larger of the required and actual heights, and
			// it is the space each cell has to fill or align within.
			remainingHeight = Math.Max(requiredSize.Height, actualSize.Height);

			remainingSize = remainingWidth;
		}

		// Remaining calculations
		protected override void CalculateFirstTopLeft(int beginSpacing, int leftPadding, 
			int topPadding, out int x, out int y)
		{
			// The scroll offset is added so that the cells move with the panel's scrolling.
			x = this.Panel.AutoScrollPosition.X + leftPadding + beginSpacing;
			
			y = this.Panel.AutoScrollPosition.Y + topPadding;
		}

		protected override void CalculateNextTopLeft(Rectangle bounds, int cellSpacing, 
			ref int extraSpacing, ref int x, ref int y)
		{
			// The next cell starts after the previous cell's right edge plus the gap. The leftover
			// pixels from the Fill split go one each to the earliest gaps.
			x = bounds.Left + bounds.Width + cellSpacing;

			if (extraSpacing > 0)
			{
				x++;
				extraSpacing--;
			}
		}

		protected override int CalculateFillHeight(int virtualHeight, int cellHeight, ref int extraFill)
		{
			return virtualHeight;
		}
		protected override int CalculateFillWidth(int virtualWidth, int cellWidth, ref int extraFill)
		{
			// Leftover fill pixels widen the earliest cells by one pixel each until extraFill is
			// used up.
			if (extraFill > 0)
			{
				// Implement Fill.
				cellWidth++;

				extraFill--;
			}
			return cellWidth;
		}

		protected override int CalculateX(int x, int virtualWidth, int width)
		{
			return x;
		}
		protected override int CalculateY(int y, int virtualHeight, int height)
		{
			switch (VerticalAlign)
			{
				case Dimension.VerticalAlignment.Middle:
				case Dimension.VerticalAlignment.Fill:
				// Middle and Fill both centre the cell: with a virtual height of 50 and a height
				// of 20, the cell is moved down by 15.
				y = y + (virtualHeight - height)/2;
				break;

				case Dimension.VerticalAlignment.Bottom:
				y = y + (virtualHeight - height);
				break;

				case Dimension.VerticalAlignment.Top:
				default:
				break;
			}
			return y;
		}
	}
}
