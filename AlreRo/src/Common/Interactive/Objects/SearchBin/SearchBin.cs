using System;
using System.Collections;
using AlreRo.Common.Interactive.Mapping;
using AlreRo.Common.Interactive.Viewable;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Objects.SearchBin
{
	/// <summary>
	/// The NavManager search's results: each object found, once per folder it is in. Deleting
	/// results deletes the objects through their managers (to the trash bin; locked ones stay).
	/// </summary>
	public class SearchBin : ObjectBin
	{
		/// <summary>The results of a search in the view manager's objects.</summary>
		public SearchBin(ViewManager viewManager)
		{
		}

		/// <summary>Drops the results of the last search.</summary>
		public void Clear()
		{
			ItemList.Clear();
		}

		public override void Delete(ObjectBinItem[] items)
		{
			foreach (ObjectBinItem item in items)
			{
				ProjectedShape shape = item.ViewableObject as ProjectedShape;
				if (shape == null || shape.IsLocked || item.Manager == null)
					continue;
				item.Manager.Delete(shape);
				for (int i = ItemList.Count - 1; i >= 0; i--)
					if (((ObjectBinItem)ItemList[i]).ViewableObject == shape)
						ItemList.RemoveAt(i);
			}
		}
	}
}
