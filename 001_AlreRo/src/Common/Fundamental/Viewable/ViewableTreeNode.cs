using System;
using System.Windows.Forms;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Fundamental.Viewable
{
	/// <summary>
	/// A node of the NavManager's explorer tree (a manager, a folder or a bin).
	/// </summary>
	public class ViewableTreeNode : TreeNode
	{
		/// <summary>
		/// The small icon of an object or manager: a mark's own bitmap, else its kind's small icon
		/// (ViewableAttribute; a blank icon when there is no such art).
		/// </summary>
		public static int GetSmallIcon(object obj, IIconManager iconManager)
		{
			if (obj == null || iconManager == null)
				return -1;
			Marker marker = obj as Marker;
			if (marker != null && marker.BitmapName != null && marker.BitmapName.Length > 0)
				return iconManager.GetSmallIconIndex(marker.BitmapName);
			return iconManager.GetSmallIconIndex(ViewableAttribute.GetViewableAttribute(obj).SmallIcon);
		}
	}
}
