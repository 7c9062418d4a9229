using System;

namespace AlreRo.Common.Interactive.Dialogs.LayoutTools
{
	/// <summary>
	/// Spacing FormLayoutTable keeps between the controls it lays out and around them.
	/// </summary>
	public class FormLayoutOptions
	{
		#region Data Area
		private readonly int mSpacing = 8;
		private readonly int mMargin = 8;
		#endregion

		#region Properties
		/// <summary>
		/// Least gap between two controls of one row.
		/// </summary>
		public int Spacing
		{
			get { return mSpacing; }
		}

		/// <summary>
		/// Room left right of and below the last controls.
		/// </summary>
		public int Margin
		{
			get { return mMargin; }
		}
		#endregion
	}
}
