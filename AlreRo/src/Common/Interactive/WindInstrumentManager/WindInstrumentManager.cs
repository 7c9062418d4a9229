using System;
using System.Collections;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Interactive.GPS;
using AlreRo.Common.Interactive.NMEA;
using AlreRo.Common.Interactive.WindInstrument;
using AlreRo.Common.Utility.SerialComm;

namespace AlreRo.Common.Interactive.WindInstrumentManager
{
	/// <summary>
	/// The anemometer: listens on its port for the wind (MWV: angle off the bow, relative or true,
	/// and speed in knots, km/h or m/s). The apparent wind angle is smoothed by the options' filter;
	/// when true wind is to be calculated it is worked out from the apparent wind and the GPS's
	/// speed and course with the heading taken as the course. Each reading raises WindChanged.
	/// </summary>
	public class WindInstrumentManager : TimeOutManager
	{
		#region Events
		public event EventHandler WindChanged;
		#endregion

		#region Fields
		private WindInstrumentOptions mWindInstrumentOptions = new WindInstrumentOptions();
		private ArrayList mSamples = new ArrayList();
		private Angle mApparentAngle;
		private Speed mApparentSpeed;
		private Angle mTrueAngle;
		private Speed mTrueSpeed;
		#endregion

		#region Properties
		public override string Name
		{
			get { return "Anemometer"; }
		}

		protected override SerialOptions PortOptions
		{
			get { return mWindInstrumentOptions; }
		}

		public WindInstrumentOptions WindInstrumentOptions
		{
			get { return mWindInstrumentOptions; }
			set
			{
				mWindInstrumentOptions = value;
				Listener.Options = value;
			}
		}

		/// <summary>Apparent wind angle off the bow (0–360, clockwise); null until given.</summary>
		public Angle ApparentAngle { get { return mApparentAngle; } }
		public Speed ApparentSpeed { get { return mApparentSpeed; } }
		/// <summary>True wind angle off the bow; null until given or worked out.</summary>
		public Angle TrueAngle { get { return mTrueAngle; } }
		public Speed TrueSpeed { get { return mTrueSpeed; } }
		#endregion

		#region Methods
		public override bool Handles(string type)
		{
			return Array.IndexOf(new string[] { "MWV" }, type) >= 0;
		}

		protected override void ProcessSentence(NMEASentence s)
		{
			if (s.Type != "MWV" || s[4] != "A")
				return;
			double angle = s.GetDouble(0);
			double speed = s.GetDouble(2);
			if (Double.IsNaN(angle) || Double.IsNaN(speed))
				return;
			Speed windSpeed = s[3] == "K" ? (Speed)new Speed.KilometerPerHour(speed) : s[3] == "M" ? (Speed)new Speed.MeterPerSecond(speed) : new Speed.Knot(speed);
			if (s[1] == "T")
			{
				mTrueAngle = new Angle.Degree(angle);
				mTrueSpeed = windSpeed;
			}
			else
			{
				mApparentAngle = new Angle.Degree(Filter(angle));
				mApparentSpeed = windSpeed;
				if (mWindInstrumentOptions.CalculateTrueWind)
					CalculateTrueWind();
			}
			if (WindChanged != null)
				WindChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// The filter's mean of the last SampleSize angles (taken across north); a change below
		/// MinChanged keeps the angle shown, one above MaxChanged starts the mean again.
		/// </summary>
		private double Filter(double angle)
		{
			WindInstrumentOptions.AngleFilter filter = mWindInstrumentOptions.Filter;
			if (filter == null || !filter.Enabled)
				return angle;
			double shown = mApparentAngle == null ? angle : mApparentAngle.ToDegree();
			double change = Math.Abs(((angle - shown) % 360 + 540) % 360 - 180);
			if (change > filter.MaxChanged)
				mSamples.Clear();
			mSamples.Add(angle);
			while (mSamples.Count > Math.Max(1, filter.SampleSize))
				mSamples.RemoveAt(0);
			double x = 0, y = 0;
			foreach (double a in mSamples)
			{
				x += Math.Cos(a * Math.PI / 180);
				y += Math.Sin(a * Math.PI / 180);
			}
			double mean = (Math.Atan2(y, x) * 180 / Math.PI + 360) % 360;
			if (mApparentAngle != null && mSamples.Count > 1 && Math.Abs(((mean - shown) % 360 + 540) % 360 - 180) < filter.MinChanged)
				return shown;
			return mean;
		}

		/// <summary>
		/// True wind = apparent wind less the boat's own motion (the GPS's speed over ground, dead
		/// ahead); without a GPS speed the true wind is the apparent one.
		/// </summary>
		private void CalculateTrueWind()
		{
			GPSManager gps = ComponentToolbox.GetComponent("GPSManager") as GPSManager;
			double boat = gps == null || gps.Speed == null ? 0 : gps.Speed.BaseValue;
			double a = mApparentAngle.ToRadian();
			double aws = mApparentSpeed.BaseValue;
			double x = aws * Math.Cos(a) - boat;
			double y = aws * Math.Sin(a);
			mTrueSpeed = new Speed.MeterPerSecond(Math.Sqrt(x * x + y * y));
			mTrueAngle = new Angle.Degree((Math.Atan2(y, x) * 180 / Math.PI + 360) % 360);
		}
		#endregion
	}
}
