namespace AlreRo.Common.Modeling.Orienteering.Alarms
{
	/// <summary>
	/// What an alarm is about: the kinds the range alarm options switch on and the alarm manager
	/// gives a colour, sound and silenced flag.
	/// </summary>
	public enum AlarmKind
	{
		CPA,
		HDOP,
		XTE,
		Speed,
		Waypoint,
		WheelOver,
		Marker,
		Zone,
		Corridor,
		DeviceTimeout,
		ParallelIndexLine,
		Anchor
	}
}
