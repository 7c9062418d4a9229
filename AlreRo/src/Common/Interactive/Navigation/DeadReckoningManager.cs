using System;
using System.Threading;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Interactive.Boat;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Navigation
{
	/// <summary>
	/// Dead reckoning: while active, the user puts the vessel where it is, and once a second the
	/// vessel goes on from its last position along the options' true course at their speed; the
	/// position goes to the controller it works on (the real-time one)
	/// (registered as "DeadReckoningManager").
	/// </summary>
	public class DeadReckoningManager : NavigationManager
	{
		#region Fields
		private NavigationController mNavigationController = new NavigationController();
		private bool mIsActive;
		private DeadReckoningOptions mOptions;
		private Timer mTimer;
		private const int TICK_MILLISECONDS = 1000;
		#endregion

		public NavigationController NavigationController
		{
			get { return mNavigationController; }
			set { mNavigationController = value; }
		}

		/// <summary>While set, the vessel is moved on once a second.</summary>
		public bool IsActive
		{
			get { return mIsActive; }
			set
			{
				mIsActive = value;
				lock (this)
				{
					if (mIsActive && mTimer == null)
						mTimer = new Timer(new TimerCallback(Advance), null, TICK_MILLISECONDS, TICK_MILLISECONDS);
					else if (!mIsActive && mTimer != null)
					{
						mTimer.Dispose();
						mTimer = null;
					}
				}
			}
		}

		/// <summary>
		/// Takes the dead-reckoning options kept in the state: active while they enable dead
		/// reckoning (Action.ToggleDeadReckoning switches it).
		/// </summary>
		public void OnLoad(ProgramState ps)
		{
			if (mOptions != null)
				mOptions.EnableDeadReckoningChanged -= new DeadReckoningOptions.EnableDeadReckoningChangedHandler(Options_EnableDeadReckoningChanged);
			mOptions = DeadReckoningOptions.OnLoad(ps);
			mOptions.EnableDeadReckoningChanged += new DeadReckoningOptions.EnableDeadReckoningChangedHandler(Options_EnableDeadReckoningChanged);
			IsActive = mOptions.EnableDeadReckoning;
		}

		private void Options_EnableDeadReckoningChanged()
		{
			IsActive = mOptions.EnableDeadReckoning;
		}

		/// <summary>
		/// Moves the vessel from its last position along the true course (a great circle) as far as
		/// the set speed goes in the time since that position.
		/// </summary>
		private void Advance(object state)
		{
			try
			{
				DeadReckoningOptions options = mOptions;
				Coordinate last = mNavigationController.Position;
				if (!mIsActive || options == null || last == null)
					return;
				DateTime now = DateTime.UtcNow;
				double d = options.DeadReckoningSpeed.BaseValue * (now - mNavigationController.Time).TotalSeconds / Coordinate.EarthRadius;
				double course = options.TrueCourse.ToRadian();
				double lat = last.LatitudeD * Math.PI / 180.0;
				double lat2 = Math.Asin(Math.Sin(lat) * Math.Cos(d) + Math.Cos(lat) * Math.Sin(d) * Math.Cos(course));
				double dLon = Math.Atan2(Math.Sin(course) * Math.Sin(d) * Math.Cos(lat), Math.Cos(d) - Math.Sin(lat) * Math.Sin(lat2));
				double lon2 = (last.LongitudeD + dLon * 180.0 / Math.PI + 540.0) % 360.0 - 180.0;
				mNavigationController.SetPosition(new Coordinate(lat2 * 180.0 / Math.PI, lon2), now);
			}
			catch (Exception e)
			{
				ErrorLog.Add(e, "DeadReckoningManager.Advance");
			}
		}

		/// <summary>Puts the vessel at the position.</summary>
		public void SetPosition(Coordinate position)
		{
			mNavigationController.SetPosition(position);
		}
	}
}
