using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Modeling.Mapping.View;

namespace AlreRo.Common.Interactive.Mapping
{
	/// <summary>
	/// Action.Properties run for a given view and page: the objects (the parameters), the view
	/// they were chosen in and the property page shown first.
	/// </summary>
	public class PropertyDialogArgs : ActionEventArgs
	{
		#region Fields
		private IMapView mMapView;
		private PropertyDisplayParams.TabPageID mID;
		#endregion

		public PropertyDialogArgs(object[] parameters, IMapView view, PropertyDisplayParams.TabPageID id)
			: base(parameters)
		{
			mMapView = view;
			mID = id;
		}

		#region Properties
		public IMapView MapView
		{
			get { return mMapView; }
		}

		public PropertyDisplayParams.TabPageID ID
		{
			get { return mID; }
		}
		#endregion
	}
}
