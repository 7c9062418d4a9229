using System;
using AlreRo.Common.Interactive.Mapping;
using AlreRo.Common.Interactive.Viewable;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Objects.TrashBin
{
	/// <summary>
	/// The deleted objects (registered as "TrashBin"): each can be restored to the manager it
	/// came from until the bin's items are deleted for good.
	/// </summary>
	public class TrashBin : ObjectBin
	{
		#region Fields
		private static TrashBin mInstance;
		#endregion

		/// <summary>The trash bin of the view manager's objects.</summary>
		public TrashBin(ViewManager viewManager)
		{
			mInstance = this;
		}

		/// <summary>The program's trash bin (the last one made).</summary>
		public static TrashBin Instance
		{
			get { return mInstance; }
		}

		/// <summary>
		/// Gives the item's object back to its manager; false when the item is not in the bin or
		/// has no manager to go back to.
		/// </summary>
		public bool Restore(ObjectBinItem item)
		{
			ProjectedShape shape = item.ViewableObject as ProjectedShape;
			if (!ItemList.Contains(item) || item.Manager == null || shape == null)
				return false;
			ItemList.Remove(item);
			item.Manager.Add(shape);
			return true;
		}

		/// <summary>Deletes every item in the bin for good.</summary>
		public void Empty()
		{
			Delete((ObjectBinItem[])ItemList.ToArray(typeof(ObjectBinItem)));
		}
	}
}
