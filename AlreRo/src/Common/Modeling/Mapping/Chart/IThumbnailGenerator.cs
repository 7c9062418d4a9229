using System;
using System.Drawing;
using AlreRo.Common.Modeling.Mapping.View;

namespace AlreRo.Common.Modeling.Mapping.Chart
{
	/// <summary>
	/// Makes the small picture of a chart the chart lists show: the charts as the view draws
	/// them, brought down to the picture's size.
	/// </summary>
	public interface IThumbnailGenerator
	{
		Bitmap Generate(IMapView view, Size size);
	}
}
