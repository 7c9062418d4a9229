using System;
using AlreRo.Common.Modeling.Mapping.Chart;

namespace AlreRo.Common.Interactive.Mapping.View
{
	/// <summary>
	/// The chart the view shows alone.
	/// </summary>
	public partial class MapView
	{
		#region Fields
		private ISingleChartInfo mCurrentChartInfo;
		#endregion

		/// <summary>The chart the view shows alone (null when none is chosen).</summary>
		public ISingleChartInfo CurrentChartInfo
		{
			get { return mCurrentChartInfo; }
			set { mCurrentChartInfo = value; }
		}
	}
}
