using System;

namespace AlreRo.Common.Fundamental
{
	/// <summary>
	/// Settings kept out of the options pages; the hidden settings window (Ctrl+Shift+H) sets them
	/// for the running program.
	/// </summary>
	public class HiddenSettings
	{
		#region Properties
		/// <summary>
		/// When set, NMEA sentences are accepted even when their checksum does not match.
		/// </summary>
		public static bool IgnoreNMEAChecksum = false;

		/// <summary>
		/// When set, charts are drawn without the crisp (pixel-snapped) rendering.
		/// </summary>
		public static bool ForceNotCrisp = false;
		#endregion
	}
}
