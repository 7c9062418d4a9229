namespace AlreRo.Common.Modeling.Orienteering.Alarms
{
	/// <summary>
	/// When an arrival alarm (waypoint, wheel-over point, anchor) goes off: on entering its radius,
	/// or on leaving it (the anchor alarm).
	/// </summary>
	public enum AlarmTrigger
	{
		Entry,
		Exit
	}
}
