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
		#endregion

		public ObjectBinItem(INavManagerObject viewableObject, ProjectedShapeManager manager)
		{
			mViewableObject = viewableObject;
			mManager = manager;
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

		/// <summary>The NavManager folder the object came from: its manager's kind.</summary>
		public string Path
		{
			get { return mManager != null ? mManager.Name : ""; }
		}
		#endregion
	}
}
