/*
 * List row that keeps its cells in step with the object it shows. The constructor stores the
 * ObjectBinItem in Tag and remembers its object when that object implements IModified. After
 * AddModified, each ModifiedEvent refreshes every cell from the folder view's current column list,
 * setting text and image from the column's interfaces. RemoveModified undoes the subscription;
 * without it the event source keeps a reference to the row and keeps updating it.
 */
using System;
using GlacialComponents.Controls.GlacialListView;
using AlreRo.Common.Interactive.Viewable;
using AlreRo.Common.Modeling;

namespace AlreRo.Application.Dialogs.NavManager
{
	/// <summary>
	/// Summary description for NSGLVSubItem.
	/// </summary>
	public class NSGLVSubItem : GLVSubItem
	{
		public IModified Modified;
		private bool	mSelected;

		public NSGLVSubItem() : base()
		{
			mSelected = false;
		}

		public bool Selected
		{
			get
			{
				return mSelected;
			}
			set 
			{
				mSelected = value;
			}
		}
	}


	/// <summary>
	/// Summary description for NSGLVItem.
	/// </summary>
	public class NSGLVItem : GLVItem
	{
		private IModified mModified;
		private IFolderView	mFolderView;

		public NSGLVItem(ObjectBinItem item, IFolderView folderView) : base()
		{
			mFolderView = folderView;
			Tag = item;

			// Null when the object does not implement IModified; AddModified and RemoveModified
			// then do nothing.
			mModified = item.ViewableObject as IModified;

			Font = new System.Drawing.Font("Arial", 15);
		}

		public void AddModified() 
		{
			if (mModified != null)
				mModified.ModifiedEvent += new EventHandler(mModified_ModifiedEvent);			
		}

		public void RemoveModified()
		{
			if (mModified != null)
				mModified.ModifiedEvent -= new EventHandler(mModified_ModifiedEvent);			
		}

		private void mModified_ModifiedEvent(object sender, EventArgs e)
		{
			ObjectBinItem item = Tag as ObjectBinItem;
			// Cell i is refreshed from column i, so SubItems must be indexed like
			// mFolderView.ColumnList. A column that is not IColumnable gives null here and
			// UpdateSubItem leaves its cell alone.
			for (int i = 0; i < mFolderView.ColumnList.Count; i++)
			{
				IColumnable col = mFolderView.ColumnList[i] as IColumnable;
				UpdateSubItem(item, col, SubItems[i]);
			}
		}

		private void UpdateSubItem(ObjectBinItem item, IColumnable col, GLVSubItem subItem)
		{
			// A column may implement both interfaces; then both the text and the image index of
			// the cell are updated.
			IColumnableText colText = col as IColumnableText;
			IColumnableImage colImage = col as IColumnableImage;
			if (colText != null && subItem != null)
			{
				if (item != null)
					subItem.Text = colText.GetText(item);
			}
			if (colImage != null && subItem != null && item != null)
			{
				subItem.ImageIndex = colImage.GetImageIndex(item);
			}
		}
	}
}
