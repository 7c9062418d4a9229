using System;
using System.Collections;
using System.IO;
using System.Xml;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Interactive.Boat;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Navigation
{
	/// <summary>
	/// Chooses where the vessel's position comes from (registered as
	/// "NavigationControllerManager"): the playback controller while a track is played back, else
	/// the real-time one (which dead reckoning also moves). It also holds the route being navigated,
	/// and the table (NavigationControllers.xml in the data folder) naming the manager of each
	/// positioning device.
	/// </summary>
	public class NavigationControllerManager
	{
		#region Fields
		private NavigationController mRealTimeNavigationController = new NavigationController();
		private NavigationController mPlaybackNavigationController = new NavigationController();
		private object mActiveRoute;
		private int mActiveLeg;
		private string mMessageText = "";
		private Recorder mRecorder;
		private Hashtable mPositioningManagers = new Hashtable();
		private Tripometer mTripometer = new Tripometer();
		#endregion

		private const string XML_FILE = "NavigationControllers.xml";

		/// <summary>Raised after a route was activated or abandoned.</summary>
		public event EventHandler ActiveRouteChanged;

		/// <summary>Raised after the vessel's position (of the real-time or playback controller) changed.</summary>
		public event EventHandler PositionChanged;

		/// <summary>Raised with a message the status strip shows for a while.</summary>
		public event EventHandler DisplayMessageText;

		/// <summary>Raised after the manager the real-time position comes from changed.</summary>
		public event NavigationController.ActiveManagerChangedFcn ActiveManagerChanged;

		public NavigationControllerManager()
		{
			mRealTimeNavigationController.PositionChanged += Controller_PositionChanged;
			mPlaybackNavigationController.PositionChanged += Controller_PositionChanged;
		}

		/// <summary>
		/// A manager whose recorder records the real-time controller's positions.
		/// </summary>
		public NavigationControllerManager(Recorder recorder)
			: this()
		{
			mRecorder = recorder;
			mRecorder.Attach(mRealTimeNavigationController);
		}

		#region Properties
		/// <summary>The track recorder (null when the manager has none).</summary>
		public Recorder Recorder
		{
			get { return mRecorder; }
		}

		/// <summary>True while the track is recorded.</summary>
		public bool IsRecording
		{
			get { return mRecorder != null && mRecorder.IsRecording; }
		}

		/// <summary>The track being recorded; null when not recording or before its first position.</summary>
		public Trajectory TrackBeingRecorded
		{
			get { return IsRecording ? mRecorder.Track : null; }
		}

		/// <summary>The controller the GPS devices (and dead reckoning) feed.</summary>
		public NavigationController RealTimeNavigationController
		{
			get { return mRealTimeNavigationController; }
		}

		/// <summary>True while a recorded track is played back.</summary>
		public bool Playback
		{
			get
			{
				PlaybackManager playback = ComponentToolbox.GetComponent("PlaybackManager") as PlaybackManager;
				return playback != null && playback.IsActive;
			}
		}

		/// <summary>The controller the vessel's position comes from now.</summary>
		public NavigationController ActiveNavigationController
		{
			get { return Playback ? mPlaybackNavigationController : mRealTimeNavigationController; }
		}

		public Coordinate Position
		{
			get { return ActiveNavigationController.Position; }
		}

		public bool ValidPosition
		{
			get { return ActiveNavigationController.ValidPosition; }
		}

		public Step CurrentStep
		{
			get { return ActiveNavigationController.CurrentStep; }
		}

		/// <summary>
		/// The vessel's true heading from a heading source (the gyro's, else the GPS's); null in
		/// playback or while no source gave one.
		/// </summary>
		public Fundamental.Utility.Units.Angle Heading
		{
			get
			{
				if (Playback)
					return null;
				GyroManager.GyroManager gyro = ComponentToolbox.GetComponent("GyroManager") as GyroManager.GyroManager;
				if (gyro != null && gyro.Heading != null && !gyro.Heading.IsNaN)
					return gyro.Heading;
				GPS.GPSManager gps = ComponentToolbox.GetComponent("GPSManager") as GPS.GPSManager;
				if (gps != null && gps.Heading != null && !gps.Heading.IsNaN)
					return gps.Heading;
				return null;
			}
		}

		/// <summary>
		/// Where the bow is: the position (the conning position) moved forward by the vessel
		/// model's offset from the bow and sideways by its offset from the centre line, along the
		/// heading (the course without one). The position itself without a direction.
		/// </summary>
		public Coordinate ShipBowCoordinate
		{
			get
			{
				Coordinate position = Position;
				Fundamental.Utility.Units.Angle direction = Heading;
				if (direction == null && CurrentStep != null)
					direction = CurrentStep.TrueCourse;
				GPSShape shape = ActiveNavigationController.Shape;
				if (position == null || direction == null || direction.IsNaN || shape == null)
					return position;
				double forward = shape.ConningOffsetY == null ? 0 : shape.ConningOffsetY.ToMeter();
				double port = shape.ConningOffsetX == null ? 0 : shape.ConningOffsetX.ToMeter();
				double r = direction.ToRadian();
				double north = forward * Math.Cos(r) + port * Math.Sin(r);
				double east = forward * Math.Sin(r) - port * Math.Cos(r);
				double lat = position.LatitudeD + north / Coordinate.EarthRadius * 180.0 / Math.PI;
				double lon = position.LongitudeD + east / (Coordinate.EarthRadius * Math.Cos(position.LatitudeD * Math.PI / 180.0)) * 180.0 / Math.PI;
				return new Coordinate(lat, lon);
			}
		}

		/// <summary>The trip logs of the vessel's way.</summary>
		public Tripometer Tripometer
		{
			get { return mTripometer; }
		}

		/// <summary>The way of trip A.</summary>
		public Length TripLengthA
		{
			get { return mTripometer.TripLengthA; }
			set { mTripometer.TripLengthA = value; }
		}

		/// <summary>The message last given to StartDisplayMessageText.</summary>
		public string MessageText
		{
			get { return mMessageText; }
		}

		/// <summary>True while a route is being navigated.</summary>
		public bool IsConnected
		{
			get { return mActiveRoute != null; }
		}

		public object ActiveRoute
		{
			get { return mActiveRoute; }
		}

		/// <summary>Index of the waypoint the vessel heads for.</summary>
		public int ActiveLeg
		{
			get { return mActiveLeg; }
		}
		#endregion

		#region Methods
		/// <summary>The real-time and the playback controller, once their devices are attached.</summary>
		public void Initialize(NavigationController realTime, NavigationController playback)
		{
			mRealTimeNavigationController.PositionChanged -= Controller_PositionChanged;
			mPlaybackNavigationController.PositionChanged -= Controller_PositionChanged;
			RealTimeNavigationController chooserOwner = mRealTimeNavigationController as RealTimeNavigationController;
			if (chooserOwner != null)
				chooserOwner.PositioningDeviceChooser.ActiveManagerChanged -= new PositioningDeviceChooser.ActiveManagerChangedHandler(Chooser_ActiveManagerChanged);
			chooserOwner = realTime as RealTimeNavigationController;
			if (chooserOwner != null)
				chooserOwner.PositioningDeviceChooser.ActiveManagerChanged += new PositioningDeviceChooser.ActiveManagerChangedHandler(Chooser_ActiveManagerChanged);
			if (mRecorder != null)
			{
				mRecorder.Detach(mRealTimeNavigationController);
				mRecorder.Attach(realTime);
			}
			mRealTimeNavigationController = realTime;
			mPlaybackNavigationController = playback;
			mRealTimeNavigationController.PositionChanged += Controller_PositionChanged;
			mPlaybackNavigationController.PositionChanged += Controller_PositionChanged;
		}

		private void Chooser_ActiveManagerChanged(NavigationManager active)
		{
			if (ActiveManagerChanged != null)
				ActiveManagerChanged(active);
		}

		/// <summary>
		/// Writes the default device table (GPS → GPSManager, AIS → AISManager) to the data folder
		/// unless one is there.
		/// </summary>
		public void WriteDefaultXML()
		{
			string path = Path.Combine(ProductInfo.DataPath, XML_FILE);
			if (File.Exists(path))
				return;
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement("NavigationControllers");
			doc.AppendChild(root);
			foreach (string device in Enum.GetNames(typeof(Option.PositioningDevice)))
			{
				XmlElement element = doc.CreateElement("PositioningDevice");
				element.SetAttribute("Name", device);
				element.SetAttribute("Manager", device + "Manager");
				root.AppendChild(element);
			}
			doc.Save(path);
		}

		/// <summary>
		/// Reads the device table, and starts recording when the recording options say recording
		/// starts with the program.
		/// </summary>
		public void OnLoad(ProgramState ps)
		{
			mPositioningManagers.Clear();
			string path = Path.Combine(ProductInfo.DataPath, XML_FILE);
			try
			{
				if (File.Exists(path))
				{
					XmlDocument doc = new XmlDocument();
					doc.Load(path);
					foreach (XmlElement element in doc.DocumentElement.GetElementsByTagName("PositioningDevice"))
						mPositioningManagers[element.GetAttribute("Name")] = element.GetAttribute("Manager");
				}
			}
			catch (XmlException e)
			{
				ErrorLog.Add(e, "NavigationControllerManager.OnLoad");
			}
			RecordingOptions options = RecordingOptions.OnLoad(ps);
			if (mRecorder != null && options.EnableOnStartup)
			{
				mRecorder.IsRecording = true;
				options.IsRecording = true;
			}
		}

		/// <summary>The registered name of the positioning device's manager; null when the table has none.</summary>
		public string GetPositioningManagerName(string device)
		{
			return mPositioningManagers[device] as string;
		}

		/// <summary>Shows the message on the status strip.</summary>
		public void StartDisplayMessageText(string text)
		{
			mMessageText = text;
			if (DisplayMessageText != null)
				DisplayMessageText(this, EventArgs.Empty);
		}

		private void Controller_PositionChanged(object sender, EventArgs e)
		{
			if (sender != ActiveNavigationController)
				return;
			mTripometer.Add(Position);
			if (PositionChanged != null)
				PositionChanged(this, EventArgs.Empty);
		}

		/// <summary>Navigates the route from the waypoint of the index.</summary>
		public void ActivateRoute(object route, int leg)
		{
			mActiveRoute = route;
			mActiveLeg = leg;
			OnActiveRouteChanged();
		}

		/// <summary>Abandons the route being navigated.</summary>
		public void DeactivateRoute()
		{
			mActiveRoute = null;
			mActiveLeg = 0;
			OnActiveRouteChanged();
		}

		private void OnActiveRouteChanged()
		{
			if (ActiveRouteChanged != null)
				ActiveRouteChanged(this, EventArgs.Empty);
		}
		#endregion
	}
}
