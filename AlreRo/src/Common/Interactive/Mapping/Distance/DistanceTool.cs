using System;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Mapping.Distance
{
	/// <summary>A measurement of the straight-line distance tool: the drag's start and end.</summary>
	[Serializable]
	public class DistanceTool : ProjectedShape
	{
	}

	/// <summary>A measurement of the range circle tool: the centre and a point on the circle.</summary>
	[Serializable]
	public class RangeCircleTool : ProjectedShape
	{
	}
}
