using System;
using AlreRo.Common.Interactive.Managers;

namespace AlreRo.Common.Interactive.Viewable
{
	/// <summary>
	/// The NavManager's dragged objects and the manager they belong to (a drop moves or copies
	/// them only into a folder of the same manager).
	/// </summary>
	public class DragObject
	{
		#region Fields
		private IFilterable mManager;
		private ObjectBinItem[] mItemList;
		#endregion

		public DragObject(IFilterable manager, ObjectBinItem[] itemList)
		{
			mManager = manager;
			mItemList = itemList;
		}

		public IFilterable Manager
		{
			get { return mManager; }
		}

		public ObjectBinItem[] ItemList
		{
			get { return mItemList; }
		}
	}
}
