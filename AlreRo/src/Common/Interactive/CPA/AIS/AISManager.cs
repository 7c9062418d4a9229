using System;
using System.Collections;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Interactive.Navigation;
using AlreRo.Common.Interactive.NMEA;
using AlreRo.Common.Interactive.Options;
using AlreRo.Common.Utility.SerialComm;

namespace AlreRo.Common.Interactive.CPA.AIS
{
	/// <summary>
	/// The AIS transponder: listens on its port; its DataHandler decodes the targets (AIVDM) and the
	/// own ship (AIVDO). An own-ship position moves the real-time navigation controller when AIS is
	/// the primary positioning device; HDT/ROT from the transponder give the own ship's heading and
	/// rate of turn (when processed); ALR sentences are the transponder's alarms. Targets not heard
	/// of for TargetTimeOut are dropped; a target moving has the navigation weigh its CPA alarm.
	/// </summary>
	public class AISManager : TimeOutManager, IViewableManager, IPositionFixWarning
	{
		#region Delegates and events
		public delegate void ShipInfoReceivedHandler(ShipStaticAndVoyageRelatedData info);
		public delegate void DeviceAlarmRecievedHandler(string alarm);

		public event DeviceAlarmRecievedHandler DeviceAlarmRecieved;
		public event EventHandler SelectionChanged;
		public event VisibleHandler VisibleEvent;
		#endregion

		#region Fields
		private AISOptions mOptions = new AISOptions();
		private AISDataHandler mDataHandler = new AISDataHandler();
		private ShipStaticAndVoyageRelatedData mOwnShipInfo = new ShipStaticAndVoyageRelatedData(0);
		private NavigationController mNavigationController;
		private ShipInfo mSelectedShip;
		private bool mIsVisible = true;
		private bool mFirstLoad = true;
		private bool mProcessHDG = true;
		private bool mProcessROT = true;
		private Angle mOwnHeading;
		private double mOwnRateOfTurn = Double.NaN;
		private TimeSpan mTargetTimeOut = TimeSpan.FromMinutes(10);
		private ArrayList mAlarmText = new ArrayList();
		#endregion

		public AISManager()
		{
			mDataHandler.OwnShipInfoReceived += new ShipInfoReceivedHandler(DataHandler_OwnShipInfoReceived);
			mDataHandler.OwnShipPositionReceived += new AISDataHandler.OwnShipPositionHandler(DataHandler_OwnShipPositionReceived);
			mDataHandler.SafetyMessageReceived += new AISDataHandler.SafetyMessageHandler(AddAlarmText);
			mDataHandler.TargetUpdated += new AISDataHandler.ShipInfoHandler(DataHandler_TargetUpdated);
		}

		#region Properties
		public override string Name
		{
			get { return "AIS"; }
		}

		protected override SerialOptions PortOptions
		{
			get { return mOptions.AISSerialPortOptions; }
		}

		public AISOptions Options
		{
			get { return mOptions; }
			set
			{
				mOptions = value;
				Listener.Options = value.AISSerialPortOptions;
			}
		}

		public AISDataHandler DataHandler
		{
			get { return mDataHandler; }
		}

		/// <summary>The own ship's static data as the transponder last gave it.</summary>
		public ShipStaticAndVoyageRelatedData OwnShipInfo
		{
			get { return mOwnShipInfo; }
		}

		public NavigationController NavigationController
		{
			get { return mNavigationController; }
			set { mNavigationController = value; }
		}

		/// <summary>The targets heard, in no order.</summary>
		public ShipInfo[] Targets
		{
			get
			{
				lock (mDataHandler.Targets)
				{
					ShipInfo[] ships = new ShipInfo[mDataHandler.Targets.Count];
					mDataHandler.Targets.Values.CopyTo(ships, 0);
					return ships;
				}
			}
		}

		/// <summary>The target the user picked; a change raises SelectionChanged.</summary>
		public ShipInfo SelectedShip
		{
			get { return mSelectedShip; }
			set
			{
				mSelectedShip = value;
				if (SelectionChanged != null)
					SelectionChanged(this, EventArgs.Empty);
			}
		}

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

		/// <summary>Set until the profile first applied the own-ship description setting.</summary>
		public bool FirstLoad
		{
			get { return mFirstLoad; }
			set { mFirstLoad = value; }
		}

		public bool ProcessHDG
		{
			get { return mProcessHDG; }
			set { mProcessHDG = value; }
		}

		public bool ProcessROT
		{
			get { return mProcessROT; }
			set { mProcessROT = value; }
		}

		/// <summary>The own ship's true heading from the transponder plus the AIS gyro offset; null until given.</summary>
		public Angle OwnHeading
		{
			get { return mOwnHeading; }
		}

		/// <summary>Degrees per minute; NaN until given.</summary>
		public double OwnRateOfTurn
		{
			get { return mOwnRateOfTurn; }
		}

		public TimeSpan TargetTimeOut
		{
			get { return mTargetTimeOut; }
			set { mTargetTimeOut = value; }
		}

		public bool PrimaryPositioningDevice
		{
			get
			{
				Option option = ComponentToolbox.GetComponent("GeneralOptions") as Option;
				return option != null && option.PrimaryPositioningDevice == Option.PositioningDevice.AIS;
			}
		}

		public FixType PositionFixType
		{
			get { return mDataHandler.OwnShip.Position == null ? FixType.typeNoFix : FixType.type2D; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// Takes the options kept in the program state (stored there the first time).
		/// </summary>
		public void OnLoad(ProgramState ps)
		{
			AISOptions options = ps["AISOptions"] as AISOptions;
			if (options == null)
				ps["AISOptions"] = mOptions;
			else
				Options = options;
		}

		public ShipInfo GetTarget(int mmsi)
		{
			return mDataHandler.Targets[mmsi] as ShipInfo;
		}

		public override bool Handles(string type)
		{
			return Array.IndexOf(new string[] { "VDM", "VDO", "ALR" }, type) >= 0;
		}

		protected override void ProcessSentence(NMEASentence s)
		{
			switch (s.Type)
			{
				case "VDM":
				case "VDO":
					mDataHandler.MaxTrackPoints = mOptions.NumTrackPoints;
					mDataHandler.Process(s);
					mDataHandler.RemoveTargetsOlderThan(DateTime.UtcNow - mTargetTimeOut);
					if (mSelectedShip != null && GetTarget(mSelectedShip.MMSI) == null)
						SelectedShip = null;
					break;
				case "HDT":
					if (mProcessHDG && !Double.IsNaN(s.GetDouble(0)))
						mOwnHeading = new Angle.Degree(s.GetDouble(0)) + mOptions.AISGyroOffset;
					break;
				case "ROT":
					if (mProcessROT && s[1] == "A")
						mOwnRateOfTurn = s.GetDouble(0);
					break;
				case "ALR":
					// $AIALR,time,alarm id,condition A/V,acknowledged A/V,text
					AddAlarmText(String.Format("{0} {1}: {2}", s[1], s[2] == "A" ? "ALARM" : "normal", s[4]));
					break;
			}
		}

		/// <summary>
		/// Keeps a line of the transponder's alarms or safety messages until taken, and raises
		/// DeviceAlarmRecieved with it.
		/// </summary>
		private void AddAlarmText(string text)
		{
			lock (mAlarmText)
				mAlarmText.Add(text);
			if (DeviceAlarmRecieved != null)
				DeviceAlarmRecieved(text);
		}

		/// <summary>The alarm and safety-message lines not yet cleared, oldest first.</summary>
		public string[] GetAlarmText()
		{
			lock (mAlarmText)
				return (string[])mAlarmText.ToArray(typeof(string));
		}

		public void ClearAlarmText()
		{
			lock (mAlarmText)
				mAlarmText.Clear();
		}

		private void DataHandler_OwnShipInfoReceived(ShipStaticAndVoyageRelatedData info)
		{
			if (mOptions.AISSerialPortOptions.AcceptOwnShipDescriptionMessage)
				mOwnShipInfo = info;
		}

		/// <summary>A target moved: the navigation weighs its CPA alarm.</summary>
		private void DataHandler_TargetUpdated(ShipInfo ship)
		{
			if (mNavigationController != null)
				mNavigationController.CheckCPA(ship);
		}

		private void DataHandler_OwnShipPositionReceived(ShipInfo ownShip)
		{
			if (ownShip.Position != null && mNavigationController != null && PrimaryPositioningDevice)
				mNavigationController.SetPosition(ownShip.Position);
		}
		#endregion
	}
}
