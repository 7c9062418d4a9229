using System;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Interactive.Boat;

namespace AlreRo.Common.Interactive.Navigation
{
	/// <summary>
	/// Tells which manager the real-time vessel's position comes from: the playback while a track
	/// is played back, dead reckoning while it is switched on, else the manager of the primary
	/// positioning device (the general options' choice, looked up through the navigation
	/// controller manager's device table). Raises ActiveManagerChanged when that changes.
	/// </summary>
	public class PositioningDeviceChooser
	{
		#region Types
		public delegate void ActiveManagerChangedHandler(NavigationManager active);
		#endregion

		#region Fields
		private NavigationManager mActiveManager;
		private NavigationControllerManager mControllerManager;
		private Option mOptions;
		private DeadReckoningOptions mDeadReckoningOptions;
		private PlaybackManager mPlaybackManager;
		#endregion

		public event ActiveManagerChangedHandler ActiveManagerChanged;

		/// <summary>The manager the position comes from now (null: none known).</summary>
		public NavigationManager ActiveManager
		{
			get { return mActiveManager; }
		}

		/// <summary>
		/// Follows the primary device, dead reckoning and playback from now on (the managers and
		/// options registered by then).
		/// </summary>
		public void OnLoad(ProgramState ps, NavigationControllerManager controllerManager)
		{
			mControllerManager = controllerManager;
			if (mOptions != null)
				mOptions.PrimaryPositioningDeviceChanged -= new EventHandler(Changed);
			mOptions = ComponentToolbox.GetComponent("GeneralOptions") as Option;
			if (mOptions != null)
				mOptions.PrimaryPositioningDeviceChanged += new EventHandler(Changed);
			if (mDeadReckoningOptions != null)
				mDeadReckoningOptions.EnableDeadReckoningChanged -= new DeadReckoningOptions.EnableDeadReckoningChangedHandler(Update);
			mDeadReckoningOptions = DeadReckoningOptions.OnLoad(ps);
			mDeadReckoningOptions.EnableDeadReckoningChanged += new DeadReckoningOptions.EnableDeadReckoningChangedHandler(Update);
			if (mPlaybackManager != null)
				mPlaybackManager.IsActiveChanged -= new EventHandler(Changed);
			mPlaybackManager = ComponentToolbox.GetComponent("PlaybackManager") as PlaybackManager;
			if (mPlaybackManager != null)
				mPlaybackManager.IsActiveChanged += new EventHandler(Changed);
			Update();
		}

		private void Changed(object sender, EventArgs e)
		{
			Update();
		}

		/// <summary>Chooses the active manager again; raises ActiveManagerChanged when it changed.</summary>
		public void Update()
		{
			NavigationManager active = null;
			if (mPlaybackManager != null && mPlaybackManager.IsActive)
				active = mPlaybackManager;
			else if (mDeadReckoningOptions != null && mDeadReckoningOptions.EnableDeadReckoning)
				active = ComponentToolbox.GetComponent("DeadReckoningManager") as NavigationManager;
			else if (mOptions != null && mControllerManager != null)
			{
				string name = mControllerManager.GetPositioningManagerName(mOptions.PrimaryPositioningDevice.ToString());
				if (name != null)
					active = ComponentToolbox.GetComponent(name) as NavigationManager;
			}
			if (active == mActiveManager)
				return;
			mActiveManager = active;
			if (ActiveManagerChanged != null)
				ActiveManagerChanged(active);
		}
	}
}
