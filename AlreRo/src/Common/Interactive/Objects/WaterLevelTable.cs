using System;
using System.Collections;
using AlreRo.Common.Fundamental.Utility;

namespace AlreRo.Common.Interactive.Objects
{
	/// <summary>
	/// The water levels entered for tide stations (station id → level above chart datum in
	/// metres), kept with the program state; Operative loads it at the start.
	/// </summary>
	public class WaterLevelTable
	{
		#region Fields
		private static Hashtable mLevels = new Hashtable();
		#endregion

		/// <summary>The levels by station id.</summary>
		public static Hashtable Levels
		{
			get { return mLevels; }
		}

		/// <summary>Takes the table kept in the program state (a new one the first time).</summary>
		public static void OnLoad(ProgramState ps)
		{
			if (!ps.Contains("WaterLevelTable"))
				ps["WaterLevelTable"] = new Hashtable();
			mLevels = (Hashtable)ps["WaterLevelTable"];
		}
	}
}
