using System;
using System.Windows.Forms;

namespace AlreRo.AlreRoWpfControls.WPFControlWrappers
{
	/// <summary>
	/// The layout cell of the wheelhouse rate-of-turn display, part of the ROT module. The
	/// saved-data type bindings name it only for its assembly, when the product has that module.
	/// </summary>
	public class WheelHouseROTWrapper : Panel
	{
	}
}
