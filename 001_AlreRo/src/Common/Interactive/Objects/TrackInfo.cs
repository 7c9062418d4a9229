using System;
using System.Drawing;
using AlreRo.Common.Fundamental.Viewable;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Objects
{
	/// <summary>
	/// A track as the NavManager lists it: shown when loaded in the track manager, else kept
	/// aside (an exported or stored track) until loaded.
	/// </summary>
	public class TrackInfo : INavManagerObject
	{
		#region Fields
		private Trajectory mTrack;
		private TrackManager mManager;
		private Bitmap mThumbnail;
		#endregion

		/// <summary>The track's NavManager thumbnail, made once (null until made).</summary>
		public Bitmap Thumbnail
		{
			get { return mThumbnail; }
			set { mThumbnail = value; }
		}

		public bool ThumbnailExists
		{
			get { return mThumbnail != null; }
		}

		public TrackInfo(Trajectory track, TrackManager manager)
		{
			mTrack = track;
			mManager = manager;
		}

		public Trajectory Track
		{
			get { return mTrack; }
		}

		/// <summary>The boat the track was recorded with (null when not known).</summary>
		public BoatShape Shape
		{
			get { return mTrack.Shape; }
		}

		public string ViewableName
		{
			get { return mTrack.ViewableName; }
		}

		public string DefaultPath
		{
			get { return mTrack.DefaultPath; }
		}

		public string Path
		{
			get { return mTrack.Path; }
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
