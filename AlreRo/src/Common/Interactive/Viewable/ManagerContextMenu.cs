using System;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.Common.Interactive.Viewable
{
	/// <summary>
	/// The context menu of a manager's folder in the NavManager's tree: a new sub-folder.
	/// </summary>
	public class ManagerContextMenu : ContextMenuStrip
	{
		#region Fields
		protected Explorer mExplorer;
		#endregion

		public ManagerContextMenu(Explorer explorer)
		{
			mExplorer = explorer;
			Items.Add("New Folder", null, new EventHandler(NewFolder_Click));
		}

		/// <summary>The folder of the selected node, or null.</summary>
		protected ViewableFolder SelectedFolder
		{
			get
			{
				return mExplorer.SelectedViewableTreeNode != null ? mExplorer.SelectedViewableTreeNode.Object as ViewableFolder : null;
			}
		}

		/// <summary>Makes "New Folder" (or "New Folder 2", …) in the selected folder.</summary>
		private void NewFolder_Click(object sender, EventArgs e)
		{
			ViewableFolder folder = SelectedFolder;
			if (folder == null)
				return;
			string name = "New Folder";
			for (int i = 2; HasSubFolder(folder, name); i++)
				name = "New Folder " + i;
			ViewableFolder made = folder.CreateFolder(name);
			mExplorer.OnRefreshExplorer();
			mExplorer.MoveToNode(made);
		}

		private static bool HasSubFolder(ViewableFolder folder, string name)
		{
			foreach (object obj in folder.ObjectList)
				if (obj is ViewableFolder && String.Equals(((ViewableFolder)obj).ViewableName, name, StringComparison.OrdinalIgnoreCase))
					return true;
			return false;
		}
	}

	/// <summary>
	/// The context menu of a sub-folder in the NavManager's tree: a new sub-folder, or deleting
	/// the folder (its objects go to the trash bin; locked ones stay).
	/// </summary>
	public class CustomizedFolderContextMenu : ManagerContextMenu
	{
		public CustomizedFolderContextMenu(Explorer explorer)
			: base(explorer)
		{
			Items.Add("Delete Folder", null, new EventHandler(Delete_Click));
		}

		private void Delete_Click(object sender, EventArgs e)
		{
			ViewableFolder folder = SelectedFolder;
			if (folder == null || folder.ParentFolder == null)
				return;
			ViewableFolder parent = folder.ParentFolder;
			if (parent.Delete(folder, folder.Path, true))
			{
				mExplorer.OnRefreshExplorer();
				mExplorer.MoveToNode(parent);
			}
		}
	}
}
