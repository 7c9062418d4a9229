using System;
using System.Windows.Forms;
using AlreRo.Common.Interactive.Viewable;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Fundamental.Viewable
{
	/// <summary>
	/// A node of the NavManager's explorer tree (a manager, a folder or a bin).
	/// </summary>
	public class ViewableTreeNode : TreeNode
	{
		#region Fields
		private object mObject;
		private Explorer mExplorer;
		#endregion

		/// <summary>The node of the object (a manager's folder, a sub-folder, a bin) in the explorer.</summary>
		public ViewableTreeNode(object obj, Explorer explorer, string text, IIconManager iconManager)
			: base(text)
		{
			mObject = obj;
			mExplorer = explorer;
			ImageIndex = SelectedImageIndex = GetSmallIcon(obj, iconManager);
		}

		#region Properties
		/// <summary>The folder or bin the node stands for.</summary>
		public object Object
		{
			get { return mObject; }
		}

		public Explorer Explorer
		{
			get { return mExplorer; }
		}
		#endregion

		#region Moving
		/// <summary>Selects the node of the folder above (nothing at a top node).</summary>
		public void MoveToParent(IIconManager iconManager)
		{
			Select(Parent, iconManager);
		}

		/// <summary>Selects the node above this one, at its level.</summary>
		public void MoveToPrevious(IIconManager iconManager)
		{
			Select(PrevNode, iconManager);
		}

		/// <summary>Selects the node below this one, at its level.</summary>
		public void MoveToNext(IIconManager iconManager)
		{
			Select(NextNode, iconManager);
		}

		private static void Select(TreeNode node, IIconManager iconManager)
		{
			ViewableTreeNode target = node as ViewableTreeNode;
			if (target == null || target.TreeView == null)
				return;
			target.ImageIndex = target.SelectedImageIndex = GetSmallIcon(target.mObject, iconManager);
			target.TreeView.SelectedNode = target;
		}
		#endregion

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
