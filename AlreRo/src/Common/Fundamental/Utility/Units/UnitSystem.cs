using System;

namespace AlreRo.Common.Fundamental.Utility.Units
{
	/// <summary>
	/// The units and decimals the program shows measures in ("UnitSystem" in the ComponentToolbox),
	/// and the formatting of values for readouts and lists. Kept in the program state; the
	/// profiles set it from profiles.xml.
	/// </summary>
	[Serializable]
	public partial class UnitSystem
	{
		#region Types
		public enum DistanceUnit
		{
			NauticalMiles,
			StatuteMiles,
			Kilometers
		}

		public enum SpeedUnit
		{
			Knots,
			MilesPerHour,
			KilometersPerHour,
			MetersPerSecond
		}
		#endregion

		#region Fields
		private const string STATE_NAME = "UnitSystem";
		private const string NOT_AVAILABLE = "N/A";

		private DistanceUnit mDistanceUnits = DistanceUnit.NauticalMiles;
		private SpeedUnit mSpeedUnits = SpeedUnit.Knots;
		private Length mDistanceThreshold = new Length.Meter(0);
		private int mDecimalPlaces = 2;
		private int mDistanceDecimalPlaces = 2;
		private int mSpeedDecimalPlaces = 1;
		private int mBearingDecimalPlaces = 0;
		private string mDateFormat = "yyyy-MM-dd";
		private string mTimeFormatString = "HH:mm:ss";
		private bool mBiDirectionalDistanceTools;
		#endregion

		/// <summary>
		/// Raised by OnModified after the units were changed.
		/// </summary>
		[field: NonSerialized]
		public event EventHandler Modified;

		#region Properties
		public DistanceUnit DistanceUnits
		{
			get { return mDistanceUnits; }
			set { mDistanceUnits = value; }
		}

		public SpeedUnit SpeedUnits
		{
			get { return mSpeedUnits; }
			set { mSpeedUnits = value; }
		}

		/// <summary>
		/// Distances shorter than this are shown in the short unit (metres or feet).
		/// </summary>
		public Length DistanceThreshold
		{
			get { return mDistanceThreshold; }
			set { mDistanceThreshold = value; }
		}

		/// <summary>
		/// Decimals of values that are no distance, speed or bearing.
		/// </summary>
		public int DecimalPlaces
		{
			get { return mDecimalPlaces; }
			set { mDecimalPlaces = value; }
		}

		public int DistanceDecimalPlaces
		{
			get { return mDistanceDecimalPlaces; }
			set { mDistanceDecimalPlaces = value; }
		}

		public int SpeedDecimalPlaces
		{
			get { return mSpeedDecimalPlaces; }
			set { mSpeedDecimalPlaces = value; }
		}

		public int BearingDecimalPlaces
		{
			get { return mBearingDecimalPlaces; }
			set { mBearingDecimalPlaces = value; }
		}

		public string DateFormat
		{
			get { return mDateFormat; }
			set { mDateFormat = value; }
		}

		public string TimeFormatString
		{
			get { return mTimeFormatString; }
			set { mTimeFormatString = value; }
		}

		/// <summary>
		/// Whether the distance tools show the bearing both ways.
		/// </summary>
		public bool BiDirectionalDistanceTools
		{
			get { return mBiDirectionalDistanceTools; }
			set { mBiDirectionalDistanceTools = value; }
		}
		#endregion

		/// <summary>
		/// The unit system kept in the program state, or the defaults kept there.
		/// </summary>
		public static UnitSystem Load(ProgramState ps)
		{
			UnitSystem units = ps[STATE_NAME] as UnitSystem;
			if (units == null)
			{
				units = new UnitSystem();
				ps[STATE_NAME] = units;
			}
			return units;
		}

		public void OnModified()
		{
			if (Modified != null)
				Modified(this, EventArgs.Empty);
		}

		#region Formatting
		public string FormatObject(object value)
		{
			return FormatObject(value, null, true);
		}

		/// <summary>
		/// The value as a readout shows it: a measure in its optimal unit with the unit system's
		/// decimals (or the item's format), the unit after it when showUnits; a date by the date and
		/// time formats; anything else by the format or as its text. No value gives "N/A".
		/// </summary>
		public string FormatObject(object value, string format, bool showUnits)
		{
			if (value == null)
				return NOT_AVAILABLE;

			Measure measure = value as Measure;
			if (!(measure is null))
			{
				if (measure.IsNaN)
					return NOT_AVAILABLE;
				Measure optimal = measure.GetOptimal();
				string text = optimal.Value.ToString(format != null && format.Length > 0 ? format : "F" + DecimalsOf(optimal));
				if (!showUnits)
					return text;
				return optimal is Angle ? text + optimal.Abbreviation : text + " " + optimal.Abbreviation;
			}

			if (value is DateTime)
				return format != null && format.Length > 0 ? FormatDateTime((DateTime)value, format) : FormatDateTime((DateTime)value);

			IFormattable formattable = value as IFormattable;
			if (formattable != null && format != null && format.Length > 0)
				return formattable.ToString(format, null);
			return value.ToString();
		}

		/// <summary>
		/// The date and time by the date and time formats.
		/// </summary>
		public string FormatDateTime(DateTime value)
		{
			return value.ToString(mDateFormat + " " + mTimeFormatString);
		}

		public string FormatDateTime(DateTime value, string format)
		{
			return value.ToString(format);
		}

		private int DecimalsOf(Measure measure)
		{
			if (measure is Length)
				return mDistanceDecimalPlaces;
			if (measure is Speed)
				return mSpeedDecimalPlaces;
			if (measure is Angle)
				return mBearingDecimalPlaces;
			return mDecimalPlaces;
		}
		#endregion
	}
}
