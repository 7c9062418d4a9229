using System;
using System.Drawing;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Objects
{
	/// <summary>
	/// A track as the TrackManager makes it and the NavManager lists it: shown when loaded in the
	/// registered track manager, else kept aside (an exported or stored track) until loaded.
	/// </summary>
	[Serializable]
	public class TrackInfo : Trajectory
	{
		#region Fields
		[NonSerialized]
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

		public Trajectory Track
		{
			get { return this; }
		}

		/// <summary>True while the track is loaded in the track manager (shown on the charts).</summary>
		public new bool IsVisible
		{
			get
			{
				for (int i = 0; i < Manager.Count; i++)
					if (Manager[i] == this)
						return true;
				return false;
			}
		}

		private static TrackManager Manager
		{
			get { return (TrackManager)ComponentToolbox.GetComponent("TrackManager"); }
		}

		public void Load()
		{
			Manager.Add(this);
		}

		public void Unload()
		{
			Manager.Unload(this);
		}
	}
}
