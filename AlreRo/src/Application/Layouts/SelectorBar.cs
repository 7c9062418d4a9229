/*
 * Builds the strip shown on a cell: a drop-down of the layout's selectable items plus round
 * buttons to split horizontally, split vertically or close. Committing a choice in the drop-down
 * swaps that item into the cell. A split either inserts a splitter and a new cell beside this one
 * in its row or column, or wraps this cell in a new row or column. Closing removes the cell and
 * its splitter, then gives their space to a neighbouring cell that shows a selector. The bar's
 * height is pinned to the drop-down's actual height, and the buttons are laid out right to left as
 * squares of that size.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using AlreRo.Application.Layouts.Events;
using AlreRo.Common.Components.Widgets;
using AlreRo.Application.Layouts.Panels;
using AlreRo.Application.Layouts.Items;
using Graphics = System.Drawing.Graphics;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Resources;
using AlreRo.Common.Fundamental.Utility;
using System.Collections;

namespace AlreRo.Application.Layouts
{
	internal class SelectorBar : UserControl
	{
		/// <summary>
		/// Spacing is the pixel gap between adjacent buttons, and it is doubled before the
		/// drop-down in OnLayout.
		/// </summary>
		const int Spacing = 3, Padding = 1;
		ToolTip mTooltip;
		ThinComboBox mSelector;
		RoundButton mSplitVertical;
		RoundButton mSplitHorizontal;
		RoundButton mClose;
		public readonly Cells.Cell Cell;
		private System.ComponentModel.Container components;

		public SelectorBar(Cells.Cell cell)
		{
			Cell = cell;

			InitializeComponent();
			
			mClose.Click				+= new EventHandler(mClose_Click);
			mSplitHorizontal.Click		+= new EventHandler(mSplitHorizontal_Click);
			mSplitVertical.Click		+= new EventHandler(mSplitVertical_Click);

			// The list is filled before the selector handlers are attached, so its initial
			// SelectedIndex assignment raises neither of them; UpdateList calls UpdateItem itself.
			UpdateList();

			mSelector.SelectionChangeCommitted	+= new EventHandler(mSelector_SelectionChangeCommitted);
			mSelector.SelectedIndexChanged		+= new EventHandler(mSelector_SelectedIndexChanged);
			
			// Each button paints its glyph through these delegates, which draw a 2-pixel path
			// inset by the button's radius.
			mSplitHorizontal.PaintDesignFcn	= new RoundButton.PaintDesignDelegate(DrawHorzSplit);
			mSplitVertical.PaintDesignFcn	= new RoundButton.PaintDesignDelegate(DrawVertSplit);
			mClose.PaintDesignFcn			= new RoundButton.PaintDesignDelegate(DrawX);

			mTooltip						= new ToolTip();
			mTooltip.SetToolTip(mSplitHorizontal,	"Split Horizontally");
			mTooltip.SetToolTip(mSplitVertical,		"Split Vertically");
			mTooltip.SetToolTip(mClose,				"Close");
		}

		/// <summary>
		/// Handlers are detached and child controls disposed inside a try; any exception is logged,
		/// and base.Dispose still runs afterwards.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			try
			{
				mClose.Click					-= new EventHandler(mClose_Click);
				mSplitHorizontal.Click			-= new EventHandler(mSplitHorizontal_Click);
				mSplitVertical.Click			-= new EventHandler(mSplitVertical_Click);
				
				mSelector.SelectionChangeCommitted	-= new EventHandler(mSelector_SelectionChangeCommitted);
				mSelector.SelectedIndexChanged		-= new EventHandler(mSelector_SelectedIndexChanged);
				
				if( disposing )
				{
					if(components != null)
					{
						components.Dispose();
					}
				}
				mClose.Dispose();
				mSplitHorizontal.Dispose();
				mSplitVertical.Dispose();
				mSelector.Dispose();
				mTooltip.Dispose();
				mTooltip = null;
			}
			catch( Exception e )
			{
				AlreRo.Common.Fundamental.Foundation.ErrorLog.Add( e, "Error disposing cell SelectorBar" );
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.mSelector = new ThinComboBox();
			this.mSplitVertical = new RoundButton();
			this.mSplitHorizontal = new RoundButton();
			this.mClose = new RoundButton();
			this.SuspendLayout();

			double dpiadjust = (CreateGraphics().DpiX / 96.0d);
			double adjustmyself = dpiadjust * 2.0d;

			// 
			// mSelector
			//
			mSelector.DropDownStyle = ComboBoxStyle.DropDownList;
			Option option = ComponentToolbox.GetComponent("GeneralOptions") as Option;

			if (option != null)
			{
				if (option.TabletMode)
				{
					mSelector.Font = new Font("Microsoft Sans Serif", 16, FontStyle.Regular, GraphicsUnit.Point, 0);
					mSelector.ItemHeight = (int)(12 * adjustmyself);
				}
				else
				{
					mSelector.Font = new Font("Microsoft Sans Serif", 7, FontStyle.Regular, GraphicsUnit.Point, 0);
					mSelector.ItemHeight = (int)(12 * dpiadjust);
				}
			}

			this.mSelector.Location = new System.Drawing.Point(8, 8);
			this.mSelector.Name = "mSelector";
			this.mSelector.Size = new System.Drawing.Size(368, (int)(20 * dpiadjust));
			this.mSelector.TabIndex = 0;
			// 
			// mSplitVertical
			// 
			this.mSplitVertical.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.mSplitVertical.Location = new System.Drawing.Point(416, 8);
			this.mSplitVertical.Name = "mSplitVertical";
			this.mSplitVertical.Size = new System.Drawing.Size(24, 23);
			this.mSplitVertical.TabIndex = 1;
			this.mSplitVertical.Text = "V";
			// 
			// mSplitHorizontal
			// 
			this.mSplitHorizontal.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.mSplitHorizontal.Location = new System.Drawing.Point(384, 8);
			this.mSplitHorizontal.Name = "mSplitHorizontal";
			this.mSplitHorizontal.Size = new System.Drawing.Size(24, 23);
			this.mSplitHorizontal.TabIndex = 2;
			this.mSplitHorizontal.Text = "H";
			// 
			// mClose
			// 
			this.mClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.mClose.Location = new System.Drawing.Point(448, 8);
			this.mClose.Name = "mClose";
			this.mClose.Size = new System.Drawing.Size(24, 23);
			this.mClose.TabIndex = 3;
			this.mClose.Text = "X";
			// 
			// SelectorBar
			// 
			this.Controls.Add(this.mClose);
			this.Controls.Add(this.mSplitHorizontal);
			this.Controls.Add(this.mSplitVertical);
			this.Controls.Add(this.mSelector);
			this.Name = "SelectorBar";
			this.Size = new System.Drawing.Size(488, 40);
			this.ResumeLayout(false);

		}
		#endregion

		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
		{
			// The requested height is discarded, so every bounds change keeps the bar at
			// PreferredHeight, which is the drop-down's actual height plus 2.
			base.SetBoundsCore (x, y, width, PreferredHeight, specified);
		}

		public int PreferredHeight
		{
			get { return mSelector.ActualHeight + 2; }
		}

		#region Layout

		protected override void OnLayout(LayoutEventArgs levent)
		{
			// Example: with radius 20 and Right 200, Close gets X 179, vertical split X 156 and
			// horizontal split X 133. The drop-down then spans X 1 with width 133 - 1 - 6 = 126.
			int radius = mSelector.ActualHeight;

			// Closer Button
			Rectangle r = new Rectangle(Right - 1 - radius, 1, radius, radius);
			mClose.Visible	= true;
			mClose.Bounds	= r;

			// Vertical Split
			r.X -= radius + Spacing;
			mSplitVertical.Visible	= true;
			mSplitVertical.Bounds	= r;

			// Horizontal Split
			r.X -= radius + Spacing;
			mSplitHorizontal.Visible	= true;
			mSplitHorizontal.Bounds		= r;

			// selector
			r.Width = r.X - 1 - 2 * Spacing;
			r.X = 1;
			mSelector.Visible	= true;
			mSelector.Bounds	= r;

			base.OnLayout (levent);
			UpdateButtons ();
		}

		#endregion

		#region Selection

		public void ResetIndex()
		{
			// Index 0 is the "Select..." placeholder, so this shows the placeholder without
			// re-assigning it when it is already selected.
			if (mSelector.SelectedIndex != 0)
			{
				mSelector.SelectedIndex = 0;
			}
		}

		private void mSelector_SelectedIndexChanged(object sender, EventArgs e)
		{
			
		}

		private void mSelector_SelectionChangeCommitted(object sender, EventArgs e)
		{
			UpdateItem ();
		}

		public void UpdateList()
		{
			mSelector.Items.Clear ();

			// The placeholder always sits at index 0, and the sorted selectable items follow it.
			int i = mSelector.Items.Add ("Select...");

			ArrayList all = new ArrayList ();
			foreach (Item x in Cell.Layout.Items.Values)
				if (x.Selectable)
					all.Add (x);
			all.Sort (new ToStringComparer ());

			// If the cell's item is not among the selectable items, IndexOf returns -1 and the
			// selection lands on the placeholder at 0. Otherwise the +1 skips past the
			// placeholder.
			int gotoIndex = all.IndexOf (Cell.Item);
			mSelector.Items.AddRange (all.ToArray ());
			mSelector.SelectedIndex = gotoIndex + 1;

			UpdateItem ();
		}

		public void SetSelectedItem(Item item)
		{
			mSelector.SelectedItem = item;
		}

		public void UpdateItem()
		{
			// With the placeholder selected, SelectedItem is a string, so item is null. A cell
			// holding an item missing from the list is then swapped to null.
			Item item = mSelector.SelectedItem as Item;
			if (Cell.Item != item)
			{
				Cell.SwapItems (new Cells.Cell.DragItem (item, null));
			}
		}

		public void UpdateButtons()
		{
			mClose.Enabled				= CanClose;
			// Splitting horizontally needs the cell panel to be taller than three bar heights, and
			// splitting vertically needs it wider than four. For example, a 22-pixel bar needs
			// more than 66 pixels of height.
			mSplitHorizontal.Enabled	= Cell.Panel.Height > Height * 3;
			mSplitVertical.Enabled		= Cell.Panel.Width > Height * 4;
		}

		#endregion

		#region Close

		/// <summary>
		/// A plain cell counts as a selector if it shows one. A collection counts only if every
		/// child panel is a splitter or itself counts, which is checked recursively, so an empty
		/// collection counts. Any other cell type does not count.
		/// </summary>
		bool IsSelector(CellPanel panel)
		{
			if (panel.Cell is Cells.Cell)
				return ((Cells.Cell) panel.Cell).ShowSelector;
			else if (panel.Cell is Cells.CellCollection)
			{
				foreach (CellPanel child in panel.Controls)
				{
					if (!IsSplitter (child) && !IsSelector (child))
						return false;
				}
				return true;
			}
			return false;
		}

		bool IsSplitter(CellPanel panel)
		{
			return panel.Cell is Cells.SplitterCell;
		}

		#region Cleanup

		/// <summary>
		/// Looks at the sibling just before this cell's panel and steps over one splitter if there
		/// is one. For children [A, S, this], index 2 finds S at 1 and returns A if A counts as a
		/// selector.
		/// </summary>
		Cells.CellBase PreviousSelectorCell
		{
			get
			{
				Cells.CellCollection parent = Cell.Parent;
				if (parent == null) return null;

				int index = parent.Controls.IndexOf (Cell.Panel);
				if (index > 0)
				{
					CellPanel child = parent.Controls[index-1] as CellPanel;
					if (IsSplitter (child) && index > 1)
						child = parent.Controls[index-2] as CellPanel;
					if (IsSelector (child))
						return child.Cell;
				}
				return null;
			}
		}

		/// <summary>
		/// Only the immediately preceding sibling is checked, and it is returned only when it is a
		/// splitter.
		/// </summary>
		Cells.SplitterCell PreviousSplitterCell
		{
			get
			{
				Cells.CellCollection parent = Cell.Parent;
				if (parent == null) return null;

				int index = parent.Controls.IndexOf (Cell.Panel);
				if (index > 0)
				{
					CellPanel child = parent.Controls[index-1] as CellPanel;
					if (IsSplitter (child))
						return child.Cell as Cells.SplitterCell;
				}
				return null;
			}
		}

		/// <summary>
		/// Mirrors PreviousSelectorCell toward later siblings, stepping over at most one splitter.
		/// </summary>
		Cells.CellBase NextSelectorCell
		{
			get
			{
				Cells.CellCollection parent = Cell.Parent;
				if (parent == null) return null;

				int index = parent.Controls.IndexOf (Cell.Panel);
				if (index < parent.Count-1)
				{
					CellPanel child = parent.Controls[index+1] as CellPanel;
					if (IsSplitter (child) && index < parent.Count-2)
						child = parent.Controls[index+2] as CellPanel;
					if (IsSelector (child))
						return child.Cell;
				}
				return null;
			}
		}

		Cells.SplitterCell NextSplitterCell
		{
			get
			{
				Cells.CellCollection parent = Cell.Parent;
				if (parent == null) return null;

				int index = parent.Controls.IndexOf (Cell.Panel);
				if (index < parent.Count-1)
				{
					CellPanel child = parent.Controls[index+1] as CellPanel;
					if (IsSplitter (child))
						return child.Cell as Cells.SplitterCell;
				}
				return null;
			}
		}

		/// <summary>
		/// Closing needs a parent and at least one neighbouring selector cell, so that some cell
		/// can take over the freed space.
		/// </summary>
		bool CanClose
		{
			get
			{
				Cells.CellCollection parent = Cell.Parent;
				if (parent == null)
					return false;

				if ((PreviousSelectorCell == null) && (NextSelectorCell == null))
					return false;

				return true;
			}
		}

		private void mClose_Click(object sender, EventArgs e)
		{
			Cells.CellCollection parent = Cell.Parent;
			if (parent == null) return;
			// Layout of the parent is suspended so that removals and resizes are applied together
			// at ResumeLayout.
			parent.Panel.SuspendLayout ();

			// All four neighbours are read before anything is removed, because each lookup depends
			// on this panel's current index.
			Cells.CellBase previousSelector = PreviousSelectorCell;
			Cells.CellBase nextSelector = NextSelectorCell;
			Cells.SplitterCell previousSplitter = PreviousSplitterCell;
			Cells.SplitterCell nextSplitter = NextSplitterCell;
			bool horz = (parent is Cells.Row);

			Cells.CellBase goodSelector;
			// The next neighbour is preferred. Only the splitter between this cell and the kept
			// neighbour is removed.
			if (nextSelector != null)
			{
				goodSelector = nextSelector;
				if (nextSplitter != null)
				{
					parent.Controls.Remove (nextSplitter.Panel);
				}
			}
			else if (previousSelector != null)
			{
				goodSelector = previousSelector;
				if (previousSplitter != null)
				{
					parent.Controls.Remove (previousSplitter.Panel);
				}
			}
			else
				// This shouldn't happen, given the code above
				return;

			parent.Controls.Remove (Cell.Panel);
			Cell.Clear ();

			// When only the kept neighbour remains, the collection collapses. In the root it is
			// rebuilt around that cell alone; elsewhere the survivor's panel replaces the
			// collection's panel in the grandparent and takes over the collection's size.
			if (parent.Count == 1)
			{
				if (parent == parent.Layout.Cell)
				{
					// Root cell
					parent.Remove (goodSelector);
					parent.Clear ();
					parent.Add (goodSelector);
					goodSelector.Width = parent.Width;
					goodSelector.Height = parent.Height;

					parent.Panel.ResumeLayout (true);
					return;
				}
				parent.Panel.Parent.SuspendLayout ();
				int insert = parent.Panel.Parent.Controls.IndexOf (parent.Panel);

				// The survivor's panel is taken out before the collection is cleared. It is then
				// placed at the collection's old index in the grandparent, after which the
				// collection's panel is removed.
				parent.Controls.Remove (goodSelector.Panel);

				parent.Clear ();

				parent.Panel.Parent.Controls.Add (goodSelector.Panel);
				parent.Panel.Parent.Controls.SetChildIndex (goodSelector.Panel, insert);
				parent.Panel.Parent.Controls.Remove (parent.Panel);

				goodSelector.Parent = parent.Parent;
				goodSelector.Width = parent.Width;
				goodSelector.Height = parent.Height;

				goodSelector.Panel.Parent.ResumeLayout (true);
				return;
			}
			else
			{
				// Every other sibling keeps its size along the main axis, which is width in a row
				// and height in a column; only the survivor's size changes.
				int count = parent.Count;
                int[] insets = new int[count];
				int goodIndex = parent.Controls.IndexOf (goodSelector.Panel);
				for (int i=0; i<count; i++)
				{
					CellPanel panel = parent.Controls[i] as CellPanel;
					insets[i] = horz ? panel.Width : panel.Height;
				}

				int goodMin = horz ? goodSelector.Panel.Left : goodSelector.Panel.Top;
				int goodMax = horz ? goodSelector.Panel.Right : goodSelector.Panel.Bottom;
				int oldMin = horz ? Cell.Panel.Left : Cell.Panel.Top;
				int oldMax = horz ? Cell.Panel.Right : Cell.Panel.Bottom;

				// The survivor spans from its own far edge to the closed cell's far edge. For
				// example, in a row with the survivor at 0..100 and the closed cell at 103..200,
				// max(|200 - 0|, |100 - 103|) = 200.
				int left = (int)Math.Max (Math.Abs (oldMax - goodMin), Math.Abs (goodMax - oldMin));
				insets[goodIndex] = left;

				parent.SetCellSizes(insets);
			}

			parent.Panel.ResumeLayout (true);
		}

		#endregion

		#region Split

		private void mSplitVertical_Click(object sender, EventArgs e)
		{
			DoSplit (true);
		}

		private void mSplitHorizontal_Click(object sender, EventArgs e)
		{
			DoSplit (false);
		}

		/// <summary>
		/// If the split runs along the parent's own axis (vertical in a row, horizontal in a
		/// column), a splitter and a new cell are inserted right after this cell. Otherwise this
		/// cell is replaced by a new Row or Column holding the cell, a splitter and a new cell.
		/// </summary>
		void DoSplit(bool vertical)
		{
			// Stash old stuff locally
			Color back = Cell.BackColor;
			Color fore = Cell.ForeColor;
			Layout layout = Cell.Layout;

			Cells.CellCollection parent = Cell.Parent;
			string itemname = Cell.Name;

			// It's row or column, based on value of parent
			bool horz = (parent is Cells.Row);
			bool vert = (parent is Cells.Column);
			// Splitting only works when the parent is a Row or Column; otherwise nothing changes.
			if (!horz && !vert)
				return;
			
			parent.Panel.SuspendLayout ();

			int index = parent.Controls.IndexOf (Cell.Panel);

			Cells.Cell cella = Cell;
			// The new cell copies the layout, parent, name and colours of this cell and shows its
			// own selector.
			Cells.Cell cellb = new AlreRo.Application.Layouts.Cells.Cell (layout, parent, false, itemname, null, back, fore);
			cellb.ShowSelector = true;
            Cells.SplitterCell split = new AlreRo.Application.Layouts.Cells.SplitterCell(layout, parent, false, itemname, back, fore);
            split.Visible = true;
			split.Size = new Dimension (3, Dimension.SizeStyle.Fixed);

			if ((vertical && horz) || (!vertical && vert))
			{
				int count = parent.Count;
                int[] insets = new int[count + 2];
				for (int i=0; i<count; i++)
				{
					CellPanel panel = parent.Controls[i] as CellPanel;
					// Sizes of cells after index shift up by two, leaving slot index+1 for the
					// splitter and slot index+2 for the new cell. With three children and index 1,
					// the array becomes [w0, w1, 3, new, w2].
					insets[(i > index) ? i+2 : i] = horz ? panel.Width : panel.Height;
				}
				insets[index+1] = 3;
				// The old size minus twice the spacing and the 3-pixel splitter is shared out,
				// clamped at zero. For example, 200 with spacing 2 gives 193, so the new cell gets
				// 96 and the old one 97.
				int adjust = Math.Max (insets[index] - (2*parent.Spacing.Pixels + 3), 0);
				insets[index+2] = adjust / 2;
				insets[index] = adjust - insets[index+2];

                cellb.Height = cella.Height;
				cellb.Width = cella.Width;
				parent.Controls.Add (split.Panel);
				// The SetChildIndex calls place the splitter, then the new cell, directly after
				// the old cell, matching the insets order.
				parent.Controls.SetChildIndex (split.Panel, index+1);
				parent.Controls.Add (cellb.Panel);
				parent.Controls.SetChildIndex (cellb.Panel, index+2);

				parent.SetCellSizes (insets);
			}
			else
			{
				parent.Controls.Remove (cella.Panel);

				Cells.CellCollection container;
				if (vertical)
					container = new Cells.Row (layout, parent, false, itemname, back, fore);
				else
					container = new Cells.Column (layout, parent, false, itemname, back, fore);

				container.Controls.Add (cella.Panel);
				cella.Parent = container;
				container.Controls.Add (split.Panel);
				split.Parent = container;
				container.Controls.Add (cellb.Panel);
				cellb.Parent = container;

				// The container takes the old cell's slot in the parent and inherits the old
				// cell's dimensions. Both halves are then set to Fill inside it.
				parent.Controls.Add (container.Panel);
				parent.Controls.SetChildIndex (container.Panel, index);

				container.Width = cella.Width;
				container.Height = cella.Height;
				cella.Width = new Dimension (0, Dimension.SizeStyle.Fill);
				cella.Height = new Dimension (0, Dimension.SizeStyle.Fill);
				cellb.Width = new Dimension (0, Dimension.SizeStyle.Fill);
				cellb.Height = new Dimension (0, Dimension.SizeStyle.Fill);
			}

			parent.Panel.ResumeLayout (true);
		}

		#endregion

		#endregion

		#region Drawing

		/// <summary>
		/// Builds the glyph path from the button's radius and client rectangle, strokes it with a
		/// 2-pixel pen in the button's fore colour, then disposes the path.
		/// </summary>
		public static void DrawHorzSplit(RoundButton sender, PaintEventArgs e)
		{
			GraphicsPath path = HorzSplitPath (sender.Radius, sender.ClientRectangle);
			using (Pen pen = new Pen (sender.ForeColor, 2))
			{
				e.Graphics.DrawPath (pen, path);
			}
			path.Dispose ();
		}

		public static void DrawVertSplit(RoundButton sender, PaintEventArgs e)
		{
			GraphicsPath path = VertSplitPath (sender.Radius, sender.ClientRectangle);
			using (Pen pen = new Pen (sender.ForeColor, 2))
			{
				e.Graphics.DrawPath (pen, path);
			}
			path.Dispose ();
		}
		public static void DrawX(RoundButton sender, PaintEventArgs e)
		{
			GraphicsPath path = XPath (sender.Radius, sender.ClientRectangle);
			using (Pen pen = new Pen (sender.ForeColor, 2))
			{
				e.Graphics.DrawPath (pen, path);
			}
			path.Dispose ();
		}
        public static GraphicsPath XPath(int radius, System.Drawing.RectangleF rect)
        {
            // The rectangle is inset by the radius and shrunk by one pixel. The single figure runs
            // down one diagonal, back to the centre, out to the bottom-left corner, then up the
            // other diagonal, forming an X.
            rect.Inflate(-radius, -radius);
			rect.Height -= 1;
			rect.Width -= 1;
			GraphicsPath path1 = new GraphicsPath ();

            path1.AddLine(rect.Left, rect.Top, rect.Right, rect.Bottom);
			path1.AddLine (rect.Right, rect.Bottom, (rect.Left + rect.Right) / 2, (rect.Bottom + rect.Top) / 2);
			path1.AddLine ((rect.Left + rect.Right) / 2, (rect.Bottom + rect.Top) / 2, rect.Left, rect.Bottom);
            path1.AddLine(rect.Left, rect.Bottom, rect.Right, rect.Top);

			return path1;
		}

		public static GraphicsPath RectPath(RectangleF rect)
		{
			GraphicsPath path = new GraphicsPath ();
			path.AddRectangle (rect);
			return path;
		}

		/// <summary>
		/// Draws the inset rectangle with a vertical line through its horizontal middle, showing
		/// left and right halves.
		/// </summary>
		public static GraphicsPath VertSplitPath(int radius, RectangleF rect)
		{
			rect.Inflate (-radius, -radius);
			GraphicsPath path = RectPath (rect);
			float mid = (rect.Left + rect.Right) / 2;
			path.AddLine (mid, rect.Top, mid, rect.Bottom);
			return path;
		}

		/// <summary>
		/// Draws the inset rectangle with a horizontal line at its vertical middle, showing top and
		/// bottom halves.
		/// </summary>
		public static GraphicsPath HorzSplitPath(int radius, RectangleF rect)
		{
			rect.Inflate (-radius, -radius);
			GraphicsPath path = RectPath (rect);
			float mid = (rect.Top + rect.Bottom) / 2;
			path.AddLine (rect.Left, mid, rect.Right, mid);
			return path;
		}

		#endregion
	}
}
