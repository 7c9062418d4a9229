using System;
using System.Collections;
using AlreRo.Common.Modeling.Mapping.View;

namespace AlreRo.Common.Interactive.PieMenus
{
	/// <summary>
	/// A pie menu: the actions (by binder name) laid round the point of a right click on the chart,
	/// one slice each, clockwise from the top. A menu is for one kind of object under the click
	/// (ObjectType), or for the chart itself when ObjectType is null. Modules derive their own.
	/// </summary>
	public class PieMenu
	{
		#region Fields
		private Type mObjectType;
		private ArrayList mItems = new ArrayList();
		#endregion

		/// <summary>A menu for the chart itself.</summary>
		public PieMenu()
		{
		}

		/// <summary>A menu for the given kind of object with the given actions.</summary>
		public PieMenu(Type objectType, params string[] actionNames)
		{
			mObjectType = objectType;
			mItems.AddRange(actionNames);
		}

		#region Properties
		/// <summary>The kind of object the menu is for (null: the chart).</summary>
		public Type ObjectType
		{
			get { return mObjectType; }
			set { mObjectType = value; }
		}

		/// <summary>The binder names of the actions, clockwise from the top.</summary>
		public ArrayList Items
		{
			get { return mItems; }
		}
		#endregion

		#region Methods
		/// <summary>Whether the menu is the one for a click on this object (null: the chart).</summary>
		public virtual bool IsFor(object target)
		{
			if (target == null || mObjectType == null)
				return target == null && mObjectType == null;
			return mObjectType.IsInstanceOfType(target);
		}

		/// <summary>
		/// The parameters its actions run with for a click on the target in the view: the view.
		/// </summary>
		public virtual object[] GetParameters(object target, IMapView view)
		{
			return new object[] { view };
		}

		/// <summary>The slice under a point (offset from the centre), -1 inside the hub.</summary>
		public int GetItemAt(float dx, float dy, float hubRadius)
		{
			if (mItems.Count == 0 || dx * dx + dy * dy < hubRadius * hubRadius)
				return -1;
			// Clockwise angle from the top (screen y grows downwards).
			double angle = Math.Atan2(dx, -dy);
			if (angle < 0)
				angle += 2 * Math.PI;
			double slice = 2 * Math.PI / mItems.Count;
			return (int)((angle + slice / 2) / slice) % mItems.Count;
		}
		#endregion
	}
}
