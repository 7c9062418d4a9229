/*
 * Provides a layout cell that holds a draggable splitter bar between two neighbouring cells of a
 * Row or Column. OnLayout creates the WinForms Splitter once, unless the layout is locked at that
 * moment. It docks the bar by the parent's orientation and turns the cell's padding into pixels.
 * MouseDown sets a dragging flag and MouseUp or MouseLeave clear it; while it is set, each mouse
 * move becomes a pixel delta that DoMove shifts from one neighbour to the other through
 * Parent.SetCellSizes. Width and Height ignore assignments and report a thin size along the
 * parent's flow and Fill across it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AlreRo.Components.QuickStart;

using AlreRo.Components.Widgets;
using AlreRo.Application.Layouts.Items;
using AlreRo.Application.Layouts.Panels;

namespace AlreRo.Application.Layouts.Cells
{
	public class SplitterCell : CellBase
	{
        /// <summary>
        /// Stays null when the layout was locked at the first OnLayout, so every use below checks
        /// it first.
        /// </summary>
        private System.Windows.Forms.Splitter mSplitter;
        /// <summary>
        /// True from MouseDown until MouseUp or MouseLeave; mouse moves resize neighbours only
        /// while it is set.
        /// </summary>
        private bool mMoving;
        /// <summary>
        /// Makes creation a one-time step: the Locked check is made only on the first OnLayout, so
        /// unlocking the layout later does not add a splitter.
        /// </summary>
        private bool mInitalized;

        public SplitterCell(Layout layout, CellCollection parent, bool preview, string name, Color back, Color fore) : base(layout, parent, preview, name, back, fore)
        {
        }

        /// <summary>
        /// Unhooks the five handlers that OnLayout attached, and only when a splitter was created.
        /// </summary>
        ~SplitterCell()
        {
            if (mSplitter != null)
            {
                mSplitter.MouseMove -= new MouseEventHandler(mSplitter_MouseMove);
                mSplitter.MouseUp -= new MouseEventHandler(mSplitter_MouseUp);
                mSplitter.MouseLeave -= new EventHandler(mSplitter_MouseLeave);
                mSplitter.MouseDown -= new MouseEventHandler(mSplitter_MouseDown);
                mSplitter.Click -= new System.EventHandler(Panel_Click);
            }
        }

        /// <summary>
        /// Disposes the splitter control before the base clears the rest of the cell.
        /// </summary>
        public override void Clear()
        {
            if (mSplitter != null)
            {
                mSplitter.Dispose();
            }
            base.Clear();
        }

        internal override void OnLayout()
        {
            if (!mInitalized)
            {
                mInitalized = true;
                if (!this.Layout.Locked)
                {
                    mSplitter = new System.Windows.Forms.Splitter();
                    mSplitter.BackColor = ForeColor;
                    Controls.Add(mSplitter);
                    mSplitter.MouseMove += new MouseEventHandler(mSplitter_MouseMove);
                    mSplitter.MouseUp += new MouseEventHandler(mSplitter_MouseUp);
                    mSplitter.MouseLeave += new EventHandler(mSplitter_MouseLeave);
                    mSplitter.MouseDown += new MouseEventHandler(mSplitter_MouseDown);
                    mSplitter.Click += new System.EventHandler(Panel_Click);
                }
            }

            // Creation runs before this check, so the one-time flag is set even when the cell has
            // no parent yet.
            if (Parent == null)
            {
                return;
            }
            if (mSplitter != null)
            {
                // DoMove uses widths for a Row and heights for a Column, so the bar docks left to
                // drag horizontally in a Row and docks top to drag vertically in a Column.
                if (Parent is Row)
                {
                    mSplitter.Dock = DockStyle.Left;
                }
                else if (Parent is Column)
                {
                    mSplitter.Dock = DockStyle.Top;
                }
            }

            Dimension d = this.PadLeft;
            // Each side is fixed pixels plus a percentage of the panel, truncated: PadLeft of 5
            // pixels and 10 percent on a 200-pixel-wide panel gives 5 + 20 = 25.
            int left = d.Pixels + (int) (PadLeft.Percent*Panel.Width/100.0f);
            d = this.PadRight;
            int right = d.Pixels + (int) (PadRight.Percent*Panel.Width/100.0f);

            d = this.PadTop;
            int top = d.Pixels + (int) (PadTop.Percent*Panel.Height/100.0f);
            d = this.PadBottom;
            int bottom = d.Pixels + (int) (PadBottom.Percent*Panel.Height/100.0f);

            // Setting DockPadding keeps the docked splitter inside the padded area of the panel.
            Panel.DockPadding.Left = left;
            Panel.DockPadding.Right = right;
            Panel.DockPadding.Top = top;
            Panel.DockPadding.Bottom = bottom;

            if (mSplitter != null)
            {
                // Clamps to at least 2 pixels each way: a 10-pixel-high panel with 6 pixels of top
                // and bottom padding gives 2 rather than -2.
                mSplitter.Size = new Size(Math.Max(Panel.Width - left - right, 2), 
                                          Math.Max(Panel.Height - top - bottom, 2));
            }
        }

        /// <summary>
        /// A splitter cell holds no bound controls or items, so both lookups always return null.
        /// </summary>
        public override System.Windows.Forms.Control FindControl(string binder)
        {
            return null;
        }

        public override Item FindItem(string name)
        {
            return null;
        }

        /// <summary>
        /// The first read of an empty width fills it in and stores it in the base, and later reads
        /// return that value; a parent that is neither Row nor Column leaves it empty.
        /// </summary>
        public override Dimension Width
        {
            get
            {
                if (base.Width.IsEmpty)
                {
                    if (Parent is Row)
                    {
                        base.Width = Size;
                    }
                    else if (Parent is Column)
                    {
                        base.Width = new Dimension(0, Dimension.SizeStyle.Fill);
                    }
                }
                return base.Width;
            }
            // The setter drops every value, so layout code cannot widen the bar through Width.
            set
            {
                // ignore size changes, we want a thin line
            }
        }

        public override Dimension Height
        {
            get
            {
                // Mirrors Width with the roles of Row and Column swapped, so the bar is thin in a
                // Column and fills the height in a Row.
                if (base.Height.IsEmpty)
                {
                    if (Parent is Column)
                    {
                        base.Height = Size;
                    }
                    else if (Parent is Row)
                    {
                        base.Height = new Dimension(0, Dimension.SizeStyle.Fill);
                    }
                }
                return base.Height;

            }
            set
            {
                // ignore size changes, we want a thin line
            }
        }

        /// <summary>
        /// Swaps the generic cell width, height and padding entries for two Splitter entries: a
        /// size with a default of 2 fixed and the Visible property, labelled Show Splitter, with a
        /// default of false.
        /// </summary>
        protected override void FillPropertyBag(PropertyBag bag)
        {
            base.FillPropertyBag(bag);
            
            bool b;
            b = bag.RemoveProperty("Cell Width");
            b = bag.RemoveProperty("Cell Height");
            bag.RemoveCategory(PADDING_CATEGORY);
            IPropertySpec o = new PropertyInfoSpec(this, SIZE_CATEGORY, "Splitter Size");
            o.DefaultValue = new Dimension((float)2f, Dimension.SizeStyle.Fixed);
            o.Category = "Splitter";
            b = bag.Add(o);

            o = new PropertyInfoSpec(this, "Visible", "Show Splitter");
            o.DefaultValue = (bool)false;
            o.Category = "Splitter";
            bag.Add(o);
        }

        /// <summary>
        /// Moves delta pixels from one neighbour to the other; a positive delta grows the cell
        /// before the splitter and shrinks the one after it.
        /// </summary>
        private void DoMove(int delta)
        {
            bool bRow = (Parent is Row);
            bool bCol = (Parent is Column);

            int index = Parent.Controls.IndexOf(Panel);
            int count = Parent.Count;
            
            // Needs a neighbour on each side, so a splitter that is first or last in its parent
            // does nothing.
            if (index > 0 && index < count - 1)
            {
                if (bRow || bCol)
                {
                    int[] allSizes = new int[count];
                    for (int i = 0; i < count; i++)
                    {
                        CellPanel p = Parent.Controls[i] as CellPanel;
                        allSizes[i] = (bRow) ? p.Width : p.Height;
                    }
                    int ndx1 = index - 1;
                    int ndx2 = index + 1;
                    if (delta > 0)
                    {
                        // The clamp stops a neighbour from going below zero: with sizes [100, 4,
                        // 60], a delta of 80 becomes 60 and gives [160, 4, 0], and a delta of -120
                        // becomes -100 and gives [0, 4, 160].
                        delta = Math.Min(delta, allSizes[ndx2]);
                    }
                    else
                    {
                        delta = -Math.Min(-delta, allSizes[ndx1]);
                    }

                    allSizes[ndx1] += delta;
                    allSizes[ndx2] -= delta;

                    // Passes a size for every cell, with the splitter's own size unchanged.
                    Parent.SetCellSizes(allSizes);
                }
            }
        }

        private void mSplitter_MouseMove(object sender, MouseEventArgs e)
        {
            if (mMoving)
            {
                // The delta is the pointer's offset from the bar's centre in splitter coordinates:
                // with a 4-pixel bar and the pointer at X = 10, delta is 10 - 2 = 8, so the left
                // neighbour grows by 8.
                int delta = (Parent is Row) ? e.X - mSplitter.Width/2 : e.Y - mSplitter.Height/2;

                DoMove(delta);
            }
        }

        private void mSplitter_MouseUp(object sender, MouseEventArgs e)
        {
            mMoving = false;

        }

        /// <summary>
        /// Leaving the bar ends the drag, so resizing stops once the pointer moves off the
        /// splitter.
        /// </summary>
        private void mSplitter_MouseLeave(object sender, EventArgs e)
        {
            mMoving = false;
        }

        private void mSplitter_MouseDown(object sender, MouseEventArgs e)
        {
            mMoving = true;
        }
    }
}
