using System;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Navigation
{
	/// <summary>
	/// Playback of a recorded track: while active, the vessel's position is the playback's
	/// (registered as "PlaybackManager"). The user can move the played-back vessel.
	/// </summary>
	public class PlaybackManager : NavigationManager
	{
		#region Fields
		private NavigationController mNavigationController = new NavigationController();
		private bool mIsActive;
		#endregion

		public NavigationController NavigationController
		{
			get { return mNavigationController; }
			set { mNavigationController = value; }
		}

		/// <summary>Raised after IsActive changed.</summary>
		public event EventHandler IsActiveChanged;

		public bool IsActive
		{
			get { return mIsActive; }
			set
			{
				if (mIsActive == value)
					return;
				mIsActive = value;
				if (IsActiveChanged != null)
					IsActiveChanged(this, EventArgs.Empty);
			}
		}

		public Coordinate Position
		{
			get { return mNavigationController.Position; }
		}

		/// <summary>
		/// Playback is not resumed with the program: it starts off, with the vessel's position from
		/// the devices, until a playback or simulation switches it on.
		/// </summary>
		public void OnLoad(ProgramState ps)
		{
			IsActive = false;
		}

		/// <summary>Moves the played-back vessel to the position.</summary>
		public void SetPosition(Coordinate position)
		{
			mNavigationController.SetPosition(position);
		}

		/// <summary>
		/// Draws the played-back vessel for the program's time (the TimeManager's): while playback
		/// is on, its last position is given again with that time.
		/// </summary>
		public void UpdateDrawingData()
		{
			Managers.TimeManager time = Fundamental.Foundation.ComponentToolbox.GetComponent("TimeManager") as Managers.TimeManager;
			if (IsActive && time != null && Position != null)
				SetPosition(Position, time.UTCCurrentTime);
		}

		/// <summary>Moves the played-back vessel to the position it has at the time (UTC).</summary>
		public void SetPosition(Coordinate position, DateTime time)
		{
			mNavigationController.SetPosition(position, time);
		}
	}
}
