using System;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Navigation
{
	/// <summary>
	/// Playback of a recorded track: while active, the vessel's position is the playback's
	/// (registered as "PlaybackManager"). The user can move the played-back vessel.
	/// </summary>
	public class PlaybackManager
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

		public bool IsActive
		{
			get { return mIsActive; }
			set { mIsActive = value; }
		}

		public Coordinate Position
		{
			get { return mNavigationController.Position; }
		}

		/// <summary>Moves the played-back vessel to the position.</summary>
		public void SetPosition(Coordinate position)
		{
			mNavigationController.SetPosition(position);
		}
	}
}
