namespace LorveDex.GeoControl
{
	/// <summary>
	/// Codes arrive as raw integers in the Notify event; the meaning of wParam depends on the code.
	/// </summary>
	public enum NotifyCode
	{
		GC_NOTIFY_RADAR_NEW_FRAME = 0,
		GC_NOTIFY_VIEW_CHANGED = 1,
		GC_NOTIFY_SELFDRAW_AFTER_XCANVAS = 2,
		// special notification for OverviewMap control,
		// "wParam" is the overview rectangle on entire ocean in lat/lon in the form of _RECT
		GC_NOTIFY_OVERVIEW_GEORECT = 3,
		// special notification for changing the state of own ship
		// (captured, released, changed);
		// "wParam" is the state: TRUE for captured, FALSE for released
		GC_NOTIFY_VESSEL_STATE_CHANGED = 4
	};
}
