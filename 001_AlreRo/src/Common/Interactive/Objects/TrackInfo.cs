using System;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Objects
{
	/// <summary>
	/// A track as the NavManager lists it: shown when loaded in the track manager, else kept
	/// aside (an exported or stored track) until loaded.
	/// </summary>
	public class TrackInfo
	{
		#region Fields
		private Trajectory mTrack;
		private TrackManager mManager;
		#endregion

		public TrackInfo(Trajectory track, TrackManager manager)
		{
			mTrack = track;
			mManager = manager;
		}

		public Trajectory Track
		{
			get { return mTrack; }
		}

		/// <summary>True while the track is loaded in the track manager (shown on the charts).</summary>
		public bool IsVisible
		{
			get
			{
				for (int i = 0; i < mManager.Count; i++)
					if (mManager[i] == mTrack)
						return true;
				return false;
			}
		}

		public void Load()
		{
			mManager.Add(mTrack);
		}

		public void Unload()
		{
			mManager.Unload(mTrack);
		}
	}
}
