using System;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Interactive.GPS;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Navigation
{
	/// <summary>
	/// The navigation readouts a layout's text cells show. Position, speed and course come from
	/// the active navigation controller (real time or playback), heading and DOP values from the
	/// GPS; no value gives null ("N/A"). DisplayUpdate tells the cells to read again: it is raised
	/// on every new position and by InvokeDisplayUpdate.
	/// </summary>
	[TextBinder("Text.Latitude", Accessor = "Latitude", Triggers = "DisplayUpdate", DefaultTitle = "Lat")]
	[TextBinder("Text.Longitude", Accessor = "Longitude", Triggers = "DisplayUpdate", DefaultTitle = "Lon")]
	[TextBinder("Text.SOG", Accessor = "SOG", Triggers = "DisplayUpdate", DefaultTitle = "SOG")]
	[TextBinder("Text.COG", Accessor = "COG", Triggers = "DisplayUpdate", DefaultTitle = "COG")]
	[TextBinder("Text.Heading", Accessor = "Heading", Triggers = "DisplayUpdate", DefaultTitle = "HDG")]
	[TextBinder("Text.Time", Accessor = "Time", Triggers = "DisplayUpdate", DefaultTitle = "Time")]
	[TextBinder("Text.PDOP", Accessor = "PDOP", Triggers = "DisplayUpdate", DefaultTitle = "PDOP", DefaultFormat = "F1")]
	[TextBinder("Text.HDOP", Accessor = "HDOP", Triggers = "DisplayUpdate", DefaultTitle = "HDOP", DefaultFormat = "F1")]
	[TextBinder("Text.VDOP", Accessor = "VDOP", Triggers = "DisplayUpdate", DefaultTitle = "VDOP", DefaultFormat = "F1")]
	public sealed class NavigationBinders
	{
		#region Fields
		private static EventHandler mDisplayUpdate;
		private static NavigationControllerManager mNavigation;
		private static object mLock = new object();
		#endregion

		private NavigationBinders()
		{
		}

		/// <summary>
		/// Raised when the readouts have new values. Adding a handler hooks the readouts to the
		/// navigation controller manager registered at that time.
		/// </summary>
		public static event EventHandler DisplayUpdate
		{
			add { lock (mLock) { Hook(); mDisplayUpdate += value; } }
			remove { lock (mLock) { mDisplayUpdate -= value; } }
		}

		#region Readouts
		public static Latitude Latitude
		{
			get { Coordinate position = Position; return position == null ? null : position.Latitude; }
		}

		public static Longitude Longitude
		{
			get { Coordinate position = Position; return position == null ? null : position.Longitude; }
		}

		public static Speed SOG
		{
			get { Step step = CurrentStep; return step == null ? null : step.Speed; }
		}

		public static Angle COG
		{
			get { Step step = CurrentStep; return step == null ? null : step.TrueCourse; }
		}

		public static Angle Heading
		{
			get { GPSManager gps = GPS; return gps == null ? null : gps.Heading; }
		}

		/// <summary>UTC time of the last position, or null.</summary>
		public static object Time
		{
			get { Step step = CurrentStep; return step == null ? null : (object)step.Date; }
		}

		public static object PDOP
		{
			get { return GPS == null ? null : Dop(GPS.PDOP); }
		}

		public static object HDOP
		{
			get { return GPS == null ? null : Dop(GPS.HDOP); }
		}

		public static object VDOP
		{
			get { return GPS == null ? null : Dop(GPS.VDOP); }
		}
		#endregion

		#region Methods
		/// <summary>
		/// Tells every text cell bound to a readout to read its value again.
		/// </summary>
		public static void InvokeDisplayUpdate()
		{
			EventHandler handler;
			lock (mLock)
			{
				Hook();
				handler = mDisplayUpdate;
			}
			if (handler != null)
				handler(null, EventArgs.Empty);
		}

		private static void Hook()
		{
			NavigationControllerManager navigation = ComponentToolbox.GetComponent("NavigationControllerManager") as NavigationControllerManager;
			if (navigation == mNavigation)
				return;
			if (mNavigation != null)
				mNavigation.PositionChanged -= Navigation_PositionChanged;
			mNavigation = navigation;
			if (mNavigation != null)
				mNavigation.PositionChanged += Navigation_PositionChanged;
		}

		private static void Navigation_PositionChanged(object sender, EventArgs e)
		{
			InvokeDisplayUpdate();
		}

		private static Coordinate Position
		{
			get
			{
				NavigationControllerManager navigation = ComponentToolbox.GetComponent("NavigationControllerManager") as NavigationControllerManager;
				return navigation == null || !navigation.ValidPosition ? null : navigation.Position;
			}
		}

		private static Step CurrentStep
		{
			get
			{
				NavigationControllerManager navigation = ComponentToolbox.GetComponent("NavigationControllerManager") as NavigationControllerManager;
				return navigation == null || !navigation.ValidPosition ? null : navigation.CurrentStep;
			}
		}

		private static GPSManager GPS
		{
			get { return ComponentToolbox.GetComponent("GPSManager") as GPSManager; }
		}

		/// <summary>A DOP value, or null when the GPS gave none (NaN after ResetDOPValues).</summary>
		private static object Dop(double value)
		{
			return Double.IsNaN(value) ? null : (object)value;
		}
		#endregion
	}
}
