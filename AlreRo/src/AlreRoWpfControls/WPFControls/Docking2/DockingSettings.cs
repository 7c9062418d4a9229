using System;
using AlreRo.Common.Fundamental.Utility.Units;

namespace AlreRo.AlreRoWpfControls.WPFControls.Docking2
{
	/// <summary>
	/// What the docking cell shows for each docking point on (kept in the profile's
	/// DockingModuleOptions).
	/// </summary>
	public static class DockingSettings
	{
		#region Properties
		/// <summary>The distance from each docking point to the dock.</summary>
		public static bool ShowDistanceBoxes { get; set; } = true;
		/// <summary>The angle between the vessel's heading and the dock.</summary>
		public static bool ShowApproachAngle { get; set; } = true;
		public static bool ShowDockBearing { get; set; } = true;
		public static bool ShowDockNames { get; set; } = true;
		public static int DecimalPlaces { get; set; } = 1;
		/// <summary>The unit of the approach speeds.</summary>
		public static UnitSystem.DopplerSpeedUnits Units { get; set; } = UnitSystem.DopplerSpeedUnits.Knots;
		#endregion
	}
}
