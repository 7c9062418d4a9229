using System;
using System.Collections;
using GlacialComponents.Controls.GlacialListView;
using AlreRo.Common.Fundamental.Viewable;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Viewable
{
	/// <summary>
	/// A NavManager folder of a manager's objects (a ProjectedShapeManager's shapes, the
	/// MapManager's chart entries): the manager's own folder (its kind, e.g. "Route\") or a
	/// sub-folder of it ("Route\Sailing\"). An object is in each folder its Path
	/// names (paths separated by ';'; none is its kind's folder). The sub-folders are those the
	/// objects' paths name and those made here; the folder lists them first, then its objects, as
	/// they are when asked, and deletes through the manager (to the trash bin; locked objects stay).
	/// </summary>
	public class ViewableFolder : IFolderView, IFolder, INavManagerObject
	{
		#region Fields
		private ISearchableManager mManager;
		private ViewableFolder mParentFolder;
		private string mPath;
		private string mName;
		private bool mMade;
		private SortedList mSubFolders = new SortedList(StringComparer.OrdinalIgnoreCase);
		#endregion

		/// <summary>The manager's own folder.</summary>
		public ViewableFolder(ISearchableManager manager)
		{
			mManager = manager;
			mName = manager.PluralName;
			mPath = Normalize(manager.Name);
		}

		private ViewableFolder(ViewableFolder parent, string name)
		{
			mManager = parent.mManager;
			mParentFolder = parent;
			mName = name;
			mPath = parent.mPath + name + "\\";
		}

		#region Properties
		public ISearchableManager Manager
		{
			get { return mManager; }
		}

		/// <summary>The manager's objects (it enumerates them).</summary>
		private IEnumerable Objects
		{
			get { return (IEnumerable)mManager; }
		}

		/// <summary>The folder's path, ended by a backslash ("Route\Sailing\").</summary>
		public string Path
		{
			get { return mPath; }
		}

		/// <summary>The folder the folder is in; null for the manager's own folder.</summary>
		public ViewableFolder ParentFolder
		{
			get { return mParentFolder; }
		}

		public string ViewableName
		{
			get { return mName; }
		}

		public string DefaultPath
		{
			get { return mPath; }
		}

		public ViewableFolder ViewableFolders
		{
			get { return this; }
		}

		/// <summary>A folder has no columns of its own: the list control showing it has them.</summary>
		public GLVColumnCollection ColumnList
		{
			get { return null; }
		}

		/// <summary>The sub-folders, then the objects in the folder.</summary>
		public ArrayList ObjectList
		{
			get
			{
				Reset();
				ArrayList list = new ArrayList(mSubFolders.Values);
				foreach (INavManagerObject obj in Objects)
					if (Contains(obj))
						list.Add(obj);
				return list;
			}
		}

		public ArrayList ItemList
		{
			get
			{
				ArrayList items = new ArrayList();
				foreach (INavManagerObject obj in ObjectList)
					items.Add(new ObjectBinItem(obj, mPath, mManager as ProjectedShapeManager));
				return items;
			}
		}
		#endregion

		#region Folders
		/// <summary>The folder of the path under the manager's folder, made when missing.</summary>
		public ViewableFolder GetPath(string path)
		{
			ViewableFolder root = this;
			while (root.mParentFolder != null)
				root = root.mParentFolder;
			path = Normalize(path);
			if (!path.StartsWith(root.mPath, StringComparison.OrdinalIgnoreCase))
				return root;
			ViewableFolder folder = root;
			foreach (string name in path.Substring(root.mPath.Length).Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries))
				folder = folder.GetSubFolder(name, true);
			return folder;
		}

		/// <summary>A new empty sub-folder (kept until deleted).</summary>
		public ViewableFolder CreateFolder(string name)
		{
			ValidateFolderName(ref name);
			ViewableFolder folder = GetSubFolder(name, true);
			folder.mMade = true;
			return folder;
		}

		/// <summary>
		/// Finds the sub-folders again from the objects' paths: those no object names and not
		/// made here go.
		/// </summary>
		public void Reset()
		{
			foreach (INavManagerObject obj in Objects)
				foreach (string path in PathsOf(obj))
					if (path.Length > mPath.Length && path.StartsWith(mPath, StringComparison.OrdinalIgnoreCase))
						GetSubFolder(path.Substring(mPath.Length).Split('\\')[0], true);
			foreach (ViewableFolder folder in new ArrayList(mSubFolders.Values))
				if (!folder.mMade && !folder.HasObjects())
					mSubFolders.Remove(folder.mName);
		}

		/// <summary>Adds the objects of the folder and of its sub-folders (each once) to the list.</summary>
		public void GetObjectsInDirectory(ref ArrayList objects)
		{
			foreach (INavManagerObject obj in Objects)
				if (!objects.Contains(obj) && InTree(obj))
					objects.Add(obj);
		}

		/// <summary>
		/// Moves an object of this folder (a shape, or a sub-folder with all it holds) into the
		/// folder given.
		/// </summary>
		public void MoveTo(INavManagerObject obj, ViewableFolder folder)
		{
			Move(obj, folder, null, false);
		}

		/// <summary>Puts an object of this folder also into the folder given.</summary>
		public void CopyTo(INavManagerObject obj, ViewableFolder folder)
		{
			Move(obj, folder, null, true);
		}

		/// <summary>
		/// Renames a sub-folder: its objects (and sub-folders) move to the path of the new name;
		/// gives the folder of that name.
		/// </summary>
		public ViewableFolder Rename(string name)
		{
			ValidateFolderName(ref name);
			mParentFolder.Move(this, mParentFolder, name, false);
			return mParentFolder.GetSubFolder(name, true);
		}
		#endregion

		#region Implementation
		/// <summary>Moves (or copies) the object into the folder; a sub-folder under the name given (null: its own).</summary>
		private void Move(INavManagerObject obj, ViewableFolder folder, string name, bool keep)
		{
			ViewableFolder sub = obj as ViewableFolder;
			if (sub != null)
			{
				name = name ?? sub.mName;
				if (folder.mPath.StartsWith(sub.mPath, StringComparison.OrdinalIgnoreCase))
					return;
				string target = folder.mPath + name + "\\";
				ArrayList shapes = new ArrayList();
				sub.GetObjectsInDirectory(ref shapes);
				foreach (ProjectedShape shape in shapes)
				{
					ArrayList paths = PathsOf(shape);
					for (int i = paths.Count - 1; i >= 0; i--)
						if (((string)paths[i]).StartsWith(sub.mPath, StringComparison.OrdinalIgnoreCase))
						{
							string moved = target + ((string)paths[i]).Substring(sub.mPath.Length);
							if (keep)
								paths.Add(moved);
							else
								paths[i] = moved;
						}
					SetPaths(shape, paths);
				}
				if (!keep)
					sub.mParentFolder.mSubFolders.Remove(sub.mName);
				folder.GetSubFolder(name, true).mMade = sub.mMade;
				return;
			}
			ProjectedShape s = obj as ProjectedShape;
			if (s == null)
				return;
			ArrayList list = PathsOf(s);
			int index = IndexOf(list, mPath);
			if (!keep && index >= 0)
				list.RemoveAt(index);
			if (IndexOf(list, folder.mPath) < 0)
				list.Add(folder.mPath);
			SetPaths(s, list);
		}

		private ViewableFolder GetSubFolder(string name, bool make)
		{
			ViewableFolder folder = (ViewableFolder)mSubFolders[name];
			if (folder == null && make)
			{
				folder = new ViewableFolder(this, name);
				mSubFolders[name] = folder;
			}
			return folder;
		}

		private bool Contains(INavManagerObject shape)
		{
			return IndexOf(PathsOf(shape), mPath) >= 0;
		}

		private bool InTree(INavManagerObject shape)
		{
			foreach (string path in PathsOf(shape))
				if (path.StartsWith(mPath, StringComparison.OrdinalIgnoreCase))
					return true;
			return false;
		}

		private bool HasObjects()
		{
			foreach (INavManagerObject obj in Objects)
				if (InTree(obj))
					return true;
			return false;
		}

		/// <summary>The folders an object is in (its kind's folder when its Path names none).</summary>
		private static ArrayList PathsOf(INavManagerObject obj)
		{
			ArrayList paths = new ArrayList();
			foreach (string path in (obj.Path ?? "").Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
				paths.Add(Normalize(path));
			if (paths.Count == 0)
				paths.Add(Normalize(obj.DefaultPath));
			return paths;
		}

		private static void SetPaths(ProjectedShape shape, ArrayList paths)
		{
			shape.Path = String.Join(";", (string[])paths.ToArray(typeof(string)));
		}

		private static int IndexOf(ArrayList paths, string path)
		{
			for (int i = 0; i < paths.Count; i++)
				if (String.Equals((string)paths[i], path, StringComparison.OrdinalIgnoreCase))
					return i;
			return -1;
		}

		private static string Normalize(string path)
		{
			path = (path ?? "").Trim();
			return path.EndsWith("\\") ? path : path + "\\";
		}
		#endregion

		/// <summary>
		/// Checks a name for a folder (or a layout file): trimmed in place; an empty name or one
		/// with any of \ / : * ? " < > | throws ArgumentException.
		/// </summary>
		public static void ValidateFolderName(ref string name)
		{
			name = name == null ? "" : name.Trim();
			if (name.Length == 0 || name.IndexOfAny(new char[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' }) >= 0)
				throw new ArgumentException("Not a valid folder name: " + name, "name");
		}

		public void Delete(ObjectBinItem[] items)
		{
			if (items == null)
				return;
			foreach (ObjectBinItem item in items)
			{
				ProjectedShape shape = item != null ? item.ViewableObject as ProjectedShape : null;
				if (shape != null && !shape.IsLocked)
					((ProjectedShapeManager)mManager).Delete(shape);
				else if (item != null && item.ViewableObject is ViewableFolder)
					Delete(item.ViewableObject, item.Path, false);
			}
		}

		public bool Delete(ObjectBinItem item, bool displayConfirmation)
		{
			ProjectedShape shape = item != null ? item.ViewableObject as ProjectedShape : null;
			if (shape == null || shape.IsLocked || (displayConfirmation && !ObjectBin.ConfirmDelete(shape.ViewableName)))
				return false;
			((ProjectedShapeManager)mManager).Delete(shape);
			return true;
		}

		/// <summary>A folder given deletes its objects (locked ones stay); an object, itself.</summary>
		public bool Delete(INavManagerObject obj, string path, bool displayConfirmation)
		{
			ViewableFolder folder = obj as ViewableFolder;
			if (folder == null)
				return Delete(new ObjectBinItem(obj, path, mManager as ProjectedShapeManager), displayConfirmation);
			if (displayConfirmation && !ObjectBin.ConfirmDelete(folder.Path))
				return false;
			ArrayList shapes = new ArrayList();
			folder.GetObjectsInDirectory(ref shapes);
			foreach (INavManagerObject shape in shapes)
				Delete(new ObjectBinItem(shape, path, mManager as ProjectedShapeManager), false);
			if (folder.mParentFolder != null)
			{
				folder.mMade = false;
				folder.mParentFolder.Reset();
			}
			return true;
		}
	}
}
