using System;

namespace AlreRo.Common.Modeling.Orienteering
{
	/// <summary>
	/// A position kept in single precision (lists of many positions), in decimal degrees.
	/// </summary>
	[Serializable]
	public struct CoordinateF
	{
		public float Latitude;
		public float Longitude;

		public CoordinateF(double latitudeD, double longitudeD)
		{
			Latitude = (float)latitudeD;
			Longitude = (float)longitudeD;
		}

		public Coordinate Coordinate
		{
			get { return new Coordinate(Latitude, Longitude); }
		}
	}
}
