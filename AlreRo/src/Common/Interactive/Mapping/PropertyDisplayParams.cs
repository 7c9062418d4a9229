using AlreRo.Common.Modeling.Mapping.View;

namespace AlreRo.Common.Interactive.Mapping
{
	/// <summary>
	/// What the properties window ("Dialogs.PropertyDisplay") is opened with (Action.Properties):
	/// the objects to show, the view they were chosen in and the page to show first.
	/// </summary>
	public class PropertyDisplayParams
	{
		/// <summary>The property page shown first.</summary>
		public enum TabPageID
		{
			General
		}

		#region Fields
		private IMapView mMapView;
		private object[] mObjects;
		private TabPageID mID;
		#endregion

		public PropertyDisplayParams(IMapView view, object[] objects, TabPageID id)
		{
			mMapView = view;
			mObjects = objects;
			mID = id;
		}

		#region Properties
		public IMapView MapView
		{
			get { return mMapView; }
		}

		/// <summary>The objects shown, a page each (null: none).</summary>
		public object[] Objects
		{
			get { return mObjects; }
		}

		public TabPageID ID
		{
			get { return mID; }
		}
		#endregion
	}
}
