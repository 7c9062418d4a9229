using System;
using System.Collections;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Resources;
using AlreRo.Common.Fundamental.Viewable;

namespace AlreRo.Common.Interactive.Viewable
{
	/// <summary>
	/// The NavManager's tree: a node for each manager or bin it is given (in that order), under
	/// a manager's node the sub-folders of its folder. Selecting a node shows its folder in the
	/// NavManager's list; a right click on a folder opens its context menu.
	/// </summary>
	public class Explorer
	{
		#region Fields
		private TreeView mTreeView = new TreeView();
		private object[] mManagers;
		private INavManagerControl mNavManager;
		#endregion

		/// <summary>Raised when the tree and the list need refreshing (a menu changed the folders).</summary>
		public event EventHandler RefreshExplorer;

		public Explorer(object[] managers, ImageList smallIcons, INavManagerControl navManager)
		{
			mManagers = managers;
			mNavManager = navManager;
			mTreeView.ImageList = smallIcons;
			mTreeView.HideSelection = false;
			mTreeView.AfterSelect += new TreeViewEventHandler(TreeView_AfterSelect);
			mTreeView.NodeMouseClick += new TreeNodeMouseClickEventHandler(TreeView_NodeMouseClick);
			mTreeView.KeyUp += new KeyEventHandler(TreeView_KeyUp);
			mTreeView.LabelEdit = true;
			mTreeView.BeforeLabelEdit += new NodeLabelEditEventHandler(TreeView_BeforeLabelEdit);
			mTreeView.AfterLabelEdit += new NodeLabelEditEventHandler(TreeView_AfterLabelEdit);
			RefreshAll();
		}

		#region Properties
		public TreeView TreeViewControl
		{
			get { return mTreeView; }
		}

		public ViewableTreeNode SelectedViewableTreeNode
		{
			get { return mTreeView.SelectedNode as ViewableTreeNode; }
		}

		/// <summary>The node the NavManager shows (the selected one).</summary>
		public ViewableTreeNode CurrentViewableTreeNode
		{
			get { return SelectedViewableTreeNode; }
		}

		public INavManagerControl NavManager
		{
			get { return mNavManager; }
		}
		#endregion

		#region Methods
		/// <summary>Builds the tree again, keeping the selected folder selected where it still is.</summary>
		public void RefreshAll()
		{
			RefreshAll(SelectedViewableTreeNode);
		}

		/// <summary>Builds the tree again and selects the node of the given node's object.</summary>
		public void RefreshAll(ViewableTreeNode node)
		{
			object selected = node != null ? node.Object : null;
			IIconManager icons = ComponentToolbox.GetComponent("IconManager") as IIconManager;
			mTreeView.BeginUpdate();
			mTreeView.Nodes.Clear();
			foreach (object manager in mManagers)
			{
				if (manager == null)
					continue;
				IFolder folder = manager as IFolder;
				ViewableTreeNode managerNode = new ViewableTreeNode(folder != null ? folder.ViewableFolders : manager, this, NodeText(manager), icons);
				mTreeView.Nodes.Add(managerNode);
				if (folder != null)
					AddSubFolders(managerNode, folder.ViewableFolders, icons);
			}
			mTreeView.EndUpdate();
			ViewableTreeNode found = selected != null ? FindNode(mTreeView.Nodes, selected) : null;
			if (found != null && found != mTreeView.SelectedNode)
				mTreeView.SelectedNode = found;
		}

		public void Focus()
		{
			mTreeView.Focus();
		}

		public void CloseNavManager()
		{
			ApplicationManager.CloseNavManager();
		}

		/// <summary>Opens the sub-folder of the node (a double click on it in the list).</summary>
		public void MoveToChildNode(ViewableTreeNode node, object folder)
		{
			ViewableTreeNode child = node != null ? FindNode(node.Nodes, folder) : null;
			if (child == null)
			{
				RefreshAll(node);
				child = FindNode(mTreeView.Nodes, folder);
			}
			if (child != null)
				mTreeView.SelectedNode = child;
		}

		/// <summary>
		/// Selects the node of the object, or of the folder it is in; false when the tree has
		/// none.
		/// </summary>
		public bool MoveToNode(object obj)
		{
			ViewableTreeNode node = FindNode(mTreeView.Nodes, obj);
			INavManagerObject navObject = obj as INavManagerObject;
			if (node == null && navObject != null)
			{
				foreach (ViewableTreeNode managerNode in mTreeView.Nodes)
				{
					ViewableFolder folder = managerNode.Object as ViewableFolder;
					if (folder != null && ((IFolder)folder.Manager).ViewableFolders == folder && Contains((IEnumerable)folder.Manager, obj))
					{
						string path = navObject.Path.Split(';')[0];
						node = FindNode(mTreeView.Nodes, folder.GetPath(path));
						if (node == null)
						{
							RefreshAll(managerNode);
							node = FindNode(mTreeView.Nodes, folder.GetPath(path));
						}
						break;
					}
				}
			}
			if (node == null)
				return false;
			mTreeView.SelectedNode = node;
			return true;
		}
		#endregion

		#region Implementation
		private static bool Contains(IEnumerable objects, object obj)
		{
			foreach (object o in objects)
				if (o == obj)
					return true;
			return false;
		}

		private void AddSubFolders(ViewableTreeNode node, ViewableFolder folder, IIconManager icons)
		{
			foreach (object obj in folder.ObjectList)
			{
				ViewableFolder sub = obj as ViewableFolder;
				if (sub == null)
					continue;
				ViewableTreeNode subNode = new ViewableTreeNode(sub, this, sub.ViewableName, icons);
				node.Nodes.Add(subNode);
				AddSubFolders(subNode, sub, icons);
			}
		}

		private static ViewableTreeNode FindNode(TreeNodeCollection nodes, object obj)
		{
			foreach (ViewableTreeNode node in nodes)
			{
				if (node.Object == obj)
					return node;
				ViewableTreeNode found = FindNode(node.Nodes, obj);
				if (found != null)
					return found;
			}
			return null;
		}

		/// <summary>A manager's plural name ("Routes"); a bin's class name in words ("Trash Bin").</summary>
		private static string NodeText(object manager)
		{
			IManager m = manager as IManager;
			if (m != null)
				return m.PluralName;
			return Regex.Replace(manager.GetType().Name, "([a-z])([A-Z])", "$1 $2");
		}

		private void TreeView_AfterSelect(object sender, TreeViewEventArgs e)
		{
			ViewableTreeNode node = e.Node as ViewableTreeNode;
			if (node != null && mNavManager != null)
				mNavManager.ViewableTreeNode = node;
		}

		/// <summary>A right click selects the node and opens the context menu of its kind of folder.</summary>
		private void TreeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
		{
			if (e.Button != MouseButtons.Right)
				return;
			mTreeView.SelectedNode = e.Node;
			ViewableFolder folder = ((ViewableTreeNode)e.Node).Object as ViewableFolder;
			if (folder == null)
				return;
			ContextMenuStrip menu = ViewableAttribute.GetContextMenu(folder.ParentFolder == null ? "ManagerContextMenu" : "CustomizedFolderContextMenu");
			if (menu != null)
				menu.Show(mTreeView, e.Location);
		}

		/// <summary>Only a sub-folder's name can be edited (F2).</summary>
		private void TreeView_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
		{
			ViewableFolder folder = ((ViewableTreeNode)e.Node).Object as ViewableFolder;
			e.CancelEdit = folder == null || folder.ParentFolder == null;
		}

		/// <summary>A sub-folder's new name: it is renamed (a name it can't take leaves it as it was).</summary>
		private void TreeView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
		{
			ViewableFolder folder = (ViewableFolder)((ViewableTreeNode)e.Node).Object;
			e.CancelEdit = true;
			if (e.Label == null)
				return;
			try
			{
				folder = folder.Rename(e.Label);
			}
			catch (ArgumentException)
			{
				return;
			}
			OnRefreshExplorer();
			MoveToNode(folder);
		}

		private void TreeView_KeyUp(object sender, KeyEventArgs e)
		{
			if (mNavManager != null)
				mNavManager.KeyUp(e.KeyCode);
		}

		/// <summary>Raises RefreshExplorer (after a menu changed the folders).</summary>
		public void OnRefreshExplorer()
		{
			if (RefreshExplorer != null)
				RefreshExplorer(this, EventArgs.Empty);
		}
		#endregion
	}
}
