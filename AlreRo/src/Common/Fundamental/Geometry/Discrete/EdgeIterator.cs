using System;
using System.Collections;

namespace AlreRo.Common.Fundamental.Geometry.Discrete
{
	/// <summary>
	/// A walk over the edges of a polygon's points (an edge joins point i to point i + 1, the last
	/// to the first). Old polygons saved it with their points, so it is kept for loading them.
	/// </summary>
	[Serializable]
	public class EdgeIterator
	{
		#region Fields
		private IList mPoints;
		private int mIndex;
		#endregion

		public EdgeIterator(IList points)
		{
			mPoints = points;
			mIndex = -1;
		}
	}
}
