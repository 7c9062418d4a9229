using System;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Navigation
{
	/// <summary>
	/// Dead reckoning: while active, the user puts the vessel where it is; the position goes to the
	/// controller it works on (the real-time one)
	/// (registered as "DeadReckoningManager").
	/// </summary>
	public class DeadReckoningManager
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

		/// <summary>Puts the vessel at the position.</summary>
		public void SetPosition(Coordinate position)
		{
			mNavigationController.SetPosition(position);
		}
	}
}
