using System;

namespace AlreRo.Common.Fundamental.Utility.Units
{
	/// <summary>
	/// The unit system's part the profiles keep (the UnitOptions table): the unit of each kind of
	/// value, the position format and how time intervals are shown. Each unit is stored as the
	/// number of its enum member, so the members keep their order.
	/// </summary>
	public partial class UnitSystem
	{
		#region Types
		/// <summary>The north bearings are measured from.</summary>
		public enum BearingUnit
		{
			True,
			Magnetic
		}

		public enum BoatDimensionUnit
		{
			Meters,
			Feet
		}

		public enum CoordinateUnit
		{
			LatLong,
			UTM
		}

		public enum DepthUnit
		{
			Meters,
			Feet,
			Fathoms
		}

		public enum ElevationUnit
		{
			Meters,
			Feet
		}

		public enum FuelRateUnit
		{
			LitersPerHour,
			GallonsPerHour
		}

		public enum AngularUnit
		{
			Degrees,
			Radians
		}

		public enum FuelUnit
		{
			Liters,
			Gallons
		}

		/// <summary>Units of a rate of turn; the first is the default the profiles reset to.</summary>
		public enum TurnRateUnit
		{
			DegreesPerMinute,
			DegreesPerSecond
		}

		/// <summary>Units of the cross-track error.</summary>
		public enum XTEUnit
		{
			NauticalMiles,
			Meters,
			Feet
		}

		public enum TimeIntervalUnit
		{
			Hours,
			Minutes,
			Seconds
		}

		public enum TemperatureUnit
		{
			Celsius,
			Fahrenheit
		}
		#endregion

		#region Fields
		/// <summary>
		/// The position formats this build shows (D degrees, M minutes, S seconds, H the
		/// hemisphere); a profile's format not among them is replaced by the eleventh, the form
		/// Coordinate's text has.
		/// </summary>
		private static readonly string[] sLatLongFormats = new string[]
		{
			"DD.DDDD°", "DD.DDDDD°", "DD.DDDD° H", "DD.DDDDD° H",
			"DD° MM.M'", "DD° MM.MM'", "DD° MM.M' H", "DD° MM.MM' H",
			"DD° MM' SS\"", "DD° MM.MMM' H", "DD° MM' SS\" H", "DD° MM' SS.S\" H"
		};

		private BearingUnit mBearingUnits = BearingUnit.True;
		private BoatDimensionUnit mBoatDimensionUnits = BoatDimensionUnit.Meters;
		private CoordinateUnit mCoordinateUnits = CoordinateUnit.LatLong;
		private DepthUnit mDepthUnits = DepthUnit.Meters;
		private ElevationUnit mElevationUnits = ElevationUnit.Meters;
		private FuelRateUnit mFuelRateUnits = FuelRateUnit.LitersPerHour;
		private AngularUnit mAngularUnits = AngularUnit.Degrees;
		private FuelUnit mFuelUnits = FuelUnit.Liters;
		private TurnRateUnit mTurnRateUnits = TurnRateUnit.DegreesPerMinute;
		private XTEUnit mXTEUnits = XTEUnit.NauticalMiles;
		private TimeIntervalUnit mTimeIntervalUnits = TimeIntervalUnit.Hours;
		private TemperatureUnit mTemperatureUnits = TemperatureUnit.Celsius;
		private int mXTEDecimalPlaces = 2;
		private string mLatLongFormatString = sLatLongFormats[10];
		private bool mShowDaysInTimeInterval = true;
		private bool mShowSecondsInTimeInterval;
		#endregion

		#region Properties
		public BearingUnit BearingUnits
		{
			get { return mBearingUnits; }
			set { mBearingUnits = value; }
		}

		public BoatDimensionUnit BoatDimensionUnits
		{
			get { return mBoatDimensionUnits; }
			set { mBoatDimensionUnits = value; }
		}

		public CoordinateUnit CoordinateUnits
		{
			get { return mCoordinateUnits; }
			set { mCoordinateUnits = value; }
		}

		public DepthUnit DepthUnits
		{
			get { return mDepthUnits; }
			set { mDepthUnits = value; }
		}

		public ElevationUnit ElevationUnits
		{
			get { return mElevationUnits; }
			set { mElevationUnits = value; }
		}

		public FuelRateUnit FuelRateUnits
		{
			get { return mFuelRateUnits; }
			set { mFuelRateUnits = value; }
		}

		public AngularUnit AngularUnits
		{
			get { return mAngularUnits; }
			set { mAngularUnits = value; }
		}

		public FuelUnit FuelUnits
		{
			get { return mFuelUnits; }
			set { mFuelUnits = value; }
		}

		public TurnRateUnit TurnRateUnits
		{
			get { return mTurnRateUnits; }
			set { mTurnRateUnits = value; }
		}

		public XTEUnit XTEUnits
		{
			get { return mXTEUnits; }
			set { mXTEUnits = value; }
		}

		public int XTEDecimalPlaces
		{
			get { return mXTEDecimalPlaces; }
			set { mXTEDecimalPlaces = value; }
		}

		public TimeIntervalUnit TimeIntervalUnits
		{
			get { return mTimeIntervalUnits; }
			set { mTimeIntervalUnits = value; }
		}

		public TemperatureUnit TemperatureUnits
		{
			get { return mTemperatureUnits; }
			set { mTemperatureUnits = value; }
		}

		/// <summary>
		/// The position formats this build supports, in their fixed order.
		/// </summary>
		public string[] LatLongFormats
		{
			get { return sLatLongFormats; }
		}

		/// <summary>
		/// The position format in use, one of LatLongFormats.
		/// </summary>
		public string LatLongFormatString
		{
			get { return mLatLongFormatString; }
			set { mLatLongFormatString = value; }
		}

		public bool ShowDaysInTimeInterval
		{
			get { return mShowDaysInTimeInterval; }
			set { mShowDaysInTimeInterval = value; }
		}

		public bool ShowSecondsInTimeInterval
		{
			get { return mShowSecondsInTimeInterval; }
			set { mShowSecondsInTimeInterval = value; }
		}
		#endregion
	}
}
