using System;
using System.Collections;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Interactive.CPA.AIS;
using AlreRo.Common.Interactive.Navigation;
using AlreRo.Common.Interactive.NMEA;
using AlreRo.Common.Modeling.Orienteering;
using AlreRo.Common.Utility.SerialComm;

namespace AlreRo.Common.Interactive.CPA.ARPA
{
	/// <summary>
	/// The radar's tracked targets (ARPA): listens on its port for TTM (target number, range and
	/// bearing from the own ship, speed, course, name, status) and TLL (target number, position,
	/// name, status). A target is kept like an AIS target, under its number, until the radar
	/// reports it lost (status L). Each report raises TargetUpdated.
	/// </summary>
	public class ARPAManager : TimeOutManager
	{
		#region Events
		public event EventHandler TargetUpdated;
		#endregion

		#region Fields
		private ARPAOptions mOptions = new ARPAOptions();
		private Hashtable mTargets = new Hashtable();
		#endregion

		#region Properties
		public override string Name
		{
			get { return "ARPA"; }
		}

		/// <summary>The radar's port (the profile's ARPA settings).</summary>
		protected override SerialOptions PortOptions
		{
			get { return mOptions.SerialPortOptions; }
		}

		/// <summary>The ARPA device's options (its port).</summary>
		public ARPAOptions Options
		{
			get { return mOptions; }
		}

		/// <summary>The tracked targets, in no order.</summary>
		public ShipInfo[] Targets
		{
			get
			{
				lock (mTargets)
				{
					ShipInfo[] targets = new ShipInfo[mTargets.Count];
					mTargets.Values.CopyTo(targets, 0);
					return targets;
				}
			}
		}
		#endregion

		#region Methods
		/// <summary>The target of that number; null when not tracked.</summary>
		public ShipInfo GetTarget(int number)
		{
			lock (mTargets)
				return mTargets[number] as ShipInfo;
		}

		public override bool Handles(string type)
		{
			return type == "TTM" || type == "TLL";
		}

		protected override void ProcessSentence(NMEASentence s)
		{
			int number = s.GetInt(0);
			string name, status;
			Coordinate position = null;
			Speed speed = null;
			Angle course = null;
			if (s.Type == "TTM")
			{
				name = s[10];
				status = s[11];
				NavigationControllerManager navigation = ComponentToolbox.GetComponent("NavigationControllerManager") as NavigationControllerManager;
				double range = ToMetres(s.GetDouble(1), s[9]);
				double bearing = s.GetDouble(2);
				if (navigation != null && navigation.ValidPosition && !Double.IsNaN(range) && !Double.IsNaN(bearing))
				{
					if (s[3] == "R")
					{
						Step own = navigation.CurrentStep;
						bearing += own == null || own.TrueCourse == null ? 0 : own.TrueCourse.ToDegree();
					}
					position = Offset(navigation.Position, bearing, range);
				}
				double metresAnHour = ToMetres(s.GetDouble(4), s[9]);
				if (!Double.IsNaN(metresAnHour))
					speed = new Speed.MeterPerSecond(metresAnHour / 3600.0);
				if (!Double.IsNaN(s.GetDouble(5)))
					course = new Angle.Degree(s.GetDouble(5));
			}
			else
			{
				name = s[5];
				status = s[7];
				double lat = s.GetDegrees(1, 2), lon = s.GetDegrees(3, 4);
				if (!Double.IsNaN(lat) && !Double.IsNaN(lon))
					position = new Coordinate(lat, lon);
			}
			lock (mTargets)
			{
				if (status == "L")
				{
					mTargets.Remove(number);
				}
				else
				{
					ShipInfo target = mTargets[number] as ShipInfo;
					if (target == null)
						mTargets[number] = target = new ShipInfo(number);
					if (name != null && name.Length > 0)
					{
						target.StaticData = new ShipStaticAndVoyageRelatedData(number);
						target.StaticData.Name = name;
					}
					if (position != null)
						target.SetPosition(position, 0);
					if (speed != null)
						target.SOG = speed;
					if (course != null)
						target.COG = course;
					target.LastUpdate = DateTime.UtcNow;
				}
			}
			if (TargetUpdated != null)
				TargetUpdated(this, EventArgs.Empty);
		}

		/// <summary>A TTM distance (or a speed an hour) in metres: K kilometres, S statute miles, else nautical miles.</summary>
		private static double ToMetres(double value, string units)
		{
			return value * (units == "K" ? 1000.0 : units == "S" ? 1609.344 : 1852.0);
		}

		/// <summary>The position at the true bearing (degrees) and distance (metres) from the origin.</summary>
		private static Coordinate Offset(Coordinate origin, double bearing, double metres)
		{
			double metresPerDegree = Coordinate.EarthRadius * Math.PI / 180.0;
			double radians = bearing * Math.PI / 180.0;
			double lat = origin.LatitudeD + metres * Math.Cos(radians) / metresPerDegree;
			return new Coordinate(lat, origin.LongitudeD + metres * Math.Sin(radians) / (metresPerDegree * Math.Cos(origin.LatitudeD * Math.PI / 180.0)));
		}
		#endregion
	}
}
