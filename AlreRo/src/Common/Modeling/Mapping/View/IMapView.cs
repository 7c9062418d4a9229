using System;
using System.Windows.Forms;

namespace AlreRo.Common.Modeling.Mapping.View
{
	/// <summary>
	/// A view that shows a chart through its view state.
	/// </summary>
	public interface IMapView
	{
		IViewState ViewState { get; }

		/// <summary>The position under the mouse (a Coordinate), or null off the chart.</summary>
		object CursorPosition { get; }

		bool InZenriTixDataSource { get; }
		bool InZenriTixMaxProDataSource { get; }

		/// <summary>The chart the view shows alone (null when none is chosen).</summary>
		AlreRo.Common.Modeling.Mapping.Chart.ISingleChartInfo CurrentChartInfo { get; }

		/// <summary>What the view's clicks do now.</summary>
		Modes Mode { get; }

		/// <summary>Raised after Mode changed.</summary>
		event EventHandler ModeChanged;

		/// <summary>Has the view's charts read again from the chart repository at the next draw.</summary>
		void OpenRepository();

		Control ToControl();
	}
}
