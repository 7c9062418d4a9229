using System;
using System.Collections;
using AlreRo.Common.Interactive.Viewable;

namespace AlreRo.Components.ZenriTix
{
	/// <summary>
	/// The user's C-Card (a ZenriTix user cartridge): objects sent to it are written as an object
	/// file on the card's drive, which the user picks.
	/// </summary>
	public static class CCardManager
	{
		/// <summary>Sends the objects (or the objects of bin items) to the card; false when nothing was written.</summary>
		public static bool SendToCCard(object[] objects)
		{
			ArrayList list = new ArrayList();
			foreach (object obj in objects)
			{
				ObjectBinItem item = obj as ObjectBinItem;
				list.Add(item != null ? item.ViewableObject : obj);
			}
			if (list.Count == 0)
				return false;
			return AlreRo.Common.Interactive.ExportBin.ExportBin.Export(list, false);
		}
	}
}
