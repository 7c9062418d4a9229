using System;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Interactive.Boat;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Navigation
{
	/// <summary>
	/// Dead reckoning: while active, the user puts the vessel where it is; the position goes to the
	/// controller it works on (the real-time one)
	/// (registered as "DeadReckoningManager").
	/// </summary>
	public class DeadReckoningManager : NavigationManager
	{
		#region Fields
		private NavigationController mNavigationController = new NavigationController();
		private bool mIsActive;
		private DeadReckoningOptions mOptions;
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
			mIsActive = mOptions.EnableDeadReckoning;
		}

		private void Options_EnableDeadReckoningChanged()
		{
			mIsActive = mOptions.EnableDeadReckoning;
		}

		/// <summary>Puts the vessel at the position.</summary>
		public void SetPosition(Coordinate position)
		{
			mNavigationController.SetPosition(position);
		}
	}
}
