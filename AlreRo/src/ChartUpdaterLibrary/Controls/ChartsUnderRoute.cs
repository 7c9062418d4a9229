using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.ChartUpdaterLibrary.Controls
{
	/// <summary>
	/// The charts of the chart updater's current list that a route crosses (Action.MapsUnderRoute):
	/// a window listing them, nearest to the route's start first.
	/// </summary>
	public class ChartsUnderRoute : Form
	{
		#region Fields
		private ListView mCharts = new ListView();
		#endregion

		public ChartsUnderRoute()
		{
			mCharts.Dock = DockStyle.Fill;
			mCharts.View = View.Details;
			mCharts.FullRowSelect = true;
			foreach (string column in new string[] { "Number", "Title", "Scale", "Installed" })
				mCharts.Columns.Add(column, 120);
			Controls.Add(mCharts);
			Size = new Size(520, 320);
		}

		#region Properties
		/// <summary>The window's title.</summary>
		public string WindowHeader
		{
			get { return Text; }
			set { Text = value; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// Lists the charts whose extent a leg of the route (its waypoints) crosses or holds,
		/// nearest to the centre first; gives their number (0 without waypoints or chart list).
		/// </summary>
		public int GetRouteChartIntersects(Coordinate[] waypoints, Coordinate centre)
		{
			mCharts.Items.Clear();
			ChartUpdaterMainControl chartUpdater = AlreRo.Common.Fundamental.Foundation.ComponentToolbox.GetComponent("ChartUpdaterManager") as ChartUpdaterMainControl;
			DataTable list = chartUpdater == null ? null : chartUpdater.CurrentChartList;
			if (waypoints == null || waypoints.Length == 0 || list == null)
				return 0;
			ArrayList found = new ArrayList();
			ArrayList distances = new ArrayList();
			foreach (DataRow chart in list.Rows)
			{
				for (int i = 0; i < waypoints.Length; i++)
				{
					Coordinate b = waypoints[Math.Min(i + 1, waypoints.Length - 1)];
					if (Crosses(chart, waypoints[i], b))
					{
						Coordinate middle = new Coordinate(((double)chart["South"] + (double)chart["North"]) / 2, ((double)chart["West"] + (double)chart["East"]) / 2);
						distances.Add(centre == null ? 0.0 : middle.TrueDistanceTo(centre).BaseValue);
						found.Add(chart);
						break;
					}
				}
			}
			object[] keys = distances.ToArray();
			object[] rows = found.ToArray();
			Array.Sort(keys, rows);
			foreach (DataRow chart in rows)
				mCharts.Items.Add(new ListViewItem(new string[] { (string)chart["Number"], (string)chart["Title"], "1:" + chart["Scale"], (bool)chart["Installed"] ? "Yes" : "No" }));
			return rows.Length;
		}

		/// <summary>True when the leg a→b (lat/lon taken as plane) touches the chart's extent (clipped as Liang–Barsky).</summary>
		private static bool Crosses(DataRow chart, Coordinate a, Coordinate b)
		{
			double x0 = a.LongitudeD, y0 = a.LatitudeD, dx = b.LongitudeD - x0, dy = b.LatitudeD - y0;
			double[] p = { -dx, dx, -dy, dy };
			double[] q = { x0 - (double)chart["West"], (double)chart["East"] - x0, y0 - (double)chart["South"], (double)chart["North"] - y0 };
			double t0 = 0, t1 = 1;
			for (int i = 0; i < 4; i++)
			{
				if (p[i] == 0)
				{
					if (q[i] < 0)
						return false;
					continue;
				}
				double t = q[i] / p[i];
				if (p[i] < 0)
					t0 = Math.Max(t0, t);
				else
					t1 = Math.Min(t1, t);
			}
			return t0 <= t1;
		}
		#endregion
	}
}
