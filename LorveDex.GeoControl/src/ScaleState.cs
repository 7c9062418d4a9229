namespace LorveDex.GeoControl
{
	/// <summary>
	/// Values 0 to 3 count up implicitly, while 8 is a separate bit, so a state may be tested with
	/// a mask rather than compared for equality.
	/// </summary>
	public enum ScaleState
	{
		GC_NORMAL_SCALE = 0,
		GC_UNDER_SCALE,
		GC_OVER_SCALE,
		// tell application that no data at the current "point"
		// ATTENTION! may be used in certain cases only
		GC_NODATA,
		GC_LARGER_SCALE_AVAILABLE = 8
		// detailed bits see in GWINTERF.H
	};
}
