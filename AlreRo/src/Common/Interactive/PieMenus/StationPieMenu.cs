using System;
using AlreRo.Common.Modeling.Environment.Current;
using AlreRo.Common.Modeling.Environment.Tide;
using AlreRo.Common.Modeling.Mapping.View;

namespace AlreRo.Common.Interactive.PieMenus
{
	/// <summary>
	/// The pie menu of a tide station (Action.ShowTideDialog) or of a current station
	/// (Action.ShowCurrentDialog) on the chart: the action runs at the station's own position,
	/// the view after it.
	/// </summary>
	public class StationPieMenu : PieMenu
	{
		#region Fields
		private bool mCurrents;
		#endregion

		public StationPieMenu(bool currents)
			: base(typeof(StationInfo), currents ? "Action.ShowCurrentDialog" : "Action.ShowTideDialog")
		{
			mCurrents = currents;
		}

		#region Methods
		/// <summary>Whether the target is a station of the menu's kind (tide or current).</summary>
		public override bool IsFor(object target)
		{
			return target is StationInfo && (target is CurrentStationInfo || target is CHSCurrentStationInfo) == mCurrents;
		}

		public override object[] GetParameters(object target, IMapView view)
		{
			return new object[] { ((StationInfo)target).Coordinate, view };
		}
		#endregion
	}
}
