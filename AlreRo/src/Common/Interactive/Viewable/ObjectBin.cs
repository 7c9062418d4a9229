using System;
using System.Collections;
using System.Windows.Forms;
using GlacialComponents.Controls.GlacialListView;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Viewable;
using AlreRo.Common.Interactive.Managers;

namespace AlreRo.Common.Interactive.Viewable
{
	/// <summary>
	/// A NavManager folder of objects gathered from the managers (the trash bin, the export bin,
	/// the search results).
	/// </summary>
	public class ObjectBin : IFolderView
	{
		#region Fields
		private ArrayList mItemList = new ArrayList();
		#endregion

		/// <summary>The items in the order they came in.</summary>
		public ArrayList ItemList
		{
			get { return mItemList; }
		}

		/// <summary>A bin has no columns of its own: the list control showing it has them.</summary>
		public GLVColumnCollection ColumnList
		{
			get { return null; }
		}

		public virtual void Add(ObjectBinItem item)
		{
			if (!mItemList.Contains(item))
				mItemList.Add(item);
		}

		/// <summary>Adds the object as found in the folder of the path, with the manager it came from.</summary>
		public void Add(INavManagerObject obj, string path, IManager manager)
		{
			Add(new ObjectBinItem(obj, path, manager as ProjectedShapeManager));
		}

		/// <summary>Takes the items out of the bin for good.</summary>
		public virtual void Delete(ObjectBinItem[] items)
		{
			foreach (ObjectBinItem item in items)
				mItemList.Remove(item);
		}

		public bool Delete(ObjectBinItem item, bool displayConfirmation)
		{
			if (!mItemList.Contains(item) || (displayConfirmation && !ConfirmDelete(item.ViewableName)))
				return false;
			Delete(new ObjectBinItem[] { item });
			return !mItemList.Contains(item);
		}

		public bool Delete(INavManagerObject obj, string path, bool displayConfirmation)
		{
			foreach (ObjectBinItem item in mItemList)
				if (item.ViewableObject == obj && item.Path == path)
					return Delete(item, displayConfirmation);
			return false;
		}

		/// <summary>Asks whether to delete the named object.</summary>
		public static bool ConfirmDelete(string name)
		{
			return MessageBox.Show("Delete " + name + "?", "Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
		}
	}
}
