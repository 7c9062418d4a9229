using System;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Modeling.Managers;
using AlreRo.Common.Fundamental.Viewable;

namespace AlreRo.Common.Interactive.Viewable
{
	/// <summary>
	/// An object in a bin (the trash bin, the export bin), with the manager it came from.
	/// </summary>
	public class ObjectBinItem : INavManagerObject
	{
		#region Fields
		private INavManagerObject mViewableObject;
		private ProjectedShapeManager mManager;
		private string mPath;
		#endregion

		public ObjectBinItem(INavManagerObject viewableObject, ProjectedShapeManager manager)
		{
			mViewableObject = viewableObject;
			mManager = manager;
		}

		/// <summary>An object found in the folder of that path (an object can be in several).</summary>
		public ObjectBinItem(INavManagerObject viewableObject, string path, ProjectedShapeManager manager)
			: this(viewableObject, manager)
		{
			mPath = path;
		}

		#region Properties
		public INavManagerObject ViewableObject
		{
			get { return mViewableObject; }
		}

		/// <summary>The manager the object came from (and goes back to on restore).</summary>
		public ProjectedShapeManager Manager
		{
			get { return mManager; }
		}

		public string ViewableName
		{
			get
			{
				return mViewableObject.ViewableName;
			}
		}

		public string DefaultPath
		{
			get { return mViewableObject.DefaultPath; }
		}

		/// <summary>The NavManager folder the object came from: the path given, else its manager's kind.</summary>
		public string Path
		{
			get { return mPath != null ? mPath : mManager != null ? mManager.Name : ""; }
		}
		#endregion
	}
}
