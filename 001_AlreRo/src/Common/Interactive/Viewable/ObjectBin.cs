using System;
using System.Collections;

namespace AlreRo.Common.Interactive.Viewable
{
	/// <summary>
	/// A NavManager folder of objects gathered from the managers (the trash bin, the export bin).
	/// </summary>
	public class ObjectBin
	{
		#region Fields
		private ArrayList mItemList = new ArrayList();
		#endregion

		/// <summary>The items in the order they came in.</summary>
		public ArrayList ItemList
		{
			get { return mItemList; }
		}

		public virtual void Add(ObjectBinItem item)
		{
			if (!mItemList.Contains(item))
				mItemList.Add(item);
		}

		/// <summary>Takes the items out of the bin for good.</summary>
		public virtual void Delete(ObjectBinItem[] items)
		{
			foreach (ObjectBinItem item in items)
				mItemList.Remove(item);
		}
	}
}
