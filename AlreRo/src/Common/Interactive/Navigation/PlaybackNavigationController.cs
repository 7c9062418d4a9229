using System;
using AlreRo.Common.Modeling.Orienteering.Alarms;

namespace AlreRo.Common.Interactive.Navigation
{
	/// <summary>
	/// The controller of the played-back (or simulated) vessel; the playback manager moves it.
	/// </summary>
	public class PlaybackNavigationController : NavigationController
	{
		public PlaybackNavigationController(AlarmManager alarmManager)
			: base(alarmManager)
		{
		}
	}
}
