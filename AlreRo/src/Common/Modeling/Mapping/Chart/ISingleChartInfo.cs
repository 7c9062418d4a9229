using System;
using System.Drawing;
using AlreRo.Common.Modeling.Mapping.View;

namespace AlreRo.Common.Modeling.Mapping.Chart
{
	/// <summary>
	/// An installed chart as the NavManager's chart lists show it.
	/// </summary>
	public interface ISingleChartInfo
	{
		string Filename { get; }

		/// <summary>The chart file with its folder.</summary>
		string FullFilename { get; }

		/// <summary>The chart's own scale (1:N).</summary>
		int OriginalScale { get; }

		/// <summary>The chart's file format.</summary>
		object ChartFormat { get; }

		/// <summary>True when the chart is shown in the chart repository.</summary>
		bool ShowInRepository { get; }

		/// <summary>The chart's picture as the view's data source draws it (null before it is made).</summary>
		Bitmap Thumbnail(IMapView view);

		/// <summary>Makes the chart's picture for the view's data source.</summary>
		void GenerateThumbnail(IMapView view);

		/// <summary>Marks the entry changed (it is stored again).</summary>
		void IncrementVersion();
	}
}
