using System;
using System.Windows.Forms;

namespace AlreRo.Common.Components.Widgets
{
	/// <summary>
	/// A flat drop-down list for the layout selector bar, as high as its font and item height
	/// make it.
	/// </summary>
	public class ThinComboBox : ComboBox
	{
		public ThinComboBox()
		{
			FlatStyle = FlatStyle.Flat;
		}

		/// <summary>
		/// The height the box takes on screen (a combo box sizes itself to its font).
		/// </summary>
		public int ActualHeight
		{
			get { return Height; }
		}
	}
}
