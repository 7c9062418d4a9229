namespace LorveDex.GeoControl
{
	/// <summary>
	/// The display category a map view shows (ICMapCM93Manager.PutDisplay and GetDisplay; the
	/// DisplayTypeChanged event carries it as a raw int). The engine's codes are passed through
	/// unchanged; a custom display is named by the customName that goes with it.
	/// </summary>
	public enum DisplayType
	{
	}
}
