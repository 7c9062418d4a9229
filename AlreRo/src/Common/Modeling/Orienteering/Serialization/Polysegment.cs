using System;
using System.Collections;

namespace AlreRo.Common.Modeling.Orienteering.Serialization
{
	/// <summary>
	/// A line of points, open (an old Polyline) or closed (an old Polygon), as older versions saved
	/// the outlines of their objects.
	/// </summary>
	[Serializable]
	public class Polysegment
	{
		#region Fields
		private CircularPointCollection mPoints = new CircularPointCollection();
		private bool mClosed;
		#endregion

		public Polysegment(bool closed)
		{
			mClosed = closed;
		}
	}

	/// <summary>
	/// The points of a Polysegment; an index past the last point wraps round to the first.
	/// </summary>
	[Serializable]
	public class CircularPointCollection : CollectionBase
	{
	}
}
