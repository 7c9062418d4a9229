using System;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Modeling.Mapping
{
	/// <summary>
	/// A projection onto a view's pixels that can thin a line of positions to the points that
	/// still show at its scale.
	/// </summary>
	public interface IPixelProjectionBase
	{
		/// <summary>The positions that keep the line's shape on the view to within a pixel (first and last always).</summary>
		void ReduceCoordinats(CoordinateList coordinates, out ICoordinateList reduced);
	}
}
