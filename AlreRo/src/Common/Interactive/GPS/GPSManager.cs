using System;
using System.Collections;
using System.Globalization;
using AlreRo.Common.Fundamental.Collections;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Interactive.Navigation;
using AlreRo.Common.Interactive.NMEA;
using AlreRo.Common.Modeling.Orienteering;
using AlreRo.Common.Utility.SerialComm;

namespace AlreRo.Common.Interactive.GPS
{
	/// <summary>
	/// The GPS: listens on its port and reads the position sentences (RMC, GGA, GLL, VTG, GSA, GSV,
	/// HDT, HDG). A valid fix moves the real-time navigation controller when the GPS is the
	/// primary positioning device and lat/lon processing is on; speed and course come from RMC/VTG
	/// when their processing is on. A lost fix raises InvalidSignal. The protocol (NMEA, Magellan)
	/// writes requests and objects sent to the GPS and handles its own sentences.
	/// </summary>
	public class GPSManager : TimeOutManager, IViewableManager, IPositionFixWarning
	{
		#region Delegates
		public delegate void InvalidSignalFcn();
		public delegate void SatellitesInViewUpdateFcn(HashMap_int_object_ satellites);
		public delegate void SatellitesInUseUpdateFcn(int[] channels);
		public delegate void ProtocolChangeFcn();
		#endregion

		#region Events
		public event InvalidSignalFcn InvalidSignal;
		public event SatellitesInViewUpdateFcn SatellitesInViewUpdate;
		public event SatellitesInUseUpdateFcn SatellitesInUseUpdate;
		public event ProtocolChangeFcn ProtocolChange;
		public event VisibleHandler VisibleEvent;
		public event ModifiedHandler ModifiedEvent;
		#endregion

		#region Fields
		private GPSOptions mOptions = new GPSOptions();
		private NavigationController mNavigationController;
		private bool mIsVisible = true;
		private bool mProcessLatLon = true;
		private bool mProcessSOG = true;
		private bool mProcessCOG = true;
		private Coordinate mPosition;
		private DateTime mTime;
		private Speed mSpeed;
		private Angle mCourse;
		private Angle mHeading;
		private double mMagneticVariation = Double.NaN;
		private FixType mFixType = FixType.typeNoFix;
		private int mSatellitesUsed;
		private double mPDOP = Double.NaN;
		private double mHDOP = Double.NaN;
		private double mVDOP = Double.NaN;
		private HashMap_int_object_ mSatellitesInView = new HashMap_int_object_();
		private HashMap_int_object_ mIncomingSatellites;
		#endregion

		public GPSManager()
		{
			Listener.Protocol = new AlreRo.Common.Interactive.GPS.NMEA.Protocol();
		}

		#region Properties
		public override string Name
		{
			get { return "GPS"; }
		}

		protected override SerialOptions PortOptions
		{
			get { return mOptions; }
		}

		public GPSOptions Options
		{
			get { return mOptions; }
			set
			{
				mOptions = value;
				Listener.Options = value;
			}
		}

		/// <summary>The protocol the GPS talks (its listener's); a change raises ProtocolChange.</summary>
		public IGPSProtocol Protocol
		{
			get { return Listener.Protocol; }
			set
			{
				Listener.Protocol = value;
				if (mOptions != null && value != null)
					mOptions.ProtocolName = value.Name;
				if (ProtocolChange != null)
					ProtocolChange();
			}
		}

		/// <summary>The real-time controller the fixes move.</summary>
		public NavigationController NavigationController
		{
			get { return mNavigationController; }
			set { mNavigationController = value; }
		}

		/// <summary>Whether the GPS vessel is drawn; a change raises VisibleEvent.</summary>
		public bool IsVisible
		{
			get { return mIsVisible; }
			set
			{
				mIsVisible = value;
				if (VisibleEvent != null)
					VisibleEvent(this);
			}
		}

		public bool ProcessLatLon
		{
			get { return mProcessLatLon; }
			set { mProcessLatLon = value; }
		}

		public bool ProcessSOG
		{
			get { return mProcessSOG; }
			set { mProcessSOG = value; }
		}

		public bool ProcessCOG
		{
			get { return mProcessCOG; }
			set { mProcessCOG = value; }
		}

		/// <summary>The last valid position; null before the first fix.</summary>
		public Coordinate Position
		{
			get { return mPosition; }
		}

		/// <summary>UTC time of the last fix.</summary>
		public DateTime Time
		{
			get { return mTime; }
		}

		/// <summary>Speed over ground; null until a sentence gave it.</summary>
		public Speed Speed
		{
			get { return mSpeed; }
		}

		/// <summary>Course over ground (true); null until a sentence gave it.</summary>
		public Angle Course
		{
			get { return mCourse; }
		}

		/// <summary>True heading (HDT, or HDG corrected); null until a sentence gave it.</summary>
		public Angle Heading
		{
			get { return mHeading; }
		}

		/// <summary>Magnetic variation in degrees, east positive (from RMC); NaN until given.</summary>
		public double MagneticVariation
		{
			get { return mMagneticVariation; }
		}

		public int SatellitesUsed
		{
			get { return mSatellitesUsed; }
		}

		public double PDOP
		{
			get { return mPDOP; }
		}

		public double HDOP
		{
			get { return mHDOP; }
		}

		public double VDOP
		{
			get { return mVDOP; }
		}

		public FixType PositionFixType
		{
			get { return mFixType; }
		}

		/// <summary>
		/// Whether the general options make the GPS the primary positioning device (so without
		/// registered options).
		/// </summary>
		public bool PrimaryPositioningDevice
		{
			get
			{
				Option option = ComponentToolbox.GetComponent("GeneralOptions") as Option;
				return option == null || option.PrimaryPositioningDevice == Option.PositioningDevice.GPS;
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Takes the options and the visibility kept in the program state (stored there the first time).
		/// </summary>
		public void OnLoad(ProgramState ps)
		{
			GPSOptions options = ps["GPSOptions"] as GPSOptions;
			if (options == null)
				ps["GPSOptions"] = mOptions;
			else
				Options = options;
			if (mOptions.ProtocolName == "Magellan")
				Listener.Protocol = new AlreRo.Common.Interactive.GPS.Magellan.Protocol();
			if (ps.Contains("GPSManager.Visible"))
				mIsVisible = (bool)ps["GPSManager.Visible"];
			VisibleEvent += delegate(IViewableManager m) { ps["GPSManager.Visible"] = mIsVisible; };
		}

		public HashMap_int_object_ GetSatellitesInView()
		{
			return mSatellitesInView;
		}

		/// <summary>Forgets the dilution-of-precision values (no data or no device).</summary>
		public void ResetDOPValues()
		{
			mPDOP = mHDOP = mVDOP = Double.NaN;
		}

		/// <summary>
		/// Asks the GPS for its objects of the type, when the protocol can; false otherwise.
		/// </summary>
		public bool Request(Type type)
		{
			ProtocolCapabilites cap = type == typeof(Marker) ? ProtocolCapabilites.Markers
				: type == typeof(Route) ? ProtocolCapabilites.Routes
				: type == typeof(Trajectory) ? ProtocolCapabilites.Tracks : ProtocolCapabilites.None;
			if (cap == ProtocolCapabilites.None || (Protocol.ProtocolCapabilites & cap) != cap || !IsConnected)
				return false;
			Protocol.Request(this, type);
			return true;
		}

		/// <summary>Sends a marker or route to the GPS in its protocol.</summary>
		public bool Send(ProjectedShape shape)
		{
			return IsConnected && Protocol.Send(this, shape);
		}

		/// <summary>Writes one sentence (body without "$" and checksum) to the GPS.</summary>
		public bool SendSentence(string body)
		{
			return Listener.Write(NMEASentence.Build(body) + "\r\n");
		}

		public override bool Handles(string type)
		{
			return Array.IndexOf(new string[] { "RMC", "GGA", "GLL", "VTG", "GSA", "GSV" }, type) >= 0;
		}

		protected override void ProcessSentence(NMEASentence s)
		{
			if (Protocol.Process(this, s))
				return;
			switch (s.Type)
			{
				case "RMC":
					if (s[1] != "A")
					{
						SetNoFix();
						break;
					}
					ProcessMotion(s.GetDouble(6), s.GetDouble(7));
					if (!Double.IsNaN(s.GetDouble(9)))
						mMagneticVariation = SignedValue(s, 9, "W");
					SetFix(s.GetDegrees(2, 3), s.GetDegrees(4, 5), s.GetTime(0, ParseDate(s[8])));
					break;
				case "GGA":
					if (s.GetInt(5) <= 0)
					{
						SetNoFix();
						break;
					}
					mSatellitesUsed = s.GetInt(6);
					mHDOP = s.GetDouble(7);
					if (mFixType == FixType.typeNoFix)
						mFixType = FixType.type3D;
					SetFix(s.GetDegrees(1, 2), s.GetDegrees(3, 4), s.GetTime(0, DateTime.UtcNow));
					break;
				case "GLL":
					if (s[5] == "V")
					{
						SetNoFix();
						break;
					}
					SetFix(s.GetDegrees(0, 1), s.GetDegrees(2, 3), s.GetTime(4, DateTime.UtcNow));
					break;
				case "VTG":
					ProcessMotion(s.GetDouble(4), s.GetDouble(0));
					break;
				case "GSA":
					int mode = s.GetInt(1);
					mFixType = mode == 3 ? FixType.type3D : mode == 2 ? FixType.type2D : FixType.typeNoFix;
					ArrayList used = new ArrayList();
					for (int i = 2; i < 14; i++)
						if (s.GetInt(i) > 0)
							used.Add(s.GetInt(i));
					mPDOP = s.GetDouble(14);
					mHDOP = s.GetDouble(15);
					mVDOP = s.GetDouble(16);
					if (SatellitesInUseUpdate != null)
						SatellitesInUseUpdate((int[])used.ToArray(typeof(int)));
					break;
				case "GSV":
					ProcessSatellitesInView(s);
					break;
				case "HDT":
					if (!Double.IsNaN(s.GetDouble(0)))
						mHeading = new Angle.Degree(s.GetDouble(0));
					break;
				case "HDG":
					double heading = s.GetDouble(0);
					if (!Double.IsNaN(heading))
						mHeading = new Angle.Degree(heading + SignedValue(s, 1, "W") + SignedValue(s, 3, "W"));
					break;
			}
		}

		/// <summary>A deviation or variation field with its E/W field; 0 when missing.</summary>
		internal static double SignedValue(NMEASentence s, int i, string negative)
		{
			double v = s.GetDouble(i);
			if (Double.IsNaN(v))
				return 0;
			return s[i + 1] == negative ? -v : v;
		}

		private static DateTime ParseDate(string ddmmyy)
		{
			DateTime date;
			if (DateTime.TryParseExact(ddmmyy, "ddMMyy", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out date))
				return date;
			return DateTime.UtcNow.Date;
		}

		private void ProcessMotion(double knots, double course)
		{
			if (mProcessSOG && !Double.IsNaN(knots))
				mSpeed = new Speed.Knot(knots);
			if (mProcessCOG && !Double.IsNaN(course))
				mCourse = new Angle.Degree(course);
		}

		private void SetFix(double lat, double lon, DateTime? time)
		{
			if (Double.IsNaN(lat) || Double.IsNaN(lon) || Math.Abs(lat) > 90 || Math.Abs(lon) > 180)
				return;
			if (mFixType == FixType.typeNoFix)
				mFixType = FixType.type2D;
			mPosition = new Coordinate(lat, lon);
			mTime = time.HasValue ? time.Value : DateTime.UtcNow;
			if (mProcessLatLon && mNavigationController != null && PrimaryPositioningDevice)
				mNavigationController.SetPosition(mPosition, DateTime.UtcNow, mSpeed, mCourse);
			if (ModifiedEvent != null)
				ModifiedEvent(this, EventArgs.Empty);
		}

		private void SetNoFix()
		{
			bool had = mFixType != FixType.typeNoFix;
			mFixType = FixType.typeNoFix;
			if (had && InvalidSignal != null)
				InvalidSignal();
		}

		/// <summary>
		/// GSV comes in numbered messages of up to four satellites; the set in view is replaced when
		/// the last message of a cycle came.
		/// </summary>
		private void ProcessSatellitesInView(NMEASentence s)
		{
			int total = s.GetInt(0);
			int number = s.GetInt(1);
			if (number == 1 || mIncomingSatellites == null)
				mIncomingSatellites = new HashMap_int_object_();
			for (int i = 3; i < s.Count; i += 4)
			{
				int prn = s.GetInt(i);
				if (prn <= 0)
					continue;
				int snr = s.GetInt(i + 3);
				mIncomingSatellites[prn] = new SatelliteInfo(prn, new Angle.Degree(Math.Max(0, s.GetDouble(i + 1))),
					new Angle.Degree(Math.Max(0, s.GetDouble(i + 2))), Math.Max(0, snr));
			}
			if (number == total)
			{
				mSatellitesInView = mIncomingSatellites;
				mIncomingSatellites = null;
				if (SatellitesInViewUpdate != null)
					SatellitesInViewUpdate(mSatellitesInView);
			}
		}
		#endregion
	}
}
