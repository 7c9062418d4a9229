using AlreRo.Common.Fundamental.Utility;

namespace AlreRo.Common.Components.AutoDisplay
{
	/// <summary>The table of a zone's points (column widths kept with the program state).</summary>
	public class ZoneWaypointCollectionControl : WaypointCollectionControl
	{
		#region Fields
		private const string StateName = "ZoneWaypointCollectionControl.Widths";
		private static ProgramState mProgramState;
		private static int[] mWidths;
		#endregion

		protected override int[] Widths
		{
			get { return mWidths; }
			set
			{
				mWidths = value;
				if (mProgramState != null)
					mProgramState[StateName] = value;
			}
		}

		/// <summary>Restores the column widths of the zone tables.</summary>
		public static void OnLoad(ProgramState ps)
		{
			mProgramState = ps;
			mWidths = LoadWidths(ps, StateName);
		}
	}
}
