/*
 * Shows the contents of the folder selected in the navigation explorer as a list. Details view
 * gives one row per item with per-item columns, and the icon views pack several items into each
 * row. Assigning FolderViewList caches that view's item list and runs RefreshFolderView, which
 * rebuilds the column headers, the rows and the context menu, then raises SelectedItemsChanged.
 * Drag handlers highlight a folder target whose manager matches the dragged items' manager, and on
 * drop they move or copy each item into it and refresh the explorer and the list. A nested context
 * menu acts on the selection captured when it pops up, and the shared color-mode event restyles
 * the control.
 */
namespace AlreRo.Application.Dialogs.NavManager
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Runtime.CompilerServices;
	using System.ComponentModel;
	using AlreRo.Common.Interactive.Viewable;
	using AlreRo.Common.Fundamental.Resources;
    using AlreRo.Common.Interactive;
    using AlreRo.Common.Interactive.Managers;
    using AlreRo.Common.Interactive.Objects;
    using AlreRo.Common.Interactive.Objects.TrashBin;
    using AlreRo.Common.Interactive.Objects.SearchBin;
    using AlreRo.Common.Interactive.Viewable.Editors;
    using AlreRo.Common.Fundamental.Viewable;
    using AlreRo.Common.Fundamental.Database;
    using AlreRo.Common.Fundamental.Actions;
    using AlreRo.Common.Fundamental.Binders;
	using AlreRo.Common.Fundamental.Foundation;
	using GlacialComponents.Controls.GlacialListView;
    using AlreRo.Common.Modeling.Orienteering.Locations;
    using AlreRo.Common.Fundamental.Utility;
    using System.Collections;

	public class FolderView : ListView, IFolderView
    {
		/// <summary>
		/// Used only by OnPaint to draw the "No Items" placeholder.
		/// </summary>
		private Font GlacialFont;
		/// <summary>
		/// Snapshot of the selection taken by the context menu's Popup handler when rows are
		/// selected; Delete, Move To and Copy To act on this snapshot rather than on the live
		/// selection.
		/// </summary>
		private ObjectBinItem[] mSelectedItems;
		private IFolderView mFolderView;
		/// <summary>
		/// Row highlighted during a details-view drag; it is restored to normal colors when the
		/// highlight moves to another row or the drag leaves the control.
		/// </summary>
		private GLVItem mOldItem;
		/// <summary>
		/// Cell highlighted during a large-icon drag, restored the same way as mOldItem.
		/// </summary>
		private GLVSubItem mOldSubItem;
		private IFilterable mManager;
		private AlreRo.Common.Interactive.Viewable.Explorer mExplorer;
		/// <summary>
		/// Item list read from FolderViewList; null while no view is assigned, which makes AddItems
		/// add no rows and clear all columns.
		/// </summary>
		private ArrayList mItemList;
		private Container components;
		/// <summary>
		/// Builds the column sets for each view and stores or applies column widths.
		/// </summary>
		private ColumnHeaders mHeader = new ColumnHeaders();

		public FolderView(AlreRo.Common.Interactive.Viewable.Explorer explorer)
		{
			// Subscribed before the first refresh so that every row added afterwards, including
			// those added by RefreshFolderView, notifies its item through Items_ChangedEvent.
			Items.ChangedEvent += new GLVChangedEventHandler(Items_ChangedEvent);
  
			mExplorer = explorer;

            this.MultiSelect = true;
            this.FullRowSelect = true;

			// Header height in pixels, also used by OnPaint as the y position of the placeholder
			// text.
			int height = 42;

			this.HeaderHeight = height;

            this.AllowDrop = true;

			// Hook up events
			ItemDrag += new GLVDragEventHandler(mListView_ItemDrag);
			DragOver += new DragEventHandler(mListView_DragOver);
			DragDrop += new DragEventHandler(mListView_DragDrop);
			DragLeave += new EventHandler(mListView_DragLeave);
			
            ItemClicked += new GLVClickedEventHandler(FolderView_ItemClicked);
            DoubleClick += new System.EventHandler(mListView_DoubleClick);
            ColumnClicked += new GLVEventHandler(mListView_ColumnClickedEvent);
            Columns.ChangedEvent += new GLVChangedEventHandler(mListView_ColumnChangedEvent);

            SelectedIndexChanged += new GLVSelectionChangedEventDelegate(FolderView_SelectedIndexChanged);
            
			KeyUp += new System.Windows.Forms.KeyEventHandler(mListView_KeyUp);

            Resize += new EventHandler(mListView_Resize);

            // ChangeColorMode reassigns this list when the color mode changes.
            ImageList = IconManager.Instance.SmallIconList;

			GlacialFont = new Font("Arial", 12);

			// Starting with no list means the first refresh below builds columns for a null
			// manager, then AddItems(null) clears them, so the control paints "No Items" until a
			// folder view is assigned.
			mItemList = null;

			RefreshFolderView();

            Option genericOption = GeneralOptions.Instance;
            // GeneralOptions.Instance is shared, so this handler is removed again in Dispose and
            // in the finalizer.
            genericOption.ColorModeChanged += new EventHandler(Option_ColorModeChanged);
		}

        /// <summary>
        /// Removes the same handler that Dispose removes; a new delegate on the same target and
        /// method matches the one added in the constructor.
        /// </summary>
        ~FolderView()
        {
            Option genericOption = GeneralOptions.Instance;
            genericOption.ColorModeChanged -= new EventHandler(Option_ColorModeChanged);
        }

        public GLVColumnCollection ColumnList
        {
            get { return this.Columns; }
        }

        /// <summary>
        /// Column widths are exchanged through a Hashtable whose layout ColumnHeaders defines;
        /// SaveColumnWidths below is its counterpart.
        /// </summary>
        public void SetColumnWidths(Hashtable columnWidths)
        {
            if (mHeader != null)
            {
                mHeader.SetColumnWidths(columnWidths);
            }
        }

        public void SaveColumnWidths(Hashtable columnWidths)
        {
            if (mHeader != null)
            {
                mHeader.SaveColumnWidths(columnWidths);
            }
        }


        protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);

            // Columns are empty exactly when AddItems last received a null or empty list, so the
            // placeholder marks an empty folder; it is drawn at x 10 just below the header.
            if (Columns.Count == 0)
            {
                e.Graphics.DrawString("No Items", GlacialFont, Brushes.Black, 10, HeaderHeight);
            }
		}

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // In LargeIcon view subscribers are notified with null arguments on every mouse press,
            // in addition to the notification from SelectedIndexChanged.
            if (View == View.LargeIcon)
            {
                OnSelectedItemsChanged(this, null);
            }
        }

		public void RefreshFolderView()
		{
			// Columns must exist before rows are built, because CreateRowEntry and the icon layout
			// create one sub-item per column. The menu is rebuilt so its entries match the current
			// node, and subscribers are then notified with null arguments.
			UpdateColumnHeader();

			RefreshListView();

            UpdateContextMenu();

			OnSelectedItemsChanged(this, null);

        }

        
        /// <summary>
        /// The manager associated with this FolderView instance.
        /// </summary>
        /// <seealso cref="FolderView.FolderViewList"/>
		public IFilterable Manager
		{
			get { return mManager; }
			set	{ mManager = value; }
        }

        /// <summary>
        /// The ViewableFolder associated with this FolderView instance.
        /// </summary>
        /// <seealso cref="FolderView.Manager"/>
		public IFolderView FolderViewList
		{
			get { return mFolderView; }
			set
			{
                // Any assignment, including null, triggers a full refresh; null also drops the
                // cached list so no rows appear.
                mFolderView = value;
				
                if (mFolderView == null)
				{
					mItemList = null;
				}
                else
                {
                    mItemList = mFolderView.ItemList;
                }

				RefreshFolderView();
            }
		}



		///////////////////////////////////////////////////////////////////
		// Drag and Drop Support
		///////////////////////////////////////////////////////////////////
		
        private static void SetCurrentState(DragEventArgs e)
        {
            // Bit 8 of KeyState is the Ctrl key. Copy is chosen only when Ctrl is held and the
            // source allows Copy; every other case gets Move. With Ctrl held and AllowedEffect
            // Copy|Move the result is Copy, and without Ctrl it is Move.
            if ((e.KeyState & 8) == 8 && (e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy)
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.Move;
            }
        }

		/// <summary>
		/// RefreshListView is used to refresh the list view and add items to 
		/// the current view
		/// </summary>
		private void RefreshListView()
		{
            // Clearing runs in its own update block; AddItems opens a separate block for the bulk
            // add.
            BeginUpdate();
            Items.Clear();
            EndUpdate();

			// ItemList is read again on every refresh, so deletions and drops made through the
			// folder view show up in the rebuilt list.
			if (mFolderView != null)
			{
				mItemList = mFolderView.ItemList;
			}


			AddItems(mItemList);
		}

		/// <summary>
		/// Builds one details row for an item. The row and each of its sub-items carry the item in
		/// Tag, and the click, key and drag handlers read it from there.
		/// </summary>
		private NSGLVItem CreateRowEntry(ObjectBinItem item)
		{
			Color back = ProgramColors.Instance.TextBackColor;
			Color fore = ProgramColors.Instance.ForeColor;

            int i = this.Columns.Count;
           
            NSGLVItem rowItem = new NSGLVItem(item, this);
            rowItem.Tag = item;
            rowItem.BackColor = back;
            rowItem.ForeColor = fore;

			// One sub-item is created for every column, even a column that supplies neither text
			// nor image, so sub-item indexes stay aligned with column indexes;
			// FolderView_ItemClicked relies on this alignment. A column may supply both text and
			// an image.
			for (int j = 0, c = this.Columns.Count; j < c; j++)
			{
				GLVSubItem subItem = new GLVSubItem();
				subItem.BackColor = back;
				subItem.ForeColor = fore;
				IColumnable col = Columns[j] as IColumnable;
				IColumnableText colText = col as IColumnableText;
				IColumnableImage colImage = col as IColumnableImage;
				if (colText != null) 
				{
					subItem.Text = colText.GetText(item);
				}
				if (colImage != null)
				{
					subItem.ImageIndex = colImage.GetImageIndex(item);
				}

                subItem.Tag = item;

                rowItem.SubItems.Add(subItem);
			}

            return rowItem;
		}
			
		private void AddItems(ArrayList list)
		{
			//  Details View - Add an item and associated icon 
			if ((list != null) && (list.Count > 0) && (View == View.Details))
			{
                GLVItem[] itemList = new GLVItem[list.Count];

                for (int i = 0, ic = list.Count; i < ic; i++)
                {
                    ObjectBinItem item = list[i] as ObjectBinItem;
                    itemList[i] = CreateRowEntry(item);
                }

                BeginUpdate();
                Items.AddRange(itemList);
                EndUpdate();
                return;
			}

            // Icon views lay items out in a grid of ColumnsCount cells per row. For example, with
            // 7 items and ColumnsCount 3 the loop builds rows of 3, 3 and 1 cells. An entry that
            // is not an ObjectBinItem still uses up a slot but adds no cell.
            if (list != null && list.Count > 0)
            {
                if (View == View.LargeIcon || View == View.SmallIcon)
                {
                    // These are the modes for sharing multiple items on each item-row
                    HeaderVisible = false;			// column headers are only shown in details mode

                    int count = ColumnsCount;
                    // The outer loop advances i only inside the inner loop, so without this check
                    // a zero count would never end the loop.
                    if (count > 0)
                    {
                        for (int i = 0; i < list.Count; )
                        {
                            GLVItem item = new GLVItem();

                            for (int j = 0; j < count; j++)
                            {
                                if (i < list.Count)
                                {
                                    ObjectBinItem objItem = list[i] as ObjectBinItem;
                                    if (objItem != null)
                                    {
                                        if (j < count)
                                        {
                                            // Icon cells are tagged individually, and the row
                                            // itself gets no Tag; handlers that read a row's Tag
                                            // therefore find nothing in icon views.
                                            NSGLVSubItem subItem = new NSGLVSubItem();
                                            subItem.ImageAlignment = HorizontalAlignment.Center;
                                            subItem.Tag = objItem;
                                            subItem.Text = objItem.ViewableObject.ViewableName;
                                            item.SubItems.Add(subItem);
                                        }
                                    }
                                    i++;
                                }
                            }
                            int index = this.Items.Add(item);
                        }
                    }
                }
            }
			
            // A non-empty list in any view other than Details, LargeIcon or SmallIcon adds no rows
            // and leaves the columns in place.
            if (list == null || list.Count == 0)
			{
				this.Columns.Clear();
			}
		}

		private void UpdateContextMenu()
		{
			// Annotation managers get no context menu. Any other manager gets a fresh menu whose
			// entries depend on whether the explorer's node is the trash bin at this moment.
			if (mManager is AnnotationCollectionManager)
			{
				this.ContextMenu = null;
				return;
			}
			this.ContextMenu = new FolderViewContextMenu(this);
		}

		private void UpdateColumnHeader()
		{
			// Font and columns are reset on every refresh. The column set is then chosen by view
			// and state: LargeIcon uses ColumnsCount grid columns, a null manager gets the set for
			// a null item, and otherwise Details view uses the set for the last item in the list.
			// A manager with an empty list, or any other view, gets no columns.
			this.Font = new Font("Arial", 18);
			Columns.Clear();

			if (View == View.LargeIcon)
			{
				Columns.AddRange(mHeader.GetColumns(View, ColumnsCount));
			}
			else if (mManager == null)
			{
				Columns.AddRange(mHeader.GetColumns((ObjectBinItem)null));
			}
			else if (FolderViewList != null)
			{
				if (View == View.Details && FolderViewList.ItemList.Count > 0)
				{
					// Only the last item decides the column set, so a list holding mixed types
					// shows the columns that fit its last entry.
					ObjectBinItem lastItem = FolderViewList.ItemList[FolderViewList.ItemList.Count - 1] as ObjectBinItem;
					if (lastItem != null)
					{
						Columns.AddRange(mHeader.GetColumns(lastItem));
					}
				}
			}

			foreach (GLVColumn column in Columns)
			{
				// Any column left at width 0 is given -2 instead.
				if (column.Width == 0)
				{
					column.Width = -2;
				}
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Removing this handler stops the shared options object from holding on to the
				// control through its event.
				GeneralOptions.Instance.ColorModeChanged -= new EventHandler(Option_ColorModeChanged);
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        //////////////////////////////////////////////////////////////////////
        // SelectedItemsChanged Event
        //////////////////////////////////////////////////////////////////////
        #region SelectedItemsChanged Event
        private GLVSelectionChangedEventDelegate Delegate = null;

		/// <summary>
		/// Accessors are synchronized on the instance and keep the handlers in the Delegate field.
		/// The event is raised with the real selection arguments or with null, so handlers must
		/// accept null arguments.
		/// </summary>
		public event GLVSelectionChangedEventDelegate SelectedItemsChanged
		{
			[MethodImplAttribute(MethodImplOptions.Synchronized)] add
			{ 
                Delegate += value; 
            }
			[MethodImplAttribute(MethodImplOptions.Synchronized)] remove
			{ 
                Delegate -= value; 
            }
		}

		private void OnSelectedItemsChanged(object source, GLVItemSelectionEventArgs args)
		{
            // Nothing is raised when no handler is attached.
            if (this.Delegate != null)
            {
                Delegate(source, args);
            }
		}
        #endregion

		///////////////////////////////////////////////////////////////////
		// Event Response Handling
		///////////////////////////////////////////////////////////////////

        /// <summary>
        /// Node that is assocated with the NavManager tree/explorer object.
        /// </summary>
		private ViewableTreeNode Node
		{
			get
			{
                // Selected node of the explorer, or null when the view has no explorer.
                if (mExplorer != null)
				    return mExplorer.SelectedViewableTreeNode;
                return null;
			}
		}

		private void Items_ChangedEvent(object source, GLVChangedEventArgs e)
		{
			// Only details rows of type NSGLVItem are tracked: adding a row calls AddModified and
			// removing it calls RemoveModified. Icon-view rows are plain GLVItem objects and are
			// ignored.
			if (View == View.Details)
			{
				NSGLVItem item = e.Item as NSGLVItem;
				if (item != null)
				{
					if (e.ChangedType == GLVChangedTypes.ItemAdded)
					{
						item.AddModified();
					}
					else if (e.ChangedType == GLVChangedTypes.ItemRemoved)
					{
						item.RemoveModified();
					}
				}
			}
		}

		private void mListView_ColumnClickedEvent(object source, GLVEventArgs e)
        {

		}

		private void mListView_KeyUp(object sender, KeyEventArgs e)
		{
            // A letter key pressed without Ctrl jumps to the first row whose name starts with that
            // letter. KeyValue for A to Z is the uppercase code, so pressing 'a' matches "Apple"
            // but not "apple". Rows without an ObjectBinItem Tag, which includes every icon-view
            // row, are skipped.
            if ((e.KeyCode >= Keys.A && e.KeyCode <= Keys.Z) && !e.Control)
            {
                char c = (char)e.KeyValue;

                for (int i = 0, count = Items.Count; i < count; i++)
                {
                    string match = new string(c, 1);

                    if (Items[i].Tag is ObjectBinItem)
                    {
                        ObjectBinItem item = (ObjectBinItem)Items[i].Tag;
                        if (item.ViewableObject.ViewableName.StartsWith(match))
                        {
                            Items[i].Selected = true;
                            EnsureVisible(i);
                            // Returning here skips the SelectedItemsChanged notification at the
                            // end of the handler.
                            return;
                        }
                    }
                }
            }
            else if (e.KeyCode == Keys.Delete)
            {
                // The selected objects go to the assigned folder view's Delete, and the list is
                // then rebuilt from its ItemList.
                ObjectBinItem[] objBinList = GetSelectedObjects();
                if (FolderViewList != null)
                {
                    FolderViewList.Delete(objBinList);
                }
                RefreshListView();
            }

            OnSelectedItemsChanged(this, null);
        }

		private void mListView_ColumnChangedEvent(object source, GLVChangedEventArgs e)
		{
            if (e.ChangedType == GLVChangedTypes.ColumnClicked)
            {
                if (e.ColumnIndex >= 0 && e.ColumnIndex < Columns.Count)
                {
                    GLVColumn col = Columns[e.ColumnIndex];
                    // Clicking the header of an image-only column, one that supplies an image but
                    // no text, sets its width to 25 pixels.
                    if (col is IColumnableImage && !(col is IColumnableText))
                    {
                        col.Width = 25;
                    }
                }
            }
		}

        /// <summary>
        /// Used to respond to Items selected changed
        /// </summary>
        /// <param name="source"></param>
        /// <param name="args"></param>
        private void FolderView_SelectedIndexChanged(object source, GLVItemSelectionEventArgs args)
        {
            OnSelectedItemsChanged(source, args);
        }

		private void mListView_Resize(object sender, EventArgs e)
		{
			// The large-icon grid is sized by ColumnsCount, so every resize rebuilds the columns
			// and repacks the rows.
			if (View == View.LargeIcon)
			{
				RefreshFolderView();
			}
		}

		private void mListView_ItemDrag(object source, GLVDragEventArgs args)
		{
			ArrayList items = args.Items;

			// Dragging starts only when something is selected. The payload pairs this view's
			// manager with the selection, and DragOver later compares that manager against the
			// target folder's manager.
			ObjectBinItem[] item = GetSelectedObjects();

			if ((item == null) || item.Length == 0)
			{
				return;
			}

			DragObject dragObject = new DragObject(mManager, item);
			
			// DoDragDrop returns only after the drop completes; by then the drop target has moved
			// or copied the items, so the list is rebuilt only for those two effects.
			DragDropEffects effect = DoDragDrop(dragObject, DragDropEffects.Copy | DragDropEffects.Move);

			if ((effect == DragDropEffects.Copy) || (effect == DragDropEffects.Move)) 
			{
				RefreshListView();
			}			
		}

        private void Option_ColorModeChanged(object sender, EventArgs e)
        {
            // The color-mode event may be raised from another thread, so the update is posted to
            // the UI thread with BeginInvoke and runs asynchronously.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(ChangeColorMode));
                return;
            }
            ChangeColorMode();
        }

        private void ChangeColorMode()
        {
            // Only control-level colors change here; existing rows keep the colors CreateRowEntry
            // gave them until the next RefreshListView.
            this.ImageList = IconManager.Instance.SmallIconList;
            BackColor = ProgramColors.Instance.TextBackColor;
            ForeColor = ProgramColors.Instance.ForeColor;
            SelectionColor = System.Drawing.SystemColors.Highlight;
            GridColor = ProgramColors.Instance.ForeColor;
        }

        /// <summary>
        /// A plain click on a cell in the Visibility or Lock image column toggles that state on the
        /// row's object and redraws the cell's icon. The click is ignored when Ctrl or Shift is
        /// held, when no column was hit, or when the row's Tag is not an ObjectBinItem, which
        /// covers icon views. It is also ignored when the object is not an IObject.
        /// </summary>
        void FolderView_ItemClicked(object source, GLVClickedEventArgs args)
        {
            if ((ModifierKeys & Keys.Control) == Keys.Control || (ModifierKeys & Keys.Shift) == Keys.Shift)
            {
                return;     // Control or Shift key indicate multi-selection.
            }
            GLVItem item = args.Item;
            int index = args.Column;
            if (index == -1)
            {
                return;
            }

            GLVColumn col = Columns[index];
            VisibleImageColHeader visibleimgcolheader = col as VisibleImageColHeader;
            LockUnlockImageColHeader lockimgcolheader = col as LockUnlockImageColHeader;
            ObjectBinItem itemObjBin = item.Tag as ObjectBinItem;

            INavManagerObject obj = null;

            if (itemObjBin != null)
            {
                obj = itemObjBin.ViewableObject;
            }
            if (obj == null)
            {
                return;
            }

            IObject navMgrObj = obj as IObject;
 
            if (navMgrObj == null)
            {
                return;
            }

            bool isCurrentlyLocked = false;
            bool validItem = true;
            bool isNotArrow = true;
            
            if (navMgrObj != null)
            {
                isCurrentlyLocked = (navMgrObj).IsLocked;
            }

            if ((visibleimgcolheader != null) && isNotArrow != false)   // Only the "Visibility" column has a toggle.
            {
                IDrawable drawableObj = obj as IDrawable;
                if (drawableObj != null)
                {
                    drawableObj.IsVisible = !drawableObj.IsVisible;
                    // The column index is reused as the sub-item index; this relies on
                    // CreateRowEntry adding one sub-item per column.
                    item.SubItems[index].ImageIndex = visibleimgcolheader.GetImageIndex(itemObjBin);
                }
            }
            else if (lockimgcolheader != null)
            {
                if (!validItem)
                {
                    return;
                }
                {
                    navMgrObj.IsLocked = !isCurrentlyLocked;
                    item.SubItems[index].ImageIndex = lockimgcolheader.GetImageIndex(itemObjBin);
                }
            }
        }

        private void mListView_DoubleClick(object sender, EventArgs e)
        {
            // Only the first selected object is used. A folder makes the explorer move into its
            // child node; anything else opens the property dialog.
            ObjectBinItem[] objBinList = GetSelectedObjects();

            if (objBinList != null && objBinList.Length > 0)
            {
                ObjectBinItem viewable = objBinList[0];
                INavManagerObject obj = null;
                
                if (viewable == null)
                    return;

                obj = viewable.ViewableObject;

                if (obj is IFolder)
                {
                    mExplorer.MoveToChildNode(Node, obj);
                }
                else
                {
                    IStorable storable = obj as IStorable;

                    // long.MinValue marks "no version", but the comparison below runs only for
                    // IStorable objects. For example, a Version of 5 before the dialog and 6 after
                    // it triggers a rebuild, while an unchanged version leaves the list alone.
                    long oldVersion = long.MinValue;

                    if (storable != null)
                    {
                        oldVersion = ((IStorable)obj).Version;
                    }

                    //Show the dialog
                    object res = ApplicationManager.ShowDialog("Dialogs.PropertyDisplay", new object[] { obj });

                    if (storable != null && oldVersion != storable.Version)
                    {
                        // refresh only if version changed
                        RefreshListView();
                    }
                }
            }
        }

		/// <summary>
		/// Handles drag and drop action
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void mListView_DragOver(object sender, DragEventArgs e)
		{
            Point clientPoint;

			if (View == View.Details)
			{
				clientPoint = PointToClient(new Point(e.X, e.Y));
				GLVItem aMatchingItem = GetItemAt(clientPoint.X, clientPoint.Y);

				// The effect starts as None and becomes Copy or Move only over a folder whose
				// manager is the same object as the drag payload's manager. Drops are therefore
				// refused anywhere else.
				e.Effect = DragDropEffects.None;

				if(e.Data.GetDataPresent(typeof(DragObject)))
				{
					DragObject objDragObject = (DragObject)e.Data.GetData(typeof(DragObject));
					if (aMatchingItem != null)
					{
						if (aMatchingItem.Tag is ObjectBinItem)
						{
							ObjectBinItem item = (ObjectBinItem)aMatchingItem.Tag;
                            if (item.ViewableObject is IFolder)
							{
                                if (((IFolder)item.ViewableObject).ViewableFolders.Manager == objDragObject.Manager)
								{
									// The hovered folder row's first cell is highlighted, and the
									// previously highlighted row, if it is a different row, is
									// restored.
									aMatchingItem.SubItems[0].BackColor = ProjectAppearance.AdjustColor(Color.DarkBlue, false);
									aMatchingItem.SubItems[0].ForeColor = ProgramColors.Instance.ForeColor;
									if (mOldItem != null && mOldItem != aMatchingItem)
									{
										mOldItem.SubItems[0].BackColor = ProgramColors.Instance.TextBackColor;
										mOldItem.SubItems[0].ForeColor = ProgramColors.Instance.ForeColor;
									}
									mOldItem = aMatchingItem;
									SetCurrentState(e);
								}
							}
						}

					}
				}
			}
			else if (View == View.LargeIcon)
			{
				//Get the client coordinates
				clientPoint = PointToClient(new Point(e.X, e.Y));

				// InterpretCoords resolves the point to a row and a cell; a negative ColumnIndex
				// means no cell was hit.
				GLVCoords gc = InterpretCoords(clientPoint.X, clientPoint.Y);
				e.Effect = DragDropEffects.None;

				if(e.Data.GetDataPresent(typeof(DragObject)) && gc.ColumnIndex >= 0)
				{
					NSGLVSubItem subItem = gc.Item.SubItems[gc.ColumnIndex] as NSGLVSubItem;
					if (subItem == null)
						return;
                
					DragObject obj = (DragObject)e.Data.GetData(typeof(DragObject));

					ObjectBinItem item = gc.Item.SubItems[gc.ColumnIndex].Tag as ObjectBinItem;
					if (item != null)
					{
						if (item.ViewableObject is IFolder)
						{
							if (((IFolder)item.ViewableObject).ViewableFolders.Manager == obj.Manager)
							{
								// In LargeIcon view the single cell is highlighted, because each
								// cell is a separate item.
								subItem.BackColor = ProjectAppearance.AdjustColor(Color.DarkBlue, false);
								subItem.ForeColor = ProgramColors.Instance.ForeColor;
								if (mOldSubItem != null && mOldSubItem != subItem)
								{
									mOldSubItem.BackColor = ProgramColors.Instance.TextBackColor;
									mOldSubItem.ForeColor = ProgramColors.Instance.ForeColor;
								}
								mOldSubItem = subItem;
								SetCurrentState(e);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Handles drag and drop processing
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void mListView_DragDrop(object sender, DragEventArgs e)
		{
			// Each dragged item is moved or copied into the target folder according to the effect
			// DragOver last set. The second argument is the item's current folder, looked up by
			// its path through the payload manager. The explorer and the list are refreshed after
			// every item, not once per drop.
			if (View == View.Details)
			{
				//Get the client coordinates
				Point clientPoint = PointToClient(new Point(e.X, e.Y));
				GLVItem aMatchingItem = GetItemAt(clientPoint.X, clientPoint.Y);

				if(e.Data.GetDataPresent(typeof(DragObject)))
				{
					DragObject objDragObject = (DragObject)e.Data.GetData(typeof(DragObject));
					if (aMatchingItem != null)
					{
						if (aMatchingItem.Tag is ObjectBinItem)
						{
							ObjectBinItem folderViewItem = (ObjectBinItem)aMatchingItem.Tag;
                            if (folderViewItem.ViewableObject is IFolder && objDragObject != null)
							{
								if (objDragObject.ItemList != null)
								{
									foreach (ObjectBinItem item in objDragObject.ItemList)
									{
                                        ViewableFolder folder = ((IFolder)objDragObject.Manager).ViewableFolders.GetPath(item.Path);
                                        
                                        if (e.Effect == DragDropEffects.Move)
                                        {
                                            ((IFolder)folderViewItem.ViewableObject).ViewableFolders.MoveTo(item.ViewableObject, folder);
										}
                                        else if (e.Effect == DragDropEffects.Copy)
                                        {
                                            ((IFolder)folderViewItem.ViewableObject).ViewableFolders.CopyTo(item.ViewableObject, folder);
                                        }

										aMatchingItem.SubItems[0].BackColor = ProgramColors.Instance.TextBackColor;
										aMatchingItem.SubItems[0].ForeColor = ProgramColors.Instance.ForeColor;

                                        Node.Explorer.RefreshAll(Node);

                                        RefreshListView();
									}
								}
							}

						}

					}
				}
			}
			else if (View == View.LargeIcon)
			{
				//Get the client coordinates
				Point clientPoint = PointToClient(new Point(e.X, e.Y));

				// Large-icon drop follows the same per-item steps as the details branch, with the
				// target folder taken from the cell under the pointer.
				GLVCoords gc = InterpretCoords(clientPoint.X, clientPoint.Y);

				if(e.Data.GetDataPresent(typeof(DragObject)))
				{
					DragObject objDragObject = (DragObject)e.Data.GetData(typeof(DragObject));
					NSGLVSubItem subItem = gc.Item.SubItems[gc.ColumnIndex] as NSGLVSubItem;
					if (subItem == null)
						return;
                
					ObjectBinItem folderViewItem = (ObjectBinItem)subItem.Tag;
                    if (folderViewItem.ViewableObject is IFolder)
					{
						foreach (ObjectBinItem item in objDragObject.ItemList)
						{
                            ViewableFolder folder = ((IFolder)objDragObject.Manager).ViewableFolders.GetPath(item.Path);
                            
                            if (e.Effect == DragDropEffects.Move)
                            {
                                ((IFolder)folderViewItem.ViewableObject).ViewableFolders.MoveTo(item.ViewableObject, folder);
							}
                            else if (e.Effect == DragDropEffects.Copy)
                            {
                                ((IFolder)folderViewItem.ViewableObject).ViewableFolders.CopyTo(item.ViewableObject, folder);
                            }

                            Node.Explorer.RefreshAll(Node);

                            RefreshListView();
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Handles drag leave
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void mListView_DragLeave(object sender, EventArgs e)
		{
			// Only one highlight is restored per call, the details row first and otherwise the
			// icon cell, and the field for it is cleared.
			if (mOldItem != null)
			{
				mOldItem.SubItems[0].BackColor = ProgramColors.Instance.TextBackColor;
				mOldItem.SubItems[0].ForeColor = ProgramColors.Instance.ForeColor;
				mOldItem = null;
			}
			else if (mOldSubItem != null)
			{
				mOldSubItem.BackColor = ProgramColors.Instance.TextBackColor;
				mOldSubItem.ForeColor = ProgramColors.Instance.ForeColor;
				mOldSubItem = null;
			}
		}

        /// <summary>
        /// The entries are fixed when the menu is built. A trash-bin node gets Restore, Empty and
        /// Delete, and any other node gets Properties, Move To, Copy To and Delete. Popup
        /// recomputes which entries are enabled and snapshots the selection they act on.
        /// </summary>
        private class FolderViewContextMenu : ContextMenu
		{
			public FolderViewContextMenu(FolderView view)
			{
				mView = view;

                // Restore and Empty are always created, so Popup can set their Enabled flags even
                // when they are not in the menu.
                mRestoreMenuItem = new MenuItem("Restore", new EventHandler(ContextMenuRestore_Click));
                mEmptyMenuItem = new MenuItem("Empty", new EventHandler(ContextMenuEmpty_Click));

                if (mView.Node != null && mView.Node.Object is TrashBin)
                {
                    this.MenuItems.Add(mRestoreMenuItem);
                    int pos = this.MenuItems.Add(mEmptyMenuItem);
                    mRestoreMenuItem.Enabled = true;
                    mEmptyMenuItem.Enabled = true;
                }
                else
                {

                    MenuItem MenuItemProps = this.MenuItems.Add("Properties", new EventHandler(ContextMenuProperties_Click));

                    this.MenuItems.Add("Move To", new EventHandler(ContextMenuMoveTo_Click));
                    MenuItem MenuItemCT = this.MenuItems.Add("Copy To", new EventHandler(ContextMenuCopyTo_Click));
                }


				MenuItem MenuItemDelete = this.MenuItems.Add("Delete", new EventHandler(ContextMenuDelete_Click));

                Popup += new EventHandler(ContextMenu_Popup);
            }
            private void ContextMenuProperties_Click(object sender, EventArgs e)
            {
                ObjectBinItem[] objSelectedItems = mView.GetSelectedObjects();
                if (objSelectedItems == null || objSelectedItems.Length == 0)
                {
                    return;
                }

                // Folders are filtered out, and the remaining objects go to the
                // "Action.Properties" action as one array. Nothing happens when only folders are
                // selected.
                ArrayList navManObjs = new ArrayList();

                for (int i = 0; i < objSelectedItems.Length; i++)
                {
                    INavManagerObject obj = objSelectedItems[i].ViewableObject;

                    if (!(obj is IFolder))
                    {
                        navManObjs.Add(obj);
                    }
                }

                if (navManObjs.Count == 0)
                {
                    return;
                }

                object[] objArray = new object[navManObjs.Count];
                navManObjs.CopyTo(objArray);

                IAction action = Binder.GetAction("Action.Properties");
                action.Execute(sender, new ActionEventArgs(objArray));
                return;
            }

            private void ContextMenuMoveTo_Click(object sender, EventArgs e)
			{
				MoveCopy("Move To");
                // MoveCopy already refreshed from the current node; this then refreshes the whole
                // explorer tree.
                mView.mExplorer.RefreshAll();
            }
			private void ContextMenuCopyTo_Click(object sender, EventArgs e)
			{
				MoveCopy("Copy To");
                mView.mExplorer.RefreshAll();
			}
            

			private void ContextMenuDelete_Click(object sender, EventArgs e)
			{
                // Uses the selection captured by Popup, not the current selection.
                mView.FolderViewList.Delete(mView.mSelectedItems);
                mView.RefreshListView();
            }

            private void ContextMenu_Popup(object sender, EventArgs e)
            {
                // A FishLocationManager disables every entry, Delete included.
                if (mView.Manager is FishLocationManager)
                {
                    foreach (MenuItem item in MenuItems)
                    {
                        item.Enabled = false;
                    }
                    return;
                }

                // Entries other than Delete are enabled only when there is a selection, all
                // selected items share one manager, none is a FishLocation, and the node is
                // neither a search bin nor the trash bin. For example, two items from different
                // managers leave only Delete enabled.
                bool itemsExist = mView.SelectedItems.Count > 0;
                bool enabled = itemsExist;
                bool isTrashBin = false;

                if (itemsExist)
                {
                    mView.mSelectedItems = mView.GetSelectedObjects();
                    enabled = IsAllSameType(mView.mSelectedItems);
                    enabled = enabled && !IsFishLocations(mView.mSelectedItems);

                    if (enabled)
                    {
                        if (mView.Node.Object != null)
                        {
                            if (mView.Node.Object is ObjectBin)
                            {
                                ObjectBin objBin = mView.Node.Object as ObjectBin;
                                if (objBin is SearchBin)
                                {
                                    enabled = false;
                                }
                                if (objBin is TrashBin)
                                {
                                    enabled = false;
                                    isTrashBin = true;
                                }
                            }
                        }
                    }
                }

                foreach (MenuItem item in this.MenuItems)
                {
                    item.Enabled = enabled;

                    // even if not same type on all selected items, can delete
                    if (item.Text == "Delete")
                        item.Enabled = itemsExist;
                }

                // isTrashBin is set only on the path with a selection, so Restore and Empty are
                // enabled only when rows are selected inside the trash bin.
                mRestoreMenuItem.Enabled = isTrashBin;
                mEmptyMenuItem.Enabled = isTrashBin;
            }

            private void ContextMenuRestore_Click(object sender, EventArgs e)
            {
                if (mView.Node != null)
                {
                    if (mView.Node.Object is TrashBin)
                    {
                        ObjectBinItem[] items = mView.GetSelectedObjects();
                        // The selection is walked from last to first, and each item is handed to
                        // the shared trash bin's Restore; the whole view is then refreshed.
                        for (int i = items.Length - 1; i >= 0; i--)
                        {
                            bool restored = TrashBin.Instance.Restore(items[i]);
                            
                        }
                        mView.RefreshFolderView();
                        
                    }
                }
            }

            private void ContextMenuEmpty_Click(object sender, EventArgs e)
            {
                if (mView.Node != null)
                {
                    if (mView.Node.Object is TrashBin)
                    {
                        // Empties the shared trash bin as a whole, whatever is selected.
                        TrashBin.Instance.Empty();
                        mView.RefreshFolderView();

                    }
                }
            }



			private void MoveCopy(String moveCopyStr)
			{
				ObjectBinItem[] objList;

				ObjectBinItem[] items = mView.GetSelectedObjects();

				// Acts on the Popup snapshot. The items must share one manager that is an IFolder,
				// and nothing happens otherwise.
				objList = mView.mSelectedItems;

				if ((objList != null) && (objList.Length >= 1) && IsAllSameType(objList))
				{
					if (objList[0].Manager is IFolder)
					{
						IFolder folder = null;
						// The dialog starts from the node's folder, resetting that folder's parent
						// when it has one. Otherwise it starts from the folder at the first item's
						// path, which is reset itself.
						if (mView.Node.Object is IFolder)
						{
							folder = mView.Node.Object as IFolder;

							if (folder.ViewableFolders.ParentFolder != null)
								folder.ViewableFolders.ParentFolder.Reset();
						}
						else
						{
                            folder = ((IFolder)objList[0].Manager).ViewableFolders.GetPath(objList[0].Path);
							folder.ViewableFolders.Reset();
						}

                        // moveCopyStr, either "Move To" or "Copy To", is passed to the folder
                        // dialog together with the items. After the modal dialog closes, the
                        // explorer and the list are refreshed.
                        ViewableFolderDlg dlgFolder = new ViewableFolderDlg((IFolder)folder.ViewableFolders, moveCopyStr, NavManagerControl.Instance.Explorer as AlreRo.Common.Interactive.Viewable.Explorer, objList);
                        dlgFolder.ShowDialog();

                        mView.mExplorer.RefreshAll(mView.Node);

                        mView.RefreshListView();
					}
				}
			}

			private static bool IsAllSameType(ObjectBinItem[] list)
			{
				// True only when the list is non-empty and every item has the same manager object
				// as the first, compared by reference. A null or empty list gives false. For
				// [A(m1), B(m1), C(m2)] the loop stops at index 2 and returns false.
				bool ret = false;

				if(list != null && list.Length > 0)
				{
					IManager test = list[0].Manager;
					ret = true;
					for(int i=1; i<list.Length; i++)
					{
						if(list[i].Manager != test)
						{
							ret = false; break;
						}
					}
				}
				return ret;
			}

            private static bool IsFishLocations(ObjectBinItem[] list)
            {
                // True as soon as any selected item wraps a FishLocation; an empty list gives
                // false.
                foreach (ObjectBinItem item in list)
                {
                    if (item.ViewableObject is FishLocation)
                    {
                        return true;
                    }
                }
                return false;
            }

            private FolderView mView;
            private MenuItem mRestoreMenuItem;
            private MenuItem mEmptyMenuItem;
        }

        #region IFolderView Members


        public ArrayList ItemList
        {
            get { return null; }
        }

        #endregion

        #region IFolderViewDelete Members

        public void Delete(ObjectBinItem[] items)
        {
        }

        #endregion

        #region IFolderView Members

        bool IFolderView.Delete(ObjectBinItem item, bool displayConfirmation)
        {
            return false;
        }

        bool IFolderView.Delete(INavManagerObject obj, string path, bool displayConfirmation)
        {
            return false;
        }

        #endregion

        #region IFolderView Members

        public AlreRo.Common.Fundamental.Collections.Sorters.Sorter Sorter
        {
            get
            {
                return null;
            }
            set
            {

            }

        }

        #endregion
    }
}
