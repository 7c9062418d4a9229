using System;

namespace AlreRo.Common.Interactive.Options
{
	/// <summary>
	/// The options of the automatic meeting place (registered as "AutoMeetingPlaceOptions" at start).
	/// </summary>
	[Serializable]
	public class AutoMeetingPlaceOptions
	{
	}
}
