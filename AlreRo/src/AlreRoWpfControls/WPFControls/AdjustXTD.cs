using System;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.AlreRoWpfControls.WPFControls
{
	/// <summary>
	/// Sets the cross-track distance (XTD) limit of a route.
	/// </summary>
	public class AdjustXTD : LengthDialog
	{
		public AdjustXTD(Route route)
			: base("Adjust XTD", "Cross-track distance of " + route.Name, route, route.CrossTrackDistance,
				delegate(Length distance) { route.CrossTrackDistance = distance; })
		{
		}
	}
}
