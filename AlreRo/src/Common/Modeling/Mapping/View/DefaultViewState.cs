using System;
using AlreRo.Common.Modeling.Mapping.Chart;

namespace AlreRo.Common.Modeling.Mapping.View
{
	/// <summary>
	/// The view state of a view on the program's own ("Default") data source. Besides the charts
	/// at the view's scale it can show one raster chart in its own pixels (raster chart mode).
	/// </summary>
	public class DefaultViewState : ViewState
	{
		#region Fields
		private IRasterChart mChart;
		#endregion

		#region Properties
		/// <summary>The raster chart shown in its own pixels; null when the view shows the charts at its scale.</summary>
		public IRasterChart Chart
		{
			get { return mChart; }
			set { mChart = value; InvokeModified(); }
		}

		/// <summary>True while the view shows one raster chart in its own pixels.</summary>
		public bool RasterChartMode
		{
			get { return mChart != null; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// Opens the state on the chart repository again: the charts it shows are drawn anew at the
		/// next draw.
		/// </summary>
		public void OpenRepository()
		{
			BufferStatus = BufferMode.Update;
		}
		#endregion
	}
}
