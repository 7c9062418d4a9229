using System;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Navigation
{
	/// <summary>
	/// Dead reckoning: while active, the vessel's position is the one the user puts it at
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
