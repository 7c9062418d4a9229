using System;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.AlreRoWpfControls.WPFControls
{
	/// <summary>
	/// Sets the offset of one section of a corridor (section 0 runs from its first point to its
	/// second).
	/// </summary>
	public class CorridorOffsetDialog : LengthDialog
	{
		public CorridorOffsetDialog(Corridor corridor, int section)
			: base("Section " + (section + 1) + " Offset", "Offset of section " + (section + 1) + " of " + corridor.Name,
				corridor, corridor.GetSectionOffset(section), delegate(Length offset) { corridor.SetSectionOffset(section, offset); })
		{
		}
	}
}
