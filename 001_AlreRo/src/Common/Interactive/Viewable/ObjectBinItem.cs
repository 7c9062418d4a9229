using System;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Modeling.Managers;

namespace AlreRo.Common.Interactive.Viewable
{
	/// <summary>
	/// An object in a bin (the trash bin, the export bin), with the manager it came from.
	/// </summary>
	public class ObjectBinItem
	{
		#region Fields
		private object mViewableObject;
		private ProjectedShapeManager mManager;
		#endregion

		public ObjectBinItem(object viewableObject, ProjectedShapeManager manager)
		{
			mViewableObject = viewableObject;
			mManager = manager;
		}

		#region Properties
		public object ViewableObject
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
				ISelectable selectable = mViewableObject as ISelectable;
				return selectable != null ? selectable.Name : mViewableObject.ToString();
			}
		}

		/// <summary>The NavManager folder the object came from: its manager's kind.</summary>
		public string Path
		{
			get { return mManager != null ? mManager.Name : ""; }
		}
		#endregion
	}
}
