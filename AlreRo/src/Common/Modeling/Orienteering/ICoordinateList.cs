using System;
using System.Collections;

namespace AlreRo.Common.Modeling.Orienteering
{
	/// <summary>
	/// Positions in order (a track's points reduced to a route's).
	/// </summary>
	public interface ICoordinateList : IEnumerable
	{
		int Count { get; }

		Coordinate this[int index] { get; }
	}
}
