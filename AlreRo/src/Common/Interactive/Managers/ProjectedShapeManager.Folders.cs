using System;
using System.Collections;
using AlreRo.Common.Interactive.Viewable;

namespace AlreRo.Common.Interactive.Managers
{
	/// <summary>
	/// The manager as the NavManager sees it: the folder of its objects, and its objects one by
	/// one (foreach).
	/// </summary>
	public abstract partial class ProjectedShapeManager : IFolder, IEnumerable
	{
		#region Fields
		private ViewableFolder mViewableFolder;
		#endregion

		/// <summary>The manager's own NavManager folder.</summary>
		public ViewableFolder ViewableFolders
		{
			get
			{
				if (mViewableFolder == null)
					mViewableFolder = new ViewableFolder(this);
				return mViewableFolder;
			}
		}

		/// <summary>The objects as they are now (a copy, so a change while enumerating is safe).</summary>
		public IEnumerator GetEnumerator()
		{
			ArrayList shapes = new ArrayList();
			for (int i = 0; i < Count; i++)
				shapes.Add(this[i]);
			return shapes.GetEnumerator();
		}
	}
}
