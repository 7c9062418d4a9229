using System;
using System.Data;
using System.Drawing;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Modeling.Mapping.View;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.ChartUpdaterLibrary.Classes
{
	/// <summary>
	/// The outlines of the charts of the chart updater's current list, one layer on the charts
	/// (registered as "ChartBoundaryManager"; Operative adds it to the ViewManager's
	/// ObjectManager). Hidden until shown: by Action.ShowChartUpdaterChartOutlines, the toolbar
	/// button or a layout that shows chart boundaries. Kept for the session only.
	/// </summary>
	public class ChartBoundaryManager : ProjectedShapeManager
	{
		public ChartBoundaryManager()
		{
			IsVisible = false;
		}

		#region Properties
		public override string Name
		{
			get { return "Chart Boundary"; }
		}
		#endregion

		#region Methods
		/// <summary>Shows the outlines of a chart list's charts in place of those before (none for null).</summary>
		public void SetCharts(DataTable chartList)
		{
			while (Count > 0)
				Remove(this[0]);
			if (chartList == null)
				return;
			foreach (DataRow chart in chartList.Rows)
				Add(new ChartBoundary(chart));
		}

		/// <summary>Draws each shown outline, its chart's number inside its north-west corner.</summary>
		public override void Draw(Graphics graphics, IViewState viewState)
		{
			for (int i = 0; i < Count; i++)
			{
				ChartBoundary boundary = this[i] as ChartBoundary;
				if (boundary == null || !boundary.IsVisible)
					continue;
				PointF[] points = new PointF[boundary.Count];
				for (int p = 0; p < points.Length; p++)
					points[p] = viewState.ToScreenPoint(boundary[p]);
				Color color = boundary.IsSelected ? Color.Red : (boundary.IsInstalled ? Color.Green : Color.Magenta);
				using (Pen pen = new Pen(color, 2))
				using (Brush brush = new SolidBrush(color))
				using (Font font = new Font(FontFamily.GenericSansSerif, 8))
				{
					graphics.DrawPolygon(pen, points);
					graphics.DrawString(boundary.Number, font, brush, points[3].X + 2, points[3].Y + 2);
				}
			}
		}

		protected override ProjectedShape CreateShape()
		{
			return new ChartBoundary(null);
		}
		#endregion
	}

	/// <summary>
	/// The outline of a listed chart: its south-west, south-east, north-east and north-west
	/// corners; named by its number and title.
	/// </summary>
	public class ChartBoundary : ProjectedShape
	{
		private DataRow mChart;

		public ChartBoundary(DataRow chart)
		{
			mChart = chart;
			if (chart == null)
				return;
			Name = chart["Number"] + " " + chart["Title"];
			double s = (double)chart["South"], w = (double)chart["West"], n = (double)chart["North"], e = (double)chart["East"];
			Add(new Coordinate(s, w));
			Add(new Coordinate(s, e));
			Add(new Coordinate(n, e));
			Add(new Coordinate(n, w));
		}

		/// <summary>The chart's row of its chart list.</summary>
		public DataRow Chart
		{
			get { return mChart; }
		}

		public string Number
		{
			get { return mChart == null ? "" : (string)mChart["Number"]; }
		}

		/// <summary>True when the chart has been downloaded.</summary>
		public bool IsInstalled
		{
			get { return mChart != null && (bool)mChart["Installed"]; }
		}
	}
}
