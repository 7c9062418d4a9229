using System;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Viewable;

namespace AlreRo.Common.Interactive.Viewable
{
	/// <summary>
	/// The NavManager as its explorer tree sees it: the node it shows, its list to refresh and
	/// the keys the tree passes on.
	/// </summary>
	public interface INavManagerControl
	{
		/// <summary>The node whose folder the list shows.</summary>
		ViewableTreeNode ViewableTreeNode { get; set; }

		void RefreshFolderView();

		void KeyUp(Keys keys);
	}
}
