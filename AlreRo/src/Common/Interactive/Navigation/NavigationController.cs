using System;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Modeling.Orienteering;
using AlreRo.Common.Modeling.Orienteering.Alarms;

namespace AlreRo.Common.Interactive.Navigation
{
	/// <summary>
	/// A source of the vessel's position: the real-time devices, dead reckoning or the playback of
	/// a recorded track. Its position is valid once it has been given one; its current step carries
	/// the speed and course over ground the device gave, else those made good since the position
	/// before.
	/// </summary>
	public partial class NavigationController
	{
		#region Types
		/// <summary>Tells that the manager the vessel's position comes from changed.</summary>
		public delegate void ActiveManagerChangedFcn(NavigationManager activeManager);
		#endregion

		#region Fields
		private Coordinate mPosition;
		private DateTime mTime;
		private Step mCurrentStep;
		private GPSShape mShape = new GPSShape();
		private AlarmManager mAlarmManager;
		private NavigationControllerManager mNavigationControllerManager;
		#endregion

		public NavigationController()
		{
		}

		/// <summary>A controller whose alarms show as the alarm manager sets them.</summary>
		public NavigationController(AlarmManager alarmManager)
		{
			mAlarmManager = alarmManager;
		}

		/// <summary>Raised after the position was set.</summary>
		public event EventHandler PositionChanged;

		public Coordinate Position
		{
			get { return mPosition; }
		}

		/// <summary>UTC time of the last position.</summary>
		public DateTime Time
		{
			get { return mTime; }
		}

		/// <summary>
		/// The last position with the speed and true course made good from the one before it;
		/// null before the first position.
		/// </summary>
		public Step CurrentStep
		{
			get { return mCurrentStep; }
		}

		public bool ValidPosition
		{
			get { return mPosition != null && mPosition.IsValid(); }
		}

		/// <summary>The vessel's model drawn at the position.</summary>
		public virtual GPSShape Shape
		{
			get { return mShape; }
		}

		public AlarmManager AlarmManager
		{
			get { return mAlarmManager; }
		}

		/// <summary>The manager the controller belongs to.</summary>
		public NavigationControllerManager NavigationControllerManager
		{
			get { return mNavigationControllerManager; }
			set { mNavigationControllerManager = value; }
		}

		/// <summary>
		/// Starts the controller afresh, once its devices are attached: no position until the
		/// first one comes in.
		/// </summary>
		public virtual void Initialize()
		{
			mPosition = null;
			mCurrentStep = null;
			mTime = DateTime.MinValue;
		}

		/// <summary>
		/// Takes the controller's settings kept in the state; a controller without settings of its
		/// own keeps none.
		/// </summary>
		public virtual void OnLoad(ProgramState ps)
		{
		}

		public void SetPosition(Coordinate position)
		{
			SetPosition(position, DateTime.UtcNow);
		}

		/// <summary>
		/// Sets the position the vessel had at the time (UTC; a simulation's own clock). The speed
		/// and course over ground are the device's where it gives them (null: made good since the
		/// position before).
		/// </summary>
		public void SetPosition(Coordinate position, DateTime now, Speed sog = null, Angle cog = null)
		{
			Speed speed = Speed.Default;
			Angle course = Angle.Default;
			double seconds = (now - mTime).TotalSeconds;
			if (mPosition != null && seconds > 0)
			{
				speed = new Speed.MeterPerSecond(mPosition.TrueDistanceTo(position).ToMeter() / seconds);
				course = mPosition.BearingTo(position);
			}
			mPosition = new Coordinate(position);
			mTime = now;
			mCurrentStep = new Step(mPosition, now, sog ?? speed, cog ?? course);
			if (PositionChanged != null)
				PositionChanged(this, EventArgs.Empty);
			CheckAlarms();
		}
	}
}
