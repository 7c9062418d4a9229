using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using AlreRo.Common.Fundamental.Utility;
using AlreRo.Components.Widgets;
using AlreRo.Application.Layouts.Panels;
using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.Application.Layouts.Cells
{
	/// <summary>
	/// A base class for CellPanels which contain cells.
	/// </summary>
	public abstract class CellCollection : CellBase
	{
		#region Abstract Methods
		/// <summary>
		/// Adds the given size to the required size in the appropriate direction.
		/// </summary>
		/// <param name="requiredSize">The size required to contain all of the children.</param>
		/// <param name="cellSize">The size added by a single child.</param>
		protected abstract void AddCellToRequiredSize(ref Size requiredSize, Size cellSize);

		/// <summary>
		/// Adds the spacing between children to the required size in the appropriate direction.
		/// </summary>
		/// <param name="requiredSize">The size required to contain all of the children.</param>
		/// <param name="requiredSpacing">The spacing between cells.</param>
		protected abstract void AddSpacingToRequiredSize(ref Size requiredSize, int requiredSpacing);

		/// <summary>
		/// Calculates the number of spacers based on the number of fill cells in the collection.
		/// </summary>
		/// <param name="numWidthFills">The number of width filling cells.</param>
		/// <param name="numHeightFills">The number of height filling cells.</param>
		/// <returns>The number of fill spacers needed to split up total spacing.</returns>
		protected abstract int GetNumFills(int numWidthFills, int numHeightFills);

		/// <summary>
		/// Calculates the amount of extra space available in the container.
		/// </summary>
		/// <param name="requiredSize">The size required to contain all of the child cells.</param>
		/// <param name="actualSize">The actual size available to the cell collection.</param>
		/// <returns>How much extra space is available in the container.</returns>
		protected abstract int GetTotalSpacing(Size requiredSize, Size actualSize);

		/// <summary>
		/// Splits up the extra spacing into fill spaces, cell spacing, and spacing between cells.
		/// </summary>
		/// <param name="totalSpacing">The total extra space in the collection.</param>
		/// <param name="beginSpacing">The spacing at the start of the collection.</param>
		/// <param name="cellSpacing">The spacing between cells.</param>
		/// <param name="endSpacing">The spacing at the end of the collection.</param>
		/// <param name="extraSpacing">The extra spacing used in the "fill" style spacers.</param>
		protected abstract void SplitTotalSpacing(int totalSpacing, out int beginSpacing, out int cellSpacing, out int endSpacing, out int extraSpacing);

		/// <summary>
		/// Splits up the extra available space into the amount used based on the RelativeSize/Percentage of child cells with percentage.
		/// This gives us what our new size in pixels should be for the percentage sized cells.
		/// </summary>
		/// <param name="requiredSize">The size required to contain all of the child cells.</param>
		/// <param name="actualSize">The actual size available for the collection.</param>
		/// <param name="remainingWidth">The amount of extra width available.</param>
		/// <param name="remainingHeight">The amount of extra height available.</param>
		/// <param name="remainingSize">The amount of extra size available.</param>
		protected abstract void GetRemainingSizes(Size requiredSize, Size actualSize, out int remainingWidth, out int remainingHeight, out int remainingSize);

		/// <summary>
		/// Calculates the position of the top/left corner of the first cell in the collection.
		/// </summary>
		/// <param name="beginSpacing">The spacing from the left/top edge of the collection.</param>
		/// <param name="leftPadding">The padding from the left edge of the collection.</param>
		/// <param name="topPadding">The padding from the top of the collection.</param>
		/// <param name="x">The left side of the cell.</param>
		/// <param name="y">The top side of the cell.</param>
		protected abstract void CalculateFirstTopLeft(int beginSpacing, int leftPadding, int topPadding, out int x, out int y);

		/// <summary>
		/// Calculates the next X and Y position for the next cell in the collection.
		/// </summary>
		/// <param name="bounds">The bounds of the last cell.</param>
		/// <param name="cellSpacing">The spacing in between cells.</param>
		/// <param name="extraSpacing">The extra spacing of the collection.</param>
		/// <param name="x">The x-position of the next cell.</param>
		/// <param name="y">The y-position of the next cell.</param>
		protected abstract void CalculateNextTopLeft(Rectangle bounds, int cellSpacing, ref int extraSpacing, ref int x, ref int y);

		/// <summary>
		/// Calculates the height of a fill-style cell based on the extraSpacing and reduces the extraSpacing of the collection.
		/// </summary>
		/// <param name="virtualHeight">The virtual height of the cell.</param>
		/// <param name="cellHeight">The height of the cell.</param>
		/// <param name="extraFill">The extra spacing for the collection.</param>
		/// <returns>The filled height of the cell.</returns>
		protected abstract int CalculateFillHeight(int virtualHeight, int cellHeight, ref int extraFill);

		/// <summary>
		/// Calculates the width of a fill-style cell based on the extraSpacing and reduces the extraSpacing of the collection.
		/// </summary>
		/// <param name="virtualWidth">The virtual width of the cell.</param>
		/// <param name="cellWidth">The width of the cell.</param>
		/// <param name="extraFill">The extra spacing for the collection.</param>
		/// <returns>The filled width of the cell.</returns>
		protected abstract int CalculateFillWidth(int virtualWidth, int cellWidth, ref int extraFill);

		/// <summary>
		/// Calculates the x-position of the cell based on the horizontal alignment of the collection as a whole.
		/// (Ex: If the cell collection is horizontally aligned as left, then we Math.Min the virtual-width and 
		/// width of the cell to get the x-position.)
		/// </summary>
		/// <param name="x">The original x-position of the cell.</param>
		/// <param name="virtualWidth">The bounds of the collection in a virtual sense (to support cells with both fill width and height.)</param>
		/// <param name="width">The width of the cell.</param>
		/// <returns>The new x-position of the cell.</returns>
		protected abstract int CalculateX(int x, int virtualWidth, int width);

		/// <summary>
		/// Calculates the y-position of the cell based on the vertical alignment of the collection as a whole.
		/// (Ex: If the cell collection is vertically aligned as top, then we Math.Min the virtual-height and 
		/// height of the cell to get the y-position.)
		/// </summary>
		/// <param name="y">The original y-position of the cell.</param>
		/// <param name="virtualHeight">The bounds of the collection in a virtual sense (to support cells with both fill width and height.)</param>
		/// <param name="height">The height of the cell.</param>
		/// <returns>The new y-position of the cell.</returns>
		protected abstract int CalculateY(int y, int virtualHeight, int height);
		#endregion Abstract Methods

		#region Constructors
		/// <summary>
		/// Constructs an associated CellPanel and adds it to this.Panel.Controls. 
		/// </summary>
		/// <param name="parent">The parent Cell.</param>
		/// <param name="preview">A bool indicating whether this CellCollection is created on stored layouts or not.</param>
		public CellCollection(Layout layout, CellCollection parent, bool preview, string name, Color back, Color fore)
			: base(layout, parent, preview, name, back, fore)
		{
		}
		#endregion Constructors

		#region Public Properties
		/// <summary>
		/// Gets the number of children inside the cell collection.
		/// </summary>
		public int Count
		{
			get
			{
				return Controls.Count;
			}
		}
		#endregion Public Properties

		#region Public Methods - Adding/Removing Children
		/// <summary>
		/// Adds a cell to the collection while creating a splitter to the left of the cell.
		/// </summary>
		/// <param name="cell">The cell to add.</param>
		public void Add(CellBase cell)
		{
			// Outside preview, children are added with no splitters.
			if (this.Preview)
			{
				if (this.Count > 0 && !(cell is SplitterCell))
				{
					// In preview, a hidden 5 px fixed splitter goes between two non-splitter
					// cells. The children then alternate cell, splitter, cell, which the
					// even-index check in SetCellSizes relies on.
					CellPanel prev = this.Controls[this.Count - 1] as CellPanel;
					if (prev != null && !(prev.Cell is SplitterCell))
					{
						SplitterCell splitter = new SplitterCell(this.Layout, this, this.Preview, "splitter", this.BackColor, this.ForeColor);
						splitter.Visible = false;
						splitter.Size = new Dimension(5.0f, AlreRo.Application.Layouts.Dimension.SizeStyle.Fixed);
						this.Controls.Add(splitter.Panel);
					}
				}
			}

			this.Controls.Add(cell.Panel);
		}

		/// <summary>
		/// Removes a cell from the control collection.
		/// </summary>
		/// <param name="cell">The cell to remove.</param>
		public void Remove(CellBase cell)
		{
			// Removing a panel that is not a child does nothing.
			if (this.Controls.Contains(cell.Panel))
				this.Controls.Remove(cell.Panel);	
		}
		#endregion Public Methods - Adding/Removing Children

		#region Public Methods - Update/Clear Members
		/// <summary>
		/// Updates the children's colors to match that of this cell.  
		/// Derived classes should pass true for cells with different colors (e.g. the splitter cell.)
		/// </summary>
		/// <param name="updateChildren">Whether or not to traverse the cell hierarchy and update children cells.</param>
		public override void UpdateColors(bool updateChildren)
		{
			base.UpdateColors(updateChildren);
						
			if (updateChildren)
			{
				for (int i = 0; i < this.Count; i++)
				{
					CellPanel panel = this.Controls[i] as CellPanel;
					if (panel != null)
						panel.Cell.UpdateColors(updateChildren);
				}
			}
		}

		/// <summary>
		/// Removes all children from the collection.
		/// </summary>
		public override void Clear()
		{
			// Each child clears its bindings before any panel is disposed. Panels whose Tag is not
			// a CellBase are skipped here but still disposed below.
			for (int i = 0; i < this.Count; i++)
			{
				CellBase cell = this.Controls[i].Tag as CellBase;
				if (cell != null)
					cell.Clear(); // Clear bindings first
			}
			
			try // clean up memory
			{
				for (int i = this.Controls.Count - 1; i >= 0; i--)
				{
					Control cp = this.Controls[i];
					if (!cp.IsDisposed)
						cp.Dispose();
				}
			}
			catch (Exception e)
			{
				ErrorLog.Add(e, "CellCollection.Clear()");
			}

			// Clears the list after disposal. An exception while disposing is logged and the list
			// is still emptied.
			this.Controls.Clear();
		}
		#endregion Update/Clear Members

		#region Public Methods - FindControl/Item
		/// <summary>
		/// Finds the control with the Binder component specific to the "binder" string.
		/// If this cell is the parent, this method will search inside child cells.
		/// </summary>
		/// <param name="binder">The name of the binder.</param>
		/// <returns>The first control associated with the given <paramref name="binder"/>.
		/// Returns null if no match is found.</returns>
		public override Control FindControl(string binder)
		{
			for (int i = 0; i < this.Count; ++i)
			{
				CellPanel panel = this.Controls[i] as CellPanel;
				if (panel != null)
				{
					Control control = panel.Cell.FindControl(binder);
					if (control != null)
						return control;
				}
			}
			return null;
		}

		/// <summary>
		/// Finds an item with a certain name in a CellBase.
		/// </summary>
		/// <param name="name">Item Name.</param>
		/// <returns>Null if not found.</returns>
		public override Items.Item FindItem(string name)
		{
			Items.Item item;

			for (int i = 0; i < this.Count; i++)
			{
				CellPanel panel = this.Controls[i] as CellPanel;

				if (panel != null)
				{
					item = panel.Cell.FindItem(name);

					if (item != null)
						return item;
				}
			}

			return null;
		}
		#endregion Public Methods - FindControl/Item

		#region Internal/Virtual Methods
		internal void ResetCellSizes()
		{
			// Rows measure children by width and columns by height. Every child is read as a
			// CellPanel.
			bool row = this is Row; // Check is whether this CellCollection is a Row or a Column
			int numControls = this.Count;
			int[] cellSizes = new int[numControls];
			for (int i = 0; i < numControls; i++)
			{
				CellPanel panel = this.Controls[i] as CellPanel;
				cellSizes[i] = row ? panel.Width : panel.Height;
			}
			this.SetCellSizes(cellSizes);
		}

		internal void SetCellSizes(int[] cellSizes)
		{
			int newSize;
			// Only the even indexes are checked, which in a preview layout are the cells between
			// splitters. If any of them is under 18 pixels, the method returns and every size is
			// left as it was.
			for (newSize = 0; newSize < cellSizes.Length; newSize += 2)
			{
				if (cellSizes[newSize] < 18)
					return;
			}

			CellCollection me = this;
			bool row = (me is Row); // Check is whether this CellCollection is a Row or a Column
			bool column = (me is Column); // Check is whether this CellCollection is a Row or a Column
			int numControls = me.Count;

			// verify the number of cells == the number of cellSizes
			if (numControls != cellSizes.Length)
				throw new Exception("Number of Cells does not match cellSizes Length");

            // verify that this is a column or a row.  (The only multi-child cells.)
			if (!row && !column) 
				throw new Exception("CellCollection is not a row or column.");

			// Old Size Information
			Dimension[] oldSizes = new Dimension[numControls];
			int availableSize = (row) ? me.Panel.Width : me.Panel.Height;
			float pixelSize;
			CellPanel panel;
			for (int i = 0; i < numControls; i++)
			{
				panel = me.Controls[i] as CellPanel;
				oldSizes[i] = row ? panel.Cell.Width : panel.Cell.Height;
			}

			// Derive Spacing and Pad from collection object
			Dimension spacing = me.Spacing;
			Dimension padBegin = row ? me.PadLeft : me.PadTop;
			Dimension padEnd = row ? me.PadRight : me.PadBottom;
			
			// Calculate percentages
			int dockSpace;
			int endDockSpace;
			int splitterSpacing;
			// Starts at int.MaxValue so the first measured gap always replaces it. With a single
			// child it stays at that value, and Math.Min then falls back to spacing.Pixels.
			int totalSpacing = int.MaxValue;
			int fixedSize = 0;
			int virtualSize = 0;
			float totalPercentage = 0.0f;
			int virtualCount = 0;

			totalPercentage += padBegin.Percent;
			// Dock padding counts as flexible pixels when the pad is fill or percent. Otherwise it
			// counts as fixed, matching how the cells are classified.
			dockSpace = row ? me.Panel.DockPadding.Left : me.Panel.DockPadding.Top;
			if (padBegin.IsFill || padBegin.IsPercent)
			{
				virtualSize += dockSpace;
				virtualCount++;
			}
			else
				fixedSize += dockSpace;

			CellPanel currentPanel = null;
			CellPanel prevPanel = null;
			for (int i = 0; i < numControls; i++)
			{
				// current cell
				currentPanel = me.Controls[i] as CellPanel;

				// set old vs. new spacing
				if (prevPanel != null)
				{
					totalPercentage += spacing.Percent;
					// The gap is measured from the panels' current bounds, not from the stored
					// spacing. totalSpacing keeps the smallest gap seen.
					splitterSpacing = row ? (currentPanel.Left - prevPanel.Right) : (currentPanel.Top - prevPanel.Bottom);
					if (splitterSpacing < totalSpacing)
						totalSpacing = splitterSpacing;
					if (spacing.IsFill || spacing.IsPercent)
					{
						virtualSize += splitterSpacing;
						virtualCount++;
					}
					else
						fixedSize += splitterSpacing;
				}

				// set old vs. new size
				totalPercentage += oldSizes[i].Percent;
				if (oldSizes[i].IsFill || oldSizes[i].IsPercent)
				{
					virtualSize += cellSizes[i];
					virtualCount++;
				}
				else
					fixedSize += cellSizes[i];

				// update previous panel
				prevPanel = currentPanel;
			}
			totalPercentage += padEnd.Percent;
			endDockSpace = row ? me.Panel.DockPadding.Right : me.Panel.DockPadding.Bottom;
			if (padEnd.IsFill || padEnd.IsPercent)
			{
				virtualSize += endDockSpace;
				virtualCount++;
			}
			else
				fixedSize += endDockSpace;

			// Handle Over sizing
			float totalRequiredSize = Math.Max(totalPercentage, 100.0f);
			float totalAssignedSize = 0.0f;
			for (int i = 0; i < oldSizes.Length; i++)
			{
				Control cpanel = me.Controls[i];
				Dimension.SizeStyle new_style;
				float cellSize;
				switch (oldSizes[i].Style)
				{
					case Dimension.SizeStyle.Fixed:
						new_style = Dimension.SizeStyle.Fixed;
						cellSize = cellSizes[i];
						break;
					case Dimension.SizeStyle.Percent:
					case Dimension.SizeStyle.Fill:
						new_style = Dimension.SizeStyle.Percent;
						// A fill or percent cell becomes its share of all the flexible pixels. For
						// example, 300 px of a 1200 px virtual size gives 25.0, rounded to three
						// decimals.
						cellSize = ((float)Math.Round(((double)cellSizes[i] / (double)virtualSize) * 100, 3));
						// Clamps the running sum so it never passes totalRequiredSize, which is at
						// least 100. Later cells, then the pads, get only what is left. For
						// example, with 60 already assigned out of 100, a 45 becomes 40.
						if (cellSize + totalAssignedSize > totalRequiredSize)
							cellSize = totalRequiredSize - totalAssignedSize;
						totalAssignedSize += cellSize;
						break;
					default:
						continue;
				}
				oldSizes[i] = new Dimension(cellSize, new_style);
			}

			// Enforce sizing limits on splitters and dock padding.
			if (spacing.IsPercent)
				spacing = new Dimension(0.0f, AlreRo.Application.Layouts.Dimension.SizeStyle.Fill);
			else if (spacing.IsFill)
				spacing = new Dimension(Math.Min(totalSpacing, spacing.Pixels), AlreRo.Application.Layouts.Dimension.SizeStyle.Fill);

			// Pads are converted after the cells, so in the clamp above the cells take priority
			// over begin and end padding.
			if (padBegin.IsFill || padBegin.IsPercent)
			{
				pixelSize = ((float)Math.Round(((double)dockSpace / (double)virtualSize) * 100, 3));
				if (pixelSize + totalAssignedSize > totalRequiredSize)
					pixelSize = totalRequiredSize - totalAssignedSize;
				totalAssignedSize += pixelSize;
				padBegin = new Dimension(pixelSize, Dimension.SizeStyle.Percent);
			}

			if (padEnd.IsFill || padEnd.IsPercent)
			{
				pixelSize = ((float)Math.Round(((double)endDockSpace / (double)virtualSize) * 100, 3));
				if (pixelSize + totalAssignedSize > totalRequiredSize)
					pixelSize = totalRequiredSize - totalAssignedSize;
				totalAssignedSize += pixelSize;
				padEnd = new Dimension(pixelSize, Dimension.SizeStyle.Percent);
			}
			
			// Set them up, and do it.
			for (int i = 0; i < numControls; i++)
			{
				panel = me.Controls[i] as CellPanel;
				if (row)
					panel.Cell.Width = oldSizes[i];
				else 
					panel.Cell.Height = oldSizes[i];
			}

			// The new Dimensions take effect only once the panel lays itself out again.
			me.Panel.PerformLayout();
		}

		protected override void FillPropertyBag(PropertyBag bag)
		{
			base.FillPropertyBag(bag);

			IPropertySpec spec = null;

			string verticalAlignmentDescription = "The alignment of the child cells.";

			spec = new PropertyInfoSpec(this, "VerticalAlign", "Vertical Alignment");
			spec.Description = verticalAlignmentDescription;
			spec.DefaultValue = Dimension.VerticalAlignment.Fill;
            spec.Category = CellCollection.ALIGNMENT_CATEGORY;
			bag.Add(spec);

			spec = new PropertyInfoSpec(this, "HorizontalAlign", "Horizontal Alignment");
			spec.Description = verticalAlignmentDescription;
			spec.DefaultValue = Dimension.HorizontalAlignment.Fill;
            spec.Category = CellCollection.ALIGNMENT_CATEGORY;
			bool ok = bag.Add(spec);
		}

		internal override void OnLayout()
		{
			if (this.Controls.Count > 0)
			{
				// Splitter scale follows screen DPI against 96. For example, 120 DPI gives 1.25,
				// and tablet mode triples it to 3.75.
				double dpiX;
				using (Graphics g = this.Controls[0].CreateGraphics())
					dpiX = (double)g.DpiX;
				double scale = dpiX / 96;
				Option options = ComponentToolbox.GetComponent("GeneralOptions") as Option;
				if (options != null)
				{
					if (options.TabletMode == true)
					{
						scale = (3 * dpiX) / 96;
					}
					else
					{
						scale = dpiX / 96;
					}
				}

				Size requiredSize = new Size(0, 0);
				int requiredWidthFills = 0;
				int requiredHeightFills = 0;
				int availableSize;

				int i;
				int count;

				// PASS 1: Determine required size.
				for (i = 0, count = this.Controls.Count; i < count; i++)
				{
					Control cp = this.Controls[i];
					CellBase cell = cp.Tag as CellBase;

					Size cellSize = new Size(0, 0);

					if (cell.GetType().Equals(typeof(SplitterCell)))
					{
						// Only splitters are scaled, and they round up. For example, 5 px at 1.25
						// becomes 7 px. Other cells keep their raw pixel sizes.
						cellSize.Height = (int)Math.Ceiling(cell.Height.Pixels * scale);
						cellSize.Width = (int)Math.Ceiling(cell.Width.Pixels * scale);
					}
					else
					{
						cellSize.Height = cell.Height.Pixels;
						if (cell.Height.IsFill)
							requiredHeightFills++;
						cellSize.Width = cell.Width.Pixels;
						if (cell.Width.IsFill)
							requiredWidthFills++;
					}

					this.AddCellToRequiredSize(ref requiredSize, cellSize);
				}
				
				int numFills = this.GetNumFills(requiredWidthFills, requiredHeightFills);
				// One spacer sits between each pair of children. The Count > 0 guard above keeps
				// this from going negative.
				int numSpacers = this.Controls.Count - 1; // number of spacers
				int numFillSpacers = this.Spacing.IsFill ? numSpacers : 0; // number of fill spacers
				int totalSpacing = this.Spacing.Pixels * numSpacers; // sum of spacers in pixels

				this.AddSpacingToRequiredSize(ref requiredSize, totalSpacing);
				requiredSize.Width = (requiredSize.Width + (this.PadLeft.Pixels + this.PadRight.Pixels));
				requiredSize.Height = (requiredSize.Height + (this.PadTop.Pixels + this.PadBottom.Pixels));

				Size actualSize = this.Panel.Size;
				// Height loses a horizontal scroll bar first. The width test below then compares
				// against the reduced height, so the order matters.
				actualSize.Height = actualSize.Height - ((requiredSize.Width > actualSize.Width) ? SystemInformation.HorizontalScrollBarHeight : 0);
				actualSize.Width = actualSize.Width - ((requiredSize.Height > actualSize.Height) ? SystemInformation.VerticalScrollBarWidth : 0);
				int remainingWidth;
				int remainingHeight;
				int remainingSize;
				// Remaining sizes must be known before percent spacing, percent cells and percent
				// pads can be turned into pixels.
				this.GetRemainingSizes(requiredSize, actualSize, out remainingWidth, out remainingHeight, out remainingSize);
				
				// Percent spacing is added only now, because it is a share of remainingSize. For
				// example, 10% of 400 px across 3 spacers adds 120 px.
				this.AddSpacingToRequiredSize(ref requiredSize,
											  (int)((remainingSize * this.Spacing.Percent) / 100.0f) * numSpacers);
				// PASS 2: average the percents based on remainderWidth and HeightOfContainer
				// PASS 3: assign average to size.  This is new requiredSize
				// !!!WARNING!!! we must assign sizes for percents and use percents
				//				 for the additions of percents.  This will ensure that 
				//				 each child extends to 100% of size.
				for (i = 0, count = this.Controls.Count; i < count; i++)
				{
					Control cp = this.Controls[i];
					CellBase cell = cp.Tag as CellBase;

					Size cellSize = new Size(0, 0);
					// Percent parts are truncated to whole pixels, so a few pixels may be left
					// over. That leftover shows up again in availableSize.
					cellSize.Height = (int)((cell.Height.Percent * remainingHeight) / 100.0f);
					cellSize.Width = (int)((cell.Width.Percent * remainingWidth) / 100.0f);

					this.AddCellToRequiredSize(ref requiredSize, cellSize);
				}
				requiredSize.Width = requiredSize.Width
									 + ((int)((this.PadLeft.Percent * remainingWidth) / 100.0f)
									 +	(int)((this.PadRight.Percent * remainingWidth) / 100.0f));
				requiredSize.Height = requiredSize.Height
									  + ((int)((this.PadTop.Percent * remainingHeight) / 100.0f) 
									  +	(int)((this.PadBottom.Percent * remainingHeight) / 100.0f));

				// availableSize is what remains after fixed, percent and padding parts, and it is
				// handed out below.
				availableSize = this.GetTotalSpacing(requiredSize, actualSize);
				int totalFills = numFills + numFillSpacers;

				// PASS 4: Split up availableSize into segments
				//		   if availableSize == 0 we don't have to do anything.
				//		   Otherwise spacingPerFill will equal spacingEach and spacingLeftOver will be either filling spacer or extra spacer.
				int extraSize;
				int spacingBegin;
				int spacingEach;
				int spacingEnd;
				int spacingPerFill;
				int spacingLeftOver;
				// With no space left, every spacing and fill share is zero.
				if (availableSize == 0)
				{
					spacingBegin = 0;
					spacingEach = 0;
					spacingEnd = 0;
					spacingLeftOver = 0;
					spacingPerFill = 0;
					extraSize = 0;
				}
				else if (totalFills > 0) 
				{
					spacingBegin = 0;
					spacingEach = 0;
					spacingEnd = 0;
					// Space is split evenly over fill cells and fill spacers. For example, 103 px
					// over 2 fill cells and 2 fill spacers gives 25 each with a remainder of 3.
					// Fill spacers take 2 of that remainder and fill cells take the last 1.
					spacingPerFill = availableSize / totalFills;
					int remainder = availableSize % totalFills;
					if (numFillSpacers > 0)
					{
						spacingLeftOver = Math.Min(remainder, numFillSpacers);
						remainder -= spacingLeftOver;
					}
					else
						spacingLeftOver = 0;
					extraSize = Math.Min(remainder, numFills);
				}
				else
				{
					// With no fills, the derived class decides how the free space is placed at the
					// begin, end and between cells.
					spacingPerFill = 0;
					extraSize = 0;
					this.SplitTotalSpacing(availableSize, out spacingBegin, out spacingEach, out spacingEnd, out spacingLeftOver);
				}

				// PASS 5: Update Collection DockPadding
				int padLeft = this.PadLeft.Pixels + (int)((this.PadLeft.Percent * remainingWidth) / 100.0f);
				int padRight = this.PadRight.Pixels + (int)((this.PadRight.Percent * remainingWidth) / 100.0f);
				int padTop = this.PadTop.Pixels + (int)((this.PadTop.Percent * remainingHeight) / 100.0f);
				int padBottom = this.PadBottom.Pixels + (int)((this.PadBottom.Percent * remainingHeight) / 100.0f);

				this.Panel.DockPadding.Left = padLeft;
				this.Panel.DockPadding.Right = padRight;
				this.Panel.DockPadding.Top = padTop;
				this.Panel.DockPadding.Bottom = padBottom;

				// The virtual area is never smaller than the visible area. When content overflows
				// it grows to the required size, less padding.
				int virtualWidth = Math.Max(actualSize.Width, requiredSize.Width) -
								   (padLeft + padRight);
				int virtualHeight = Math.Max(actualSize.Height, requiredSize.Height) -
									(padTop + padBottom);
				
				// Calculate the spacing use in this loop.
				spacingEach = spacingEach + this.Spacing.Pixels
										  + ((int)((this.Spacing.Percent * remainingSize) / 100.0f))
										  + (this.Spacing.IsFill ? spacingPerFill : 0);

				int x;
				int y;
				// The derived class places the first cell from the begin spacing and padding.
				this.CalculateFirstTopLeft(spacingBegin, padLeft, padTop, out x, out y);
				
				// PASS 6: Assign each cell a rectangle, and set the container's width and height.
				// width and height are used in a virtual sense
				// to cater to cells using x number of pixels of the available space.
				// The actual size available is used for percentages. (Otherwise we get odd results with percents and fills.)
				for (i = 0; i < this.Controls.Count; i++)
				{
					Control cp = this.Controls[i];
					CellBase cell = cp.Tag as CellBase;

					int width;
					int height;
					// A fill cell gets its pixels plus one fill share, and may take one pixel from
					// extraSize. A splitter is scaled the same way as in pass 1.
					if (cell.Height.IsFill)
						height = CalculateFillHeight(virtualHeight, cell.Height.Pixels + spacingPerFill, ref extraSize);
					else if (cell.GetType().Equals(typeof(SplitterCell)))
						height = (int)Math.Ceiling(cell.Height.Pixels * scale);
						else
						height = cell.Height.Pixels + (int)((cell.Height.Percent * remainingHeight) / 100.0f);

					if (cell.Width.IsFill)
						width = CalculateFillWidth(virtualWidth, cell.Width.Pixels + spacingPerFill, ref extraSize);
					else if (cell.GetType().Equals(typeof(SplitterCell)))
						width = (int)Math.Ceiling(cell.Width.Pixels * scale);
					else
						width = cell.Width.Pixels + (int)((cell.Width.Percent * remainingWidth) / 100.0f);


					// Alignment is applied per cell inside the virtual area.
					int cellX = CalculateX(x, virtualWidth, width);
					int cellY = CalculateY(y, virtualHeight, height);
					Rectangle bounds = new Rectangle(cellX, cellY, width, height);
					cp.Bounds = bounds;

					// Advances past this cell. The derived class may hand one leftover pixel to
					// the next gap through spacingLeftOver.
					this.CalculateNextTopLeft(bounds, spacingEach, ref spacingLeftOver, ref x, ref y);
				}
			}
		}
		#endregion Internal/Virtual Methods
	}
}
