/*
 * Extends a GlacialListView so it can show either ordinary detail rows or a grid of thumbnail
 * tiles, where each sub-item of a row is one selectable tile. The View setter switches the layout:
 * it sizes rows and grid lines, creates a ThumbnailCache and works out how many tiles fit across.
 * DrawRows and DrawSubItem then draw the tiles, taking each thumbnail from the cache or queuing
 * the cell when its thumbnail is not ready. In the thumbnail layout, selection lives on the
 * NSGLVSubItem cells rather than on rows: OnMouseDown handles plain, Ctrl and Shift clicks,
 * ClearSelection resets the cells and GetSelectedObjects collects their tags. Details mode hands
 * these paths to the base control.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;

using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Resources;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Interactive.Viewable;

using GlacialComponents.Controls.GlacialListView;

namespace AlreRo.Application.Dialogs.NavManager
{
    public class ListView : GlacialListView
    {
        #region Fields

        /// <summary>
        /// Number of thumbnail tiles that fit across the control, set by CalculateNumberOfColumns
        /// and used as the width of a whole row in Shift range selection; it is zero when no
        /// thumbnail size is set.
        /// </summary>
        private int   mColumns;
        /// <summary>
        /// Inset in pixels on each side of a tile; it adds 2 * 15 = 30 to both the row height and
        /// the column width in the thumbnail layout, and it shrinks the selection overlay by 15 on
        /// every side.
        /// </summary>
        private int   mCellPading  = 15;
        /// <summary>
        /// Height reserved below each thumbnail for its caption; it is passed to the ThumbnailCache
        /// and counted in the row height.
        /// </summary>
        private int   mTextSizeHeight = 20;

        /// <summary>
        /// Created anew each time the view switches to LargeIcon and null until then, so the
        /// LargeIcon drawing paths need the setter to have run first.
        /// </summary>
        private ThumbnailCache mThumbnailCache;
        /// <summary>
        /// Row height saved on entering LargeIcon; zero means the thumbnail layout was never
        /// entered, and the Details branch uses that to decide whether there is anything to
        /// restore.
        /// </summary>
        private int            mOldItemHeight;
        
        private View mView;
        /// <summary>
        /// Set by the View setter to 50x50, 100x100, 32x32 or empty, depending on the mode; it
        /// stays 0x0 until the setter runs, which makes CalculateNumberOfColumns report zero
        /// columns.
        /// </summary>
        private Size mThumbnailSize;

        /// <summary>
        /// Row marked Selected while the mouse button is down in the thumbnail layout, and unmarked
        /// on mouse up.
        /// </summary>
        private GLVItem mSelectedThumbnailItem;

        /// <summary>
        /// Anchor cell for Shift ranges and for the same-cell checks in OnMouseDown; -1 means no
        /// cell has been clicked yet.
        /// </summary>
        private int mLastItemSelectionIndex = -1;
        private int mLastSubItemSelectionIndex = -1;
        #endregion

        #region Constructor

        public ListView()
            : base("YOUR-GLACIALLIST-LICENSE-KEY")
        {
            //Set the right view mode.
            mView = View.Details;
            // The field is assigned directly, so none of the View setter's layout changes run
            // here. The base row height is scaled by 2.5, truncated and reduced by 10: a height of
            // 20 becomes 40, and 17 becomes 42 - 10 = 32.
            ItemHeight = (int) (ItemHeight * 2.5) - 10;
        }
        #endregion

        #region Overrides

        protected override void Dispose(bool disposing)
        {
            if ( mThumbnailCache != null )
            {
                // Stops the cache's work before the control is disposed; the cache was given this
                // control when it was created.
                mThumbnailCache.Abort();
            }

            base.Dispose(disposing);
        }
        #endregion

        #region Properties

        public int ColumnsCount
        {
            get { return mColumns; }
            set { mColumns = value; }
        }

        /// <summary>
        /// Returns the selected entries' tags as ObjectBinItem. It returns null when there are no
        /// items, nothing is selected, the view is neither Details nor LargeIcon, or an exception
        /// occurs, which is logged. Details reads the base control's selected rows and keeps their
        /// positions, leaving a slot null when its tag is not an ObjectBinItem. LargeIcon scans
        /// every cell row by row, left to right, and skips null tags.
        /// </summary>
        public ObjectBinItem[] GetSelectedObjects()
        {
            try
            {
                ObjectBinItem[] objectBinItems = null;

                if (Items == null || Items.Count == 0)
                {
                    return null;
                }

                if (View == View.Details)
                {
                    SelectedGLVItemCollection glvItems = SelectedItems;

                    if (glvItems == null || glvItems.Count == 0)
                    {
                        return null;
                    }

                    objectBinItems = new ObjectBinItem[glvItems.Count];
                    
                    for (int i = 0, c = glvItems.Count; i < c; i++)
                    {
                        GLVItem item = glvItems[i];

                        objectBinItems[i] = (item != null) ? item.Tag as ObjectBinItem : null;
                    }
                }
                else if (View == View.LargeIcon)
                {
                    ArrayList objects = new ArrayList();

                    for (int i = 0, c = Items.Count; i < c; i++)
                    {
                        GLVItem item = Items[i];

                        if (item != null && item.SubItems != null && item.SubItems.Count != 0)
                        {
                            for (int j = 0, d = item.SubItems.Count; j < d; j++)
                            {
                                NSGLVSubItem subItem = item.SubItems[j] as NSGLVSubItem;

                                if (subItem != null)
                                {
                                    if (subItem.Selected)
                                    {
                                        object tag = subItem.Tag;

                                        if (tag != null)
                                        {
                                            objects.Add(tag);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    if (objects.Count > 0)
                    {
                        // ToArray with an element type throws InvalidCastException if any
                        // collected tag is not an ObjectBinItem; that exception lands in the catch
                        // below and the method returns null.
                        objectBinItems = objects.ToArray(typeof(ObjectBinItem)) as ObjectBinItem[];
                    }
                }

                return objectBinItems;
            }
            catch
            {
                ErrorLog.Add("Exception: ListView.GetSelectedObjects");
            }
            
            return null;
        }

        public Size ThumbnailSize
        {
            get { return mThumbnailSize; }
        }

        /// <summary>
        /// Hides the base property and forwards both get and set to it unchanged.
        /// </summary>
        public new int ItemHeight
        {
            get { return base.ItemHeight; }
            set { base.ItemHeight = value; }
        }

        /// <summary>
        /// Changing the mode reconfigures the control: only LargeIcon builds the tile layout and
        /// only Details undoes it. SmallIcon and List just pick a thumbnail size, which affects the
        /// column count at the next resize.
        /// </summary>
        public View View
        {
            get { return mView; }
            set 
            {
                mView = value;

                if (mView == View.SmallIcon)
                {
                    mThumbnailSize = new Size(50, 50);
                }
                else if (mView == View.LargeIcon)
                {
                    base.HeaderVisible = false;

                    // Saved so that the Details branch can restore it later.
                    mOldItemHeight = ItemHeight;

                    mThumbnailSize = new Size(100, 100);

                    // 100 + 20 + 2 * 15 = 150 pixels per row: the thumbnail, its caption, and
                    // padding above and below.
                    ItemHeight = mThumbnailSize.Height + mTextSizeHeight + (2 * mCellPading);

                    mThumbnailCache = new ThumbnailCache(mThumbnailSize, mTextSizeHeight, this);

                    // Turns off the base control's row selection; cells are selected by
                    // OnMouseDown instead.
                    Selectable = false;

                    // Needs the thumbnail size set above; a 650-pixel-wide control gives 650 /
                    // (100 + 30) = 5 columns.
                    CalculateNumberOfColumns();

                    VerticalGridLineSize = 0;
                    HorizontalGridLineSize = 0;
                }
                else if (mView == View.Details)
                {
                    if (!object.ReferenceEquals(mThumbnailCache, null))
                    {
                        mThumbnailCache.Abort();
                    }

                    // Nonzero only after a switch to LargeIcon, so a switch to Details with no
                    // earlier LargeIcon leaves the base settings untouched.
                    if (mOldItemHeight != 0)
                    {
                        base.VerticalGridLineSize = 1;
                        base.HorizontalGridLineSize = 1;
                        ItemHeight = mOldItemHeight;
                        HeaderVisible = true;
                        Selectable = true;
                        Invalidate();
                    }
                }
                else if (mView == View.List)
                {
                    mThumbnailSize = new Size(32, 32);
                }
                else
                {
                    // An empty size makes CalculateNumberOfColumns report zero columns.
                    mThumbnailSize = Size.Empty;
                }
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Only Details and LargeIcon draw rows; in any other mode the body is left undrawn.
        /// </summary>
        public override void DrawRows(Graphics graphicsRows)
        {
            if (View == View.Details)
            {
                base.DrawRows(graphicsRows);
            }
            else if (View == View.LargeIcon)
            {
                // The cache's item list is emptied before each paint, so DrawSubItem re-adds only
                // the cells drawn in this pass whose thumbnails are still missing.
                mThumbnailCache.ClearItems();
                base.DrawRows(graphicsRows);
            }
        }
        
        /// <summary>
        /// In LargeIcon each NSGLVSubItem is one tile: its image is chosen, the base draws it, and
        /// then an optional dark tint and a selection overlay are painted on top. The method
        /// returns the cell rectangle's size whatever the base call returned; other modes draw
        /// nothing.
        /// </summary>
        public override Size DrawSubItem(Graphics graphicsSubItem, Rectangle rectSubItem, GLVItem item, GLVSubItem subItem, int nColumn, int nVisibleColumn, int nPreWidth)
        {
            if (View == View.Details)
            {
                return base.DrawSubItem(graphicsSubItem, rectSubItem, item, subItem, nColumn, nVisibleColumn, nPreWidth);
            }
            else if (View == View.LargeIcon)
            {
                NSGLVSubItem nsSubItem = subItem as NSGLVSubItem;

                if (nsSubItem != null)
                {
                    ObjectBinItem objectBinItem = nsSubItem.Tag as ObjectBinItem;

                    if (objectBinItem != null)
                    {
                        // A null result means there is no thumbnail yet: the cell shows the
                        // cache's placeholder and is queued with AddItem so it can be filled in
                        // later.
                        Bitmap bmp = mThumbnailCache.GetThumbnail(objectBinItem.ViewableObject);

                        if (bmp == null)
                        {
                            nsSubItem.Image = mThumbnailCache.TempBitmap;
                            mThumbnailCache.AddItem(nsSubItem);
                        }
                        else
                        {
                            nsSubItem.Image = bmp;
                        }
                    }

                    Size size  = base.DrawSubItem(graphicsSubItem, rectSubItem, item, subItem, nColumn, nVisibleColumn, nPreWidth);

                    try
                    {
                        // Color mode 1 tints with black at alpha 60 and mode 2 at alpha 150; any
                        // other nonzero mode fills with alpha 0, which leaves the tile unchanged.
                        // Any exception, such as the options component being absent or of another
                        // type, is ignored and the tile stays untinted.
                        Option generalOptions = (Option) ComponentToolbox.GetComponent("GeneralOptions");

                        if ((int) generalOptions.ApplicationColorMode != 0)
                        {
                            byte alpha = 0;

                            if ((int)generalOptions.ApplicationColorMode == 1)
                            {
                                alpha = 60;
                            }
                            else if ((int)generalOptions.ApplicationColorMode == 2)
                            {
                                alpha = 150;
                            }

                            using (SolidBrush brush = new System.Drawing.SolidBrush(Color.FromArgb(alpha, System.Drawing.Color.Black)))
                            {
                                graphicsSubItem.FillRectangle(brush, rectSubItem.Left, rectSubItem.Top, rectSubItem.Width, rectSubItem.Height);
                            }
                        }
                    }
                    catch
                    {
                        
                    }

                    if (nsSubItem.Selected)
                    {
                        // The overlay is inset by the padding on all sides: a 150x150 cell at (0,
                        // 0) gets a 120x120 fill at (15, 15).
                        Int32 transparency = ProjectAppearance.AdjustAlpha(100);

                        using (SolidBrush brush = new SolidBrush(Color.FromArgb(transparency, SelectionColor)))
                        {
                            graphicsSubItem.FillRectangle(brush, rectSubItem.Left + mCellPading, rectSubItem.Top + mCellPading, rectSubItem.Width - (2 * mCellPading), rectSubItem.Height - (2 * mCellPading));
                        }
                    }
                }
            }
            
            return rectSubItem.Size;
        }

        protected override void OnResize(EventArgs e)
        {
            // Recomputed before the base handles the resize, so the column count follows the new
            // width; in Details mode the thumbnail size is empty and the count is 0.
            CalculateNumberOfColumns();
            base.OnResize(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            try
            {
                if (View == View.Details)
                {
                    base.OnMouseMove(e);

                    return;
                }
                else
                {
                    base.OnMouseMove(e);
                }
            }
            catch
            {
                ErrorLog.Add("Exception: ListView.OnMouseMove");
            }
        }

        /// <summary>
        /// Undoes the temporary row selection set in OnMouseDown; cell selection is left as it is.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            if (mSelectedThumbnailItem != null)
            {
                mSelectedThumbnailItem.Selected = false;
            }

            mSelectedThumbnailItem = null;
        }

        /// <summary>
        /// In the thumbnail layout a click is resolved to a row and column and applied to that
        /// cell. A plain click on a new cell clears the others; Shift selects the row-major range
        /// from the anchor to the clicked cell; plain and Ctrl clicks toggle the cell and make it
        /// the anchor. ModifierKeys is compared for equality, so Ctrl and Shift held together count
        /// as neither.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (View == View.Details)
            {
                base.OnMouseDown(e);

                return;
            }
            else
            {
                base.OnMouseDown(e);
                
                //When we click the coordinates are interpreted
                //and the item is set. We need to detect this and then set the item
                //back to its original state.
                GLVCoords coords = InterpretCoords(e.X, e.Y);
                GLVItem item = coords.Item;
                
                //Perform this since not overriding select 
                if (item != null)
                {
                    // The row stays marked Selected only while the button is down; OnMouseUp
                    // clears it again.
                    mSelectedThumbnailItem = item;

                    mSelectedThumbnailItem.Selected = true;
                }
                
                // Get modifiers
                bool isCtrlDown     = (ModifierKeys == Keys.Control);
                bool isShiftDown    = (ModifierKeys == Keys.Shift);

                // A click outside any cell (null item or negative column) changes no cell but
                // still reaches the Refresh below.
                if (item != null && coords.ColumnIndex >= 0)
                {
                    // Get sub item
                    NSGLVSubItem subItem = item.SubItems[coords.ColumnIndex] as NSGLVSubItem;
                    if (subItem != null)
                    {
                        // Convert item and sub item to indices
                        int itemIndex       = Items.IndexOf(item);
                        int subItemIndex    = coords.ColumnIndex;

                        // If shift and ctrl aren't held...
                        if (!isCtrlDown && !isShiftDown)
                        {
                            // Clear all items other than the one just clicked (not quite the right behavior when dragging)...
                            if (itemIndex != mLastItemSelectionIndex || subItemIndex != mLastSubItemSelectionIndex)
                            {
                                // Clicking the anchor cell again keeps the rest of the selection,
                                // which lets the check further down skip a cell that is already
                                // selected.
                                ClearSelection();
                            }
                        }

                        // If shift is held, select everything between the single and last single or multi
                        if (isShiftDown)
                        {
                            // User can select any single to start multi select, just pick from the beginning of the list
                            if (mLastItemSelectionIndex < 0 || mLastSubItemSelectionIndex < 0)
                            {
                                // With no anchor yet, the range starts at the first cell of the
                                // first row.
                                mLastItemSelectionIndex     = 0;
                                mLastSubItemSelectionIndex  = 0;
                            }

                            // Clear selection
                            ClearSelection();

                            // Bool to see if we need to select sub items on a row forwards or backwards
                            bool isForwards = mLastItemSelectionIndex <= itemIndex;

                            // Calculate starting and ending items
                            int start   = Math.Min(mLastItemSelectionIndex, itemIndex);
                            // Worked example with 4 columns: anchor (row 1, col 2) and click (row
                            // 3, col 1) select row 1 cols 2-3, row 2 cols 0-3 and row 3 cols 0-1.
                            // Reversed, anchor (3, 1) and click (1, 2) select the same cells,
                            // because the start row then begins at the clicked column and the end
                            // row stops at the anchor column.
                            int end     = Math.Max(mLastItemSelectionIndex, itemIndex);

                            // Iterate through the rows (from this creator up or down a row to last selection)
                            for (int row = start; row <= end; row++)
                            {
                                // Get sub start and end depending on what row we are on
                                int rowSubStart = 0;
                                // Whole middle rows run from column 0 to mColumns. The loop below
                                // is inclusive, so the last index is mColumns - 1.
                                int rowSubEnd   = mColumns - 1;

                                // If we are on the same row and on a selection from that row
                                if (isForwards && mLastItemSelectionIndex == itemIndex)
                                {
                                    // On a single row the two columns are only ordered, so anchor
                                    // column 3 and clicked column 1 select columns 1 to 3.
                                    rowSubStart = Math.Min(mLastSubItemSelectionIndex, subItemIndex);
                                    rowSubEnd   = Math.Max(mLastSubItemSelectionIndex, subItemIndex);
                                }
                                else
                                {
                                    // Figure out range
                                    if (row == start)   { rowSubStart = (isForwards) ? mLastSubItemSelectionIndex: subItemIndex; }
                                    if (row == end)     { rowSubEnd   = (isForwards) ? subItemIndex : mLastSubItemSelectionIndex; }
                                }
                                
                                // Select range for row
                                for (int column = rowSubStart; column <= rowSubEnd; column++)
                                {
                                    NSGLVSubItem rowSubItem = Items[row].SubItems[column] as NSGLVSubItem;
                                    if (rowSubItem != null)
                                    {
                                        rowSubItem.Selected = true;
                                    }
                                }
                            }

                        }
                        else
                        {
                            // If they clicked the same thing and it was already selected skip opp updates
                            if (itemIndex == mLastItemSelectionIndex && subItemIndex == mLastSubItemSelectionIndex && subItem.Selected)
                            {
                                // No cell changed, so the Refresh is skipped.
                                return;
                            }
                        
                            // Invert select and update last selected index
                            subItem.Selected    = !subItem.Selected;
                            // Only plain and Ctrl clicks reach this point, so the anchor stays
                            // fixed across successive Shift clicks.
                            mLastItemSelectionIndex = itemIndex;
                            mLastSubItemSelectionIndex = subItemIndex;
                        }
                    }
                }

                Refresh();
            }
        }

        /// <summary>
        /// Hides the base method: Details clears rows through the base control, and other modes
        /// clear every cell. The direct cast expects each sub-item to be an NSGLVSubItem.
        /// </summary>
        public void ClearSelection()
        {
            if (View == View.Details)
            {
                base.ClearSelection();
            }
            else
            {
                for (int x = 0; x < Items.Count; x++)
                {
                    for(int y = 0; y < Items[x].SubItems.Count; y++)
                    {
                        ((NSGLVSubItem)Items[x].SubItems[y]).Selected = false;
                    }
                }
            }
        }

        
        /// <summary>
        /// The number of tiles across is the control width divided by the tile width plus padding,
        /// truncated: 600 / (100 + 30) = 4. A zero thumbnail width gives 0 rather than dividing by
        /// the padding alone.
        /// </summary>
        private void CalculateNumberOfColumns()
        {
            if (mThumbnailSize.Width == 0)
            {
                mColumns = 0;
                return;
            }
            
            int columns = this.Size.Width / (this.ThumbnailSize.Width + (2 * mCellPading));

            if (columns != mColumns)
            {
                mColumns = columns;
            }
        }
        
        #endregion
    }
}
