using System;

namespace AlreRo.Common.Modeling.Orienteering.MapProjections
{
	/// <summary>
	/// A point of the spherical Mercator plane in metres: X east of Greenwich, Y north of the
	/// equator.
	/// </summary>
	[Serializable]
	public struct MappingPoint
	{
		public double X;
		public double Y;

		public MappingPoint(double x, double y)
		{
			X = x;
			Y = y;
		}
	}

	/// <summary>
	/// The spherical Mercator projection the views map positions with (earth radius of WGS 84's
	/// semi-major axis). Latitudes are kept inside ±85.05113°, where the plane is square.
	/// </summary>
	public sealed class Mercator
	{
		#region Fields
		public const double EarthRadius = 6378137.0;
		public const double MaxLatitude = 85.0511287798;
		#endregion

		private Mercator()
		{
		}

		/// <summary>The mapping point of the position in decimal degrees.</summary>
		public static MappingPoint ToMappingPoint(double latitudeD, double longitudeD)
		{
			double lat = Math.Max(-MaxLatitude, Math.Min(MaxLatitude, latitudeD)) * Math.PI / 180.0;
			return new MappingPoint(EarthRadius * longitudeD * Math.PI / 180.0,
				EarthRadius * Math.Log(Math.Tan(Math.PI / 4 + lat / 2)));
		}

		/// <summary>The latitude in decimal degrees of the mapping point.</summary>
		public static double ToLatitude(MappingPoint point)
		{
			return (2 * Math.Atan(Math.Exp(point.Y / EarthRadius)) - Math.PI / 2) * 180.0 / Math.PI;
		}

		/// <summary>The longitude in decimal degrees of the mapping point, within ±180°.</summary>
		public static double ToLongitude(MappingPoint point)
		{
			double lon = point.X / EarthRadius * 180.0 / Math.PI;
			return lon - 360.0 * Math.Floor((lon + 180.0) / 360.0);
		}
	}
}
