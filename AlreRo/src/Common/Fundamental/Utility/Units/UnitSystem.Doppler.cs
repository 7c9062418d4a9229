namespace AlreRo.Common.Fundamental.Utility.Units
{
	public partial class UnitSystem
	{
		/// <summary>Units of the slow speeds a Doppler log and the docking cell show.</summary>
		public enum DopplerSpeedUnits
		{
			Knots,
			MetersPerSecond,
			FeetPerSecond
		}

		private int mDopplerSpeedEnum;

		/// <summary>The Doppler speed unit as the profiles store it (a DopplerSpeedUnits number).</summary>
		public int DopplerSpeedEnum
		{
			get { return mDopplerSpeedEnum; }
			set { mDopplerSpeedEnum = value; }
		}
	}
}
