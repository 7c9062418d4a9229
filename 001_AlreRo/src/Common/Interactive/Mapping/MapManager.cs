using System;
using AlreRo.Common.Interactive.Mapping.View;
using AlreRo.Common.Modeling.Mapping.View;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Mapping
{
	/// <summary>
	/// The charts' modes: a view shows either one chosen chart or every chart at once (multiple
	/// chart mode).
	/// </summary>
	public class MapManager
	{
		/// <summary>Raised after a view changed between single and multiple chart mode.</summary>
		public event EventHandler SingleMultipleModeChanged;

		/// <summary>
		/// Puts the view in multiple chart mode at the scale and centre.
		/// </summary>
		public void SetMultipleChartMode(IMapView view, double metersPerPixel, ICoordinate center)
		{
			MapView mapView = view as MapView;
			if (mapView != null)
				mapView.InMultipleChartMode = true;
			view.ViewState.MetersPerPixel = metersPerPixel;
			view.ViewState.CenterCoordinate = center.GetCoordinate();
			if (SingleMultipleModeChanged != null)
				SingleMultipleModeChanged(view, EventArgs.Empty);
		}
	}
}
