/*
 * Periodically sends NMEA sentences describing the vessel and its active route leg to an autopilot
 * over the serial listener. Connecting starts a timer and disconnecting stops it; each tick calls
 * BuildSentences, then frames every body and writes it. BuildSentences reads the navigation, GPS,
 * gyro and dead-reckoning components from the ComponentToolbox. It always adds the vessel's own
 * sentences first and adds steering sentences only when there is an active leg to steer. The Add
 * helper drops any type that is not accepted or is ignored.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Threading;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Interactive.GPS;
using AlreRo.Common.Interactive.Navigation;
using AlreRo.Common.Interactive.NMEA;
using AlreRo.Common.Modeling.Orienteering;
using AlreRo.Common.Utility.SerialComm;
using NMEAProtocol = AlreRo.Common.Interactive.GPS.NMEA.Protocol;

namespace AlreRo.Common.Interactive.Autopilot
{
	/// <summary>
	/// The autopilot: while connected, every Interval seconds it is sent the sentences the profile
	/// accepts (and doesn't ignore) — steering to the active route's waypoint (XTE, APB, APA, RMB,
	/// BOD, BWC, BWW, HSC, WCV, AAM, WPL) and the vessel's own data (GLL, RMC, HDT, ZDA) — with the
	/// options' talker id, decimals and north reference (magnetic from the GPS's variation). Without a
	/// route only the vessel's own data go; a dead-reckoned position steers only when allowed.
	/// </summary>
	public class AutopilotManager : TimeOutManager
	{
		#region Fields
		/// <summary>
		/// Read when a connection starts for the timer period, and on every tick for talker id,
		/// decimals, north reference and steering choices.
		/// </summary>
		private Options mOptions = new Options();
		/// <summary>
		/// This list's lock also guards mIgnore and mSendTimer, because the timer thread reads the
		/// lists while other threads change them.
		/// </summary>
		private ArrayList mAccept = new ArrayList();
		private ArrayList mIgnore = new ArrayList();
		private Timer mSendTimer;
		private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;
		#endregion

		public AutopilotManager()
		{
			Listener.Connected += delegate
			{
				lock (mAccept)
					if (mSendTimer == null)
					{
						// Interval is in seconds and is floored at 1 so the timer never fires
						// continuously: an Interval of 0 gives 1000 ms. It is read only here, so a
						// changed interval takes effect on the next connection.
						int ms = Math.Max(1, mOptions.Interval) * 1000;
						mSendTimer = new Timer(new TimerCallback(SendAll), null, ms, ms);
					}
			};
			Listener.Disconnected += delegate
			{
				lock (mAccept)
					if (mSendTimer != null)
					{
						// Disposing stops further ticks, and clearing the field lets the next
						// Connected event create a fresh timer.
						mSendTimer.Dispose();
						mSendTimer = null;
					}
			};
		}

		#region Properties
		public override string Name
		{
			get { return "Autopilot"; }
		}

		protected override SerialOptions PortOptions
		{
			get { return mOptions; }
		}

		public Options Options
		{
			get { return mOptions; }
			set
			{
				mOptions = value;
				// The listener gets the same options so the port settings follow the new instance.
				Listener.Options = value;
			}
		}
		#endregion

		#region Methods
		public void AddToAcceptSentences(string type)
		{
			lock (mAccept)
				if (!mAccept.Contains(type))
					mAccept.Add(type);
		}

		public void AddToIgnoreSentences(string type)
		{
			lock (mAccept)
				if (!mIgnore.Contains(type))
					mIgnore.Add(type);
		}

		/// <summary>Whether the autopilot is sent sentences of the type: accepted and not ignored.</summary>
		public bool IsSent(string type)
		{
			lock (mAccept)
				return mAccept.Contains(type) && !mIgnore.Contains(type);
		}

		public override bool Handles(string type)
		{
			// Incoming sentences are never routed here, since the autopilot only receives.
			return false;
		}

		/// <summary>The autopilot's own sentences aren't used.</summary>
		protected override void ProcessSentence(NMEASentence s)
		{
		}

		private void SendAll(object state)
		{
			try
			{
				// Each body gets its framing and checksum from NMEASentence.Build, and a CRLF ends
				// every line.
				foreach (string body in BuildSentences())
					Listener.Write(NMEASentence.Build(body) + "\r\n");
			}
			catch (Exception e)
			{
				// Errors are logged and swallowed so one failed tick doesn't escape on the timer
				// thread.
				ErrorLog.Add(e, "AutopilotManager.SendAll");
			}
		}

		/// <summary>The sentence bodies (talker id first, no checksum) due now.</summary>
		public ArrayList BuildSentences()
		{
			ArrayList bodies = new ArrayList();
			NavigationControllerManager navigation = ComponentToolbox.GetComponent("NavigationControllerManager") as NavigationControllerManager;
			// Without a valid position the list comes back empty and nothing is sent on this tick.
			if (navigation == null || !navigation.ValidPosition)
				return bodies;
			GPSManager gps = ComponentToolbox.GetComponent("GPSManager") as GPSManager;
			double variation = gps == null ? Double.NaN : gps.MagneticVariation;
			string id = mOptions.TalkerID;
			string dp = "F" + Math.Max(0, mOptions.NumDecimalPlaces);
			Coordinate position = navigation.Position;
			DateTime now = DateTime.UtcNow;
			// Invariant culture keeps '.' as the decimal separator in every field.
			string time = now.ToString("HHmmss.ff", Invariant);
			string lat = NMEAProtocol.FormatDegrees(position.LatitudeD, 2, "N", "S");
			string lon = NMEAProtocol.FormatDegrees(position.LongitudeD, 3, "E", "W");
			Step step = navigation.CurrentStep;
			// The speed's base value is in metres per second, and dividing by MPS_PER_KNOT gives
			// knots. A missing step or missing speed sends 0, as does a missing course.
			double sog = step == null || step.Speed == null ? 0 : step.Speed.BaseValue / Fundamental.Utility.Units.Speed.MPS_PER_KNOT;
			double cog = step == null || step.TrueCourse == null ? 0 : Bearing(step.TrueCourse.ToDegree());

			Add(bodies, "GLL", id + "GLL," + lat + "," + lon + "," + time + ",A,A");
			Add(bodies, "RMC", id + "RMC," + now.ToString("HHmmss", Invariant) + ",A," + lat + "," + lon + "," + sog.ToString("F1", Invariant) + ","
				+ cog.ToString("F1", Invariant) + "," + now.ToString("ddMMyy", Invariant) + "," + Variation(variation) + ",A");
			GyroManager.GyroManager gyro = ComponentToolbox.GetComponent("GyroManager") as GyroManager.GyroManager;
			if (gyro != null && gyro.Heading != null)
				Add(bodies, "HDT", id + "HDT," + gyro.Heading.ToDegree().ToString("F1", Invariant) + ",T");
			Add(bodies, "ZDA", id + "ZDA," + time + "," + now.ToString("dd,MM,yyyy", Invariant) + ",00,00");

			Route route = navigation.ActiveRoute as Route;
			DeadReckoningManager deadReckoning = ComponentToolbox.GetComponent("DeadReckoningManager") as DeadReckoningManager;
			// Steering needs an active leg inside the route. A running dead-reckoning manager
			// blocks steering unless AllowControlByDeadReckoning is set.
			bool steer = route != null && navigation.ActiveLeg < route.Count
				&& (mOptions.AllowControlByDeadReckoning || deadReckoning == null || !deadReckoning.IsActive);
			if (!steer)
				return bodies;

			int leg = navigation.ActiveLeg;
			Waypoint destination = route.GetWaypoint(leg);
			// Leg 0 has no previous waypoint, so the current position serves as the origin there,
			// and also whenever CurrentPositionInsteadOfOrigin is set.
			ICoordinate origin = leg > 0 && !mOptions.CurrentPositionInsteadOfOrigin ? (ICoordinate)route[leg - 1] : position;
			string destID = NMEAProtocol.WaypointName(route.Name, leg);
			string originID = leg > 0 ? NMEAProtocol.WaypointName(route.Name, leg - 1) : "";
			double bod = Bearing(new Coordinate(origin).BearingTo(destination).ToDegree());
			double btw = Bearing(position.BearingTo(destination).ToDegree());
			// Metres are divided by 1852 to give nautical miles, so 3704 m with two decimals is
			// sent as 2.00.
			double range = position.TrueDistanceTo(destination).ToMeter() / 1852.0;
			// Cross-track distance: positive right of the track, where the autopilot steers left.
			double xte = new Coordinate(origin).CrossTrackDistance(destination, position).ToMeter() / 1852.0;
			// A positive cross-track distance steers left and anything else steers right, so an
			// xte of exactly 0 is sent as R.
			string steerTo = xte > 0 ? "L" : "R";
			string xteText = Math.Abs(xte).ToString(dp, Invariant);
			bool arrived = destination.IsArrived(position);
			string circle = arrived ? "A" : "V";
			// This is the speed made good toward the waypoint. For example, sog 6 kn, cog 30 and
			// btw 90 give 6·cos(−60°) = 3.0.
			double vmg = sog * Math.Cos((cog - btw) * Math.PI / 180.0);
			// Magnetic is used only when the option asks for it and the GPS has a variation;
			// otherwise true bearings go out.
			string north = mOptions.NorthType == Options.NorthReference.Magnetic && !Double.IsNaN(variation) ? "M" : "T";
			// The variation is subtracted and the result wrapped, so a bearing of 10 with an
			// easterly variation of 15 becomes 355,M.
			Func<double, string> heading = delegate(double b) { return Bearing(north == "M" ? b - variation : b).ToString("F1", Invariant) + "," + north; };
			string dLat = NMEAProtocol.FormatDegrees(destination.LatitudeD, 2, "N", "S");
			string dLon = NMEAProtocol.FormatDegrees(destination.LongitudeD, 3, "E", "W");

			Add(bodies, "XTE", id + "XTE,A,A," + xteText + "," + steerTo + ",N,A");
			Add(bodies, "APB", id + "APB,A,A," + xteText + "," + steerTo + ",N," + circle + ",V," + heading(bod) + "," + destID + "," + heading(btw) + "," + heading(btw) + ",A");
			Add(bodies, "APA", id + "APA,A,A," + xteText + "," + steerTo + ",N," + circle + ",V," + heading(bod) + "," + destID);
			Add(bodies, "RMB", id + "RMB,A," + xteText + "," + steerTo + "," + originID + "," + destID + "," + dLat + "," + dLon + ","
				+ range.ToString(dp, Invariant) + "," + btw.ToString("F1", Invariant) + "," + vmg.ToString("F1", Invariant) + "," + circle + ",A");
			Add(bodies, "BOD", id + "BOD," + Both(bod, variation) + "," + destID + "," + originID);
			Add(bodies, "BWC", id + "BWC," + time + "," + dLat + "," + dLon + "," + Both(btw, variation) + "," + range.ToString(dp, Invariant) + ",N," + destID + ",A");
			// BWW always measures from the previous waypoint, so it is skipped on leg 0.
			if (leg > 0)
				Add(bodies, "BWW", id + "BWW," + Both(Bearing(route[leg - 1].BearingTo(destination).ToDegree()), variation) + "," + destID + "," + originID);
			Add(bodies, "HSC", id + "HSC," + Both(btw, variation));
			Add(bodies, "WCV", id + "WCV," + vmg.ToString("F1", Invariant) + ",N," + destID + ",A");
			Add(bodies, "AAM", id + "AAM," + circle + ",V," + (destination.ArrivalRadius.ToMeter() / 1852.0).ToString(dp, Invariant) + ",N," + destID);
			Add(bodies, "WPL", id + "WPL," + dLat + "," + dLon + "," + destID);
			return bodies;
		}

		private void Add(ArrayList bodies, string type, string body)
		{
			// The body string is built whether or not its type is sent; this check only decides
			// whether it goes into the list.
			if (IsSent(type))
				bodies.Add(body);
		}

		private static double Bearing(double degrees)
		{
			// C# % keeps the sign of the dividend, so −30 stays −30 here and becomes 330 after the
			// correction. An input of 725 gives 5.
			double b = degrees % 360.0;
			return b < 0 ? b + 360.0 : b;
		}

		/// <summary>"true,T,magnetic,M" (the magnetic part empty without a variation).</summary>
		private static string Both(double trueBearing, double variation)
		{
			return trueBearing.ToString("F1", Invariant) + ",T," + (Double.IsNaN(variation) ? "" : Bearing(trueBearing - variation).ToString("F1", Invariant)) + ",M";
		}

		/// <summary>"d.d,E|W" or ",".</summary>
		private static string Variation(double variation)
		{
			// A westerly (negative) variation of −3.5 gives "3.5,W". An unknown variation leaves
			// both fields empty.
			return Double.IsNaN(variation) ? "," : Math.Abs(variation).ToString("F1", Invariant) + "," + (variation < 0 ? "W" : "E");
		}
		#endregion
	}
}
