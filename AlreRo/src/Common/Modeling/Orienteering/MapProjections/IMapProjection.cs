using System.Drawing;

namespace AlreRo.Common.Modeling.Orienteering.MapProjections
{
	/// <summary>
	/// Turns screen pixels into Mercator mapping points and positions back into pixels: what a view
	/// state does for the view it draws.
	/// </summary>
	public interface IMapProjection
	{
		/// <summary>The Mercator mapping point under the pixel.</summary>
		MappingPoint ToMercatorMappingPoint(float x, float y);

		/// <summary>The pixel the position is drawn at.</summary>
		PointF ToScreenPoint(ICoordinate coordinate);
	}
}
