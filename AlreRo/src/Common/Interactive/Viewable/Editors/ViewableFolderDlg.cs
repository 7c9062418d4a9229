/*
 * Shows every folder of the manager in a tree, from its topmost folder down, with the given folder
 * selected, and on OK moves or copies each given item into the folder picked. A caption starting
 * with "Copy" (any case) copies; any other caption, or null, moves. Each item's source folder is
 * looked up by its path from the topmost folder.
 */
using System;
using System.Windows.Forms;

namespace AlreRo.Common.Interactive.Viewable.Editors
{
	/// <summary>
	/// Picks the folder of the manager to move ("Move To") or copy ("Copy To") the objects into,
	/// and does it on OK.
	/// </summary>
	public class ViewableFolderDlg : Form
	{
		#region Fields
		private TreeView mTree = new TreeView();
		private ObjectBinItem[] mItems;
		private bool mCopy;
		private ViewableFolder mRoot;
		#endregion

		public ViewableFolderDlg(IFolder folder, string moveCopyStr, Explorer explorer, ObjectBinItem[] items)
		{
			mItems = items;
			mCopy = moveCopyStr != null && moveCopyStr.StartsWith("Copy", StringComparison.OrdinalIgnoreCase);
			Text = moveCopyStr;
			Size = new System.Drawing.Size(320, 400);
			StartPosition = FormStartPosition.CenterParent;
			if (explorer != null)
				mTree.ImageList = explorer.TreeViewControl.ImageList;

			// Climbs the ParentFolder links to the top, so the tree holds the whole hierarchy and
			// not only the branch below the given folder.
			mRoot = folder.ViewableFolders;
			while (mRoot.ParentFolder != null)
				mRoot = mRoot.ParentFolder;
			TreeNode rootNode = AddNode(mTree.Nodes, mRoot, folder.ViewableFolders);
			rootNode.ExpandAll();
			mTree.Dock = DockStyle.Fill;
			mTree.HideSelection = false;

			Button ok = new Button();
			ok.Text = moveCopyStr;
			ok.Dock = DockStyle.Bottom;
			ok.Click += new EventHandler(Ok_Click);
			Controls.Add(mTree);
			Controls.Add(ok);
			AcceptButton = ok;
		}

		private TreeNode AddNode(TreeNodeCollection nodes, ViewableFolder folder, ViewableFolder selected)
		{
			TreeNode node = nodes.Add(folder.ViewableName);
			node.Tag = folder;
			// Compares references, so only that very folder object gets selected.
			if (folder == selected)
				mTree.SelectedNode = node;
			// Only sub-folders become child nodes; the other objects in the folder are skipped.
			foreach (object obj in folder.ObjectList)
				if (obj is ViewableFolder)
					AddNode(node.Nodes, (ViewableFolder)obj, selected);
			return node;
		}

		/// <summary>Moves or copies each object from the folder it was listed in to the folder picked.</summary>
		private void Ok_Click(object sender, EventArgs e)
		{
			ViewableFolder target = mTree.SelectedNode != null ? mTree.SelectedNode.Tag as ViewableFolder : null;
			// With no folder picked, the dialog stays open and nothing is moved or copied.
			if (target == null)
				return;
			foreach (ObjectBinItem item in mItems)
			{
				ViewableFolder source = mRoot.GetPath(item.Path);
				if (mCopy)
					source.CopyTo(item.ViewableObject, target);
				else
					source.MoveTo(item.ViewableObject, target);
			}
			DialogResult = DialogResult.OK;
			Close();
		}
	}
}
