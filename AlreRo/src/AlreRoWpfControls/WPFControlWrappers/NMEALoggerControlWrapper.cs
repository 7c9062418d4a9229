using System;
using System.Windows.Forms;

namespace AlreRo.AlreRoWpfControls.WPFControlWrappers
{
	/// <summary>
	/// The layout cell of the NMEA logger. The saved-data type bindings name it only for its
	/// assembly (the WPF control wrappers); the logger window itself is Components.Widgets.NMEADump.
	/// </summary>
	public class NMEALoggerControlWrapper : Panel
	{
	}
}
