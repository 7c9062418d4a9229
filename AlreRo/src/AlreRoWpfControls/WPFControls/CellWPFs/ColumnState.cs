using System;

namespace AlreRo.AlreRoWpfControls.WPFControls.CellWPFs
{
	/// <summary>
	/// The state of one column of the AIS target list as the profile keeps it: its header text,
	/// its place among all columns (visible first), its width and whether it is shown.
	/// </summary>
	public class ColumnState
	{
		public string mHeader;
		public int mIndex;
		public double mWidth;
		public bool mVisible;
	}
}
