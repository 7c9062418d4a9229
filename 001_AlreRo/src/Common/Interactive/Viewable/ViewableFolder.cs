using System;
using System.Collections;
using GlacialComponents.Controls.GlacialListView;
using AlreRo.Common.Fundamental.Viewable;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Viewable
{
	/// <summary>
	/// A NavManager folder over a manager: it lists the manager's objects, as they are when asked,
	/// and deletes through the manager (to the trash bin; locked objects stay).
	/// </summary>
	public class ViewableFolder : IFolderView, IFolder
	{
		#region Fields
		private ProjectedShapeManager mManager;
		private string mPath;
		#endregion

		public ViewableFolder(ProjectedShapeManager manager)
		{
			mManager = manager;
			mPath = manager.Name;
		}

		#region Properties
		public ProjectedShapeManager Manager
		{
			get { return mManager; }
		}

		/// <summary>The folder's path: its manager's kind.</summary>
		public string Path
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

		public ArrayList ItemList
		{
			get
			{
				ArrayList items = new ArrayList();
				for (int i = 0; i < mManager.Count; i++)
					items.Add(new ObjectBinItem(mManager[i], mManager));
				return items;
			}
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
					mManager.Delete(shape);
			}
		}
	}
}
