using System;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Modeling.Weather
{
	/// <summary>
	/// The weather asked for at one position of a loaded GRIB weather (Action.DisplayWeatherDetails
	/// opens the forecast dialog on it).
	/// </summary>
	public class GribWeatherDetailObject
	{
		#region Fields
		private GribWeather mWeather;
		private Coordinate mPosition;
		#endregion

		public GribWeatherDetailObject(GribWeather weather, Coordinate position)
		{
			mWeather = weather;
			mPosition = position;
		}

		#region Properties
		public GribWeather Weather
		{
			get { return mWeather; }
		}

		public Coordinate Position
		{
			get { return mPosition; }
		}
		#endregion
	}
}
