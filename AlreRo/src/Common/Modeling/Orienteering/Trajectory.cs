using System;
using System.Collections;

namespace AlreRo.Common.Modeling.Orienteering
{
	/// <summary>
	/// A track: the vessel's positions as they were recorded, each with its time (UTC).
	/// </summary>
	[Serializable]
	public class Trajectory : ProjectedShape
	{
		#region Fields
		private ArrayList mTimes = new ArrayList();
		[System.Runtime.Serialization.OptionalField]
		private GPSShape mShape;
		[System.Runtime.Serialization.OptionalField]
		private ArrayList mWaypointList;
		#endregion

		/// <summary>The waypoints the GPS file the track came from had with it (null when none).</summary>
		public ArrayList WaypointList
		{
			get { return mWaypointList; }
			set { mWaypointList = value; }
		}

		/// <summary>The vessel model the track was recorded with (null when not known).</summary>
		public GPSShape Shape
		{
			get { return mShape; }
			set { mShape = value; OnModified(); }
		}

		/// <summary>Time of the first recorded position (MinValue for an empty track).</summary>
		public DateTime StartTime
		{
			get { return mTimes.Count > 0 ? (DateTime)mTimes[0] : DateTime.MinValue; }
		}

		/// <summary>Time of the last recorded position (MinValue for an empty track).</summary>
		public DateTime EndTime
		{
			get { return mTimes.Count > 0 ? (DateTime)mTimes[mTimes.Count - 1] : DateTime.MinValue; }
		}

		/// <summary>Records the position at the time (times go forward).</summary>
		public void Add(ICoordinate coordinate, DateTime time)
		{
			mTimes.Add(time);
			Add(coordinate);
		}

		/// <summary>Time the position at the index was recorded.</summary>
		public DateTime GetTime(int index)
		{
			return (DateTime)mTimes[index];
		}

		/// <summary>
		/// The index of the last position recorded at or before the time; -1 when the time is
		/// before the track.
		/// </summary>
		public int MostRecent(DateTime time)
		{
			int index = -1;
			for (int i = 0; i < mTimes.Count && (DateTime)mTimes[i] <= time; i++)
				index = i;
			return index;
		}
	}
}
