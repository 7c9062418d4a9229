/*
 * Opens a length dialog on a route's turning radius, starting from its current value.
 */
using System;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.AlreRoWpfControls.WPFControls
{
	/// <summary>
	/// Sets the turning radius of a route.
	/// </summary>
	public class AdjustTurningRadiusDialog : LengthDialog
	{
		/// <summary>
		/// The delegate writes the length it is given back to route.TurningRadius.
		/// </summary>
		public AdjustTurningRadiusDialog(Route route)
			: base("Adjust Turning Radius", "Turning radius of " + route.Name, route, route.TurningRadius,
				delegate(Length radius) { route.TurningRadius = radius; })
		{
		}
	}
}
