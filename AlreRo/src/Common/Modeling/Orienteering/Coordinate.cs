using System;
using System.Globalization;
using System.Text.RegularExpressions;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Modeling.Orienteering.MapProjections;

namespace AlreRo.Common.Modeling.Orienteering
{
	/// <summary>
	/// A position on the earth in decimal degrees, with the great-circle bearing and distance to
	/// another, its text form (degrees, minutes and seconds: 47° 36' 12" N, 122° 20' 27" W) and the
	/// parsing of that text. A coordinate made from a view's pixel remembers the view's projection.
	/// </summary>
	[Serializable]
	public class Coordinate : ICoordinate, ICloneable
	{
		#region Fields
		/// <summary>Mean earth radius (IUGG) in metres, for great-circle distances.</summary>
		public const double EarthRadius = 6371008.8;

		private double mLatitude;
		private double mLongitude;
		[NonSerialized]
		private IMapProjection mProjection;

		private static readonly Regex mPartPattern = new Regex(
			@"^\s*(?<sign>[-+])?\s*(?<deg>\d+(?:\.\d+)?)\s*°?\s*(?:(?<min>\d+(?:\.\d+)?)\s*'\s*(?:(?<sec>\d+(?:\.\d+)?)\s*""\s*)?)?(?<hem>[NSEW])?\s*$",
			RegexOptions.IgnoreCase);
		#endregion

		#region Constructors
		public Coordinate(double latitudeD, double longitudeD)
		{
			mLatitude = latitudeD;
			mLongitude = longitudeD;
		}

		public Coordinate(Latitude latitude, Longitude longitude)
			: this(latitude.ToDegree(), longitude.ToDegree())
		{
		}

		public Coordinate(ICoordinate coordinate)
			: this(coordinate.LatitudeD, coordinate.LongitudeD)
		{
		}

		/// <summary>
		/// The position of a Mercator mapping point of the projection's view.
		/// </summary>
		public Coordinate(MappingPoint point, IMapProjection projection)
			: this(Mercator.ToLatitude(point), Mercator.ToLongitude(point))
		{
			mProjection = projection;
		}

		/// <summary>
		/// The position under a pixel of the projection's view.
		/// </summary>
		public Coordinate(float x, float y, IMapProjection projection)
			: this(projection.ToMercatorMappingPoint(x, y), projection)
		{
		}
		#endregion

		#region Properties
		public double LatitudeD
		{
			get { return mLatitude; }
		}

		public double LongitudeD
		{
			get { return mLongitude; }
		}

		public Latitude Latitude
		{
			get { return new Latitude.Degree(mLatitude); }
		}

		public Longitude Longitude
		{
			get { return new Longitude.Degree(mLongitude); }
		}

		/// <summary>
		/// The projection of the view the coordinate belongs to, if any.
		/// </summary>
		public IMapProjection Projection
		{
			get { return mProjection; }
			set { mProjection = value; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// True for a latitude within ±90° and a longitude within ±180°.
		/// </summary>
		public bool IsValid()
		{
			return Math.Abs(mLatitude) <= 90.0 && Math.Abs(mLongitude) <= 180.0;
		}

		public Coordinate GetCoordinate()
		{
			return this;
		}

		public object Clone()
		{
			return MemberwiseClone();
		}

		/// <summary>
		/// The initial great-circle bearing to the other position, from true north, 0° to 360°.
		/// </summary>
		public Angle BearingTo(ICoordinate other)
		{
			double phi1 = mLatitude * Math.PI / 180.0;
			double phi2 = other.LatitudeD * Math.PI / 180.0;
			double dLambda = (other.LongitudeD - mLongitude) * Math.PI / 180.0;
			double y = Math.Sin(dLambda) * Math.Cos(phi2);
			double x = Math.Cos(phi1) * Math.Sin(phi2) - Math.Sin(phi1) * Math.Cos(phi2) * Math.Cos(dLambda);
			double degrees = Math.Atan2(y, x) * 180.0 / Math.PI;
			return new Angle.Degree((degrees + 360.0) % 360.0);
		}

		/// <summary>
		/// The great-circle (haversine) distance to the other position.
		/// </summary>
		public Length TrueDistanceTo(ICoordinate other)
		{
			double phi1 = mLatitude * Math.PI / 180.0;
			double phi2 = other.LatitudeD * Math.PI / 180.0;
			double dPhi = phi2 - phi1;
			double dLambda = (other.LongitudeD - mLongitude) * Math.PI / 180.0;
			double a = Math.Sin(dPhi / 2) * Math.Sin(dPhi / 2)
				+ Math.Cos(phi1) * Math.Cos(phi2) * Math.Sin(dLambda / 2) * Math.Sin(dLambda / 2);
			return new Length.Meter(2 * EarthRadius * Math.Asin(Math.Min(1.0, Math.Sqrt(a))));
		}

		/// <summary>
		/// The distance of the position from the great circle of the track from here to the
		/// destination: positive right of the track, negative left of it.
		/// </summary>
		public Length CrossTrackDistance(ICoordinate destination, ICoordinate position)
		{
			double d13 = TrueDistanceTo(position).ToMeter() / EarthRadius;
			double b = BearingTo(position).ToRadian() - BearingTo(destination).ToRadian();
			return new Length.Meter(Math.Asin(Math.Sin(d13) * Math.Sin(b)) * EarthRadius);
		}
		#endregion

		#region Text
		/// <summary>
		/// Degrees, minutes and whole seconds with the hemisphere: 47° 36' 12" N, 122° 20' 27" W.
		/// </summary>
		public override string ToString()
		{
			return FormatPart(mLatitude, 2, 'N', 'S') + ", " + FormatPart(mLongitude, 3, 'E', 'W');
		}

		private static string FormatPart(double value, int degreeDigits, char positive, char negative)
		{
			long seconds = (long)Math.Round(Math.Abs(value) * 3600.0);
			return String.Format("{0}° {1:00}' {2:00}\" {3}", (seconds / 3600).ToString().PadLeft(degreeDigits, '0'),
				seconds / 60 % 60, seconds % 60, value < 0 && seconds > 0 ? negative : positive);
		}

		/// <summary>
		/// Reads "latitude, longitude", each part in degrees with optional minutes and seconds
		/// (47° 36' 12" N, 47° 36.2' N, 47.6033) and a hemisphere letter or a sign. Throws
		/// FormatException for text that is no valid position.
		/// </summary>
		public static Coordinate Parse(string text)
		{
			string[] parts = text == null ? new string[0] : text.Split(',');
			double lat, lon;
			if (parts.Length != 2 || !TryParsePart(parts[0], 'N', 'S', 90.0, out lat)
				|| !TryParsePart(parts[1], 'E', 'W', 180.0, out lon))
				throw new FormatException("Not a coordinate: " + text);
			return new Coordinate(lat, lon);
		}

		private static bool TryParsePart(string text, char positive, char negative, double limit, out double value)
		{
			value = 0;
			Match m = mPartPattern.Match(text);
			if (!m.Success)
				return false;
			char hem = m.Groups["hem"].Success ? Char.ToUpperInvariant(m.Groups["hem"].Value[0]) : positive;
			if (hem != positive && hem != negative)
				return false;
			double min = m.Groups["min"].Success ? Double.Parse(m.Groups["min"].Value, CultureInfo.InvariantCulture) : 0;
			double sec = m.Groups["sec"].Success ? Double.Parse(m.Groups["sec"].Value, CultureInfo.InvariantCulture) : 0;
			if (min >= 60 || sec >= 60)
				return false;
			value = Double.Parse(m.Groups["deg"].Value, CultureInfo.InvariantCulture) + min / 60.0 + sec / 3600.0;
			if (hem == negative ^ m.Groups["sign"].Value == "-")
				value = -value;
			return Math.Abs(value) <= limit;
		}
		#endregion
	}
}
