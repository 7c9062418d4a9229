using System;
using AlreRo.Common.Utility.SerialComm;

namespace AlreRo.Common.Interactive.WindInstrument
{
	/// <summary>
	/// The anemometer's port, whether true wind is worked out from apparent wind and the boat's motion,
	/// and the filter that smooths the wind angle.
	/// </summary>
	[Serializable]
	public class WindInstrumentOptions : SerialOptions
	{
		#region Types
		/// <summary>
		/// Smooths the wind angle over SampleSize readings: a change below MinChanged degrees is
		/// ignored, one above MaxChanged degrees restarts the average.
		/// </summary>
		[Serializable]
		public class AngleFilter
		{
			public bool Enabled;
			public double MinChanged = 2;
			public double MaxChanged = 45;
			public int SampleSize = 5;
		}
		#endregion

		#region Fields
		private bool mCalculateTrueWind = true;
		private AngleFilter mFilter = new AngleFilter();
		#endregion

		#region Properties
		public bool CalculateTrueWind
		{
			get { return mCalculateTrueWind; }
			set { mCalculateTrueWind = value; }
		}

		public AngleFilter Filter
		{
			get { return mFilter; }
			set { mFilter = value; }
		}
		#endregion
	}
}
