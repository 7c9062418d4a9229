using System;
using System.Data;
using System.Windows.Forms;

namespace AlreRo.ChartUpdaterLibrary.WPFControlWrappers
{
	/// <summary>
	/// The details of a chart of the chart updater's lists (number, title, scale, edition,
	/// extent, whether it is installed), for a layout's cell. Its assembly is the chart updater
	/// module that StartupManager adds.
	/// </summary>
	public class ChartDetailControlWrapper : Label
	{
		private DataRow mChart;

		/// <summary>The chart shown (a row of a chart list), or null.</summary>
		public DataRow Chart
		{
			get { return mChart; }
			set
			{
				mChart = value;
				Text = value == null ? "" : String.Format("{0} {1}\r\nScale 1:{2}, edition {3}\r\n{4}°..{5}° N, {6}°..{7}° E\r\nInstalled: {8}",
					value["Number"], value["Title"], value["Scale"], value["Edition"], value["South"], value["North"], value["West"], value["East"],
					(bool)value["Installed"] ? "yes" : "no");
			}
		}
	}
}
