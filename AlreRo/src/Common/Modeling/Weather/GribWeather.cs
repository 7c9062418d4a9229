using System;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Modeling.Weather
{
	/// <summary>
	/// A GRIB weather file loaded into the program: shown on the charts as the outline of its grid.
	/// </summary>
	[Serializable]
	public class GribWeather : ProjectedShape
	{
		#region Fields
		private string mFileName = "";
		private int mMessages;
		#endregion

		#region Properties
		/// <summary>The full path of the GRIB file.</summary>
		public string FileName
		{
			get { return mFileName; }
			set { mFileName = value; }
		}

		/// <summary>The number of GRIB messages (fields and forecast times) in the file.</summary>
		public int Messages
		{
			get { return mMessages; }
			set { mMessages = value; }
		}
		#endregion
	}
}
