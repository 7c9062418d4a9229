using System;
using System.Collections;
using System.Drawing;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Interactive.Navigation;
using AlreRo.Common.Modeling.Managers;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.CPA.AIS
{
	/// <summary>
	/// An AIS target: its MMSI, last reported position, speed and course over ground, heading, rate
	/// of turn and navigational status, the past positions drawn behind it, and its static data once
	/// received. It is selectable, so the quick info (Action.ShowQuickInfo) shows it.
	/// </summary>
	public class ShipInfo : ISelectable
	{
		#region Fields
		private int mMMSI;
		private bool mIsClassB;
		private Coordinate mPosition;
		private Speed mSOG;
		private Angle mCOG;
		private Angle mHeading;
		private double mRateOfTurn = Double.NaN;
		private int mNavigationStatus = 15;
		private DateTime mLastUpdate;
		private ArrayList mTrack = new ArrayList();
		private ShipStaticAndVoyageRelatedData mStaticData;
		private bool mIsSelected;
		private bool mIsVisible = true;
		private bool mIsLocked;
		private static Color[] mMeetingPlaceColors = new Color[] { Color.Magenta };
		#endregion

		public ShipInfo(int mmsi)
		{
			mMMSI = mmsi;
		}

		#region Properties
		public int MMSI { get { return mMMSI; } }
		public bool IsClassB { get { return mIsClassB; } set { mIsClassB = value; } }
		/// <summary>Null until a position report came (or while the ship reports none).</summary>
		public Coordinate Position { get { return mPosition; } }
		/// <summary>Null when not available.</summary>
		public Speed SOG { get { return mSOG; } set { mSOG = value; } }
		/// <summary>Null when not available.</summary>
		public Angle COG { get { return mCOG; } set { mCOG = value; } }
		/// <summary>True heading; null when not available.</summary>
		public Angle Heading { get { return mHeading; } set { mHeading = value; } }
		/// <summary>Degrees per minute (positive to starboard); NaN when not available.</summary>
		public double RateOfTurn { get { return mRateOfTurn; } set { mRateOfTurn = value; } }
		/// <summary>0 under way using engine, 1 at anchor, 5 moored … 15 not defined.</summary>
		public int NavigationStatus { get { return mNavigationStatus; } set { mNavigationStatus = value; } }
		/// <summary>UTC time of the last report.</summary>
		public DateTime LastUpdate { get { return mLastUpdate; } set { mLastUpdate = value; } }
		/// <summary>Past positions, oldest first.</summary>
		public ArrayList Track { get { return mTrack; } }
		public ShipStaticAndVoyageRelatedData StaticData { get { return mStaticData; } set { mStaticData = value; } }

		/// <summary>The ship's name once its static data came, else its MMSI.</summary>
		public string Name
		{
			get
			{
				if (mStaticData != null && mStaticData.Name != null && mStaticData.Name.Length > 0)
					return mStaticData.Name;
				return mMMSI.ToString();
			}
			set
			{
				if (mStaticData == null)
					mStaticData = new ShipStaticAndVoyageRelatedData(mMMSI);
				mStaticData.Name = value;
			}
		}

		public bool IsSelected { get { return mIsSelected; } set { mIsSelected = value; } }
		public bool IsVisible { get { return mIsVisible; } set { mIsVisible = value; } }
		public bool IsLocked { get { return mIsLocked; } set { mIsLocked = value; } }

		/// <summary>Raised after the ship moved.</summary>
		public event EventHandler ModifiedEvent;

		/// <summary>
		/// Where and when the own ship (the navigation's last step) meets this ship; null while
		/// they are not closing.
		/// </summary>
		public MeetingPlace MeetingPlace
		{
			get
			{
				NavigationControllerManager navigation = ComponentToolbox.GetComponent("NavigationControllerManager") as NavigationControllerManager;
				return navigation == null ? null : MeetingPlace.Find(navigation.CurrentStep, this);
			}
		}

		/// <summary>The closest point of approach with the own ship; null while they are not closing.</summary>
		public Length CPA
		{
			get
			{
				MeetingPlace place = MeetingPlace;
				return place == null ? null : place.Distance;
			}
		}

		/// <summary>The time to the closest point of approach; null while they are not closing.</summary>
		public Time TCPA
		{
			get
			{
				MeetingPlace place = MeetingPlace;
				return place == null ? null : new Time.Second((place.Time - DateTime.UtcNow).TotalSeconds);
			}
		}
		#endregion

		/// <summary>
		/// Moves the target; the position before is kept in the track (at most maxTrackPoints).
		/// </summary>
		public void SetPosition(Coordinate position, int maxTrackPoints)
		{
			if (mPosition != null)
			{
				mTrack.Add(mPosition);
				while (mTrack.Count > Math.Max(0, maxTrackPoints))
					mTrack.RemoveAt(0);
			}
			mPosition = position;
			if (ModifiedEvent != null)
				ModifiedEvent(this, EventArgs.Empty);
		}

		/// <summary>
		/// Sets the colours the targets' meeting places are drawn in, told apart by MMSI.
		/// </summary>
		public static void InitializeMeetingPlaceColors()
		{
			mMeetingPlaceColors = new Color[] { Color.Magenta, Color.DarkOrange, Color.DeepSkyBlue, Color.LimeGreen, Color.Red, Color.Gold, Color.BlueViolet, Color.Teal };
		}

		/// <summary>The colour of the ship's meeting place.</summary>
		public static Color GetMeetingPlaceColor(ShipInfo ship)
		{
			return mMeetingPlaceColors[(ship.MMSI & int.MaxValue) % mMeetingPlaceColors.Length];
		}
	}
}
