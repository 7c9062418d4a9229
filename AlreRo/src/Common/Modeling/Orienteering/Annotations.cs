using System;

namespace AlreRo.Common.Modeling.Orienteering
{
	/// <summary>
	/// A circle drawn on the chart: its centre and a point on its rim.
	/// </summary>
	[Serializable]
	public class CircleAnnotation : ProjectedShape
	{
	}

	/// <summary>
	/// A line drawn on the chart between two points.
	/// </summary>
	[Serializable]
	public class LineAnnotation : ProjectedShape
	{
	}

	/// <summary>
	/// A text written on the chart at one point; the text is the annotation's name.
	/// </summary>
	[Serializable]
	public class TextAnnotation : ProjectedShape
	{
	}
}
