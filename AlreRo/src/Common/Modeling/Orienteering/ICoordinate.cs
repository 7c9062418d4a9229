namespace AlreRo.Common.Modeling.Orienteering
{
	/// <summary>
	/// A position on the earth in decimal degrees (north and east positive).
	/// </summary>
	public interface ICoordinate
	{
		double LatitudeD { get; }
		double LongitudeD { get; }

		/// <summary>The position as a Coordinate.</summary>
		Coordinate GetCoordinate();
	}
}
