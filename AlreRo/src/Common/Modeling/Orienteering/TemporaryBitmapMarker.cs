using System;

namespace AlreRo.Common.Modeling.Orienteering
{
	/// <summary>
	/// A mark made only to be drawn (a preview of a picture at a position); no manager keeps it.
	/// </summary>
	public class TemporaryBitmapMarker : Marker
	{
		public TemporaryBitmapMarker(Coordinate position)
		{
			if (!object.ReferenceEquals(position, null))
				Coordinate = position;
		}
	}
}
