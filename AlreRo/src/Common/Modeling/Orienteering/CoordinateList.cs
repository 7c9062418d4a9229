using System;
using System.Collections;

namespace AlreRo.Common.Modeling.Orienteering
{
	/// <summary>
	/// Positions in order, taken from any list of them (the list itself is not kept).
	/// </summary>
	public class CoordinateList : ICoordinateList
	{
		#region Fields
		private ArrayList mCoordinates = new ArrayList();
		#endregion

		public CoordinateList(IEnumerable coordinates)
		{
			foreach (Coordinate coordinate in coordinates)
				mCoordinates.Add(coordinate);
		}

		public int Count
		{
			get { return mCoordinates.Count; }
		}

		public Coordinate this[int index]
		{
			get { return (Coordinate)mCoordinates[index]; }
		}

		public IEnumerator GetEnumerator()
		{
			return mCoordinates.GetEnumerator();
		}
	}
}
