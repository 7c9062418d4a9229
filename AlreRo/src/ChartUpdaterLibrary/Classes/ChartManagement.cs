using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.IO;
using System.Net;
using AlreRo.ChartUpdaterLibrary.Controls;
using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.ChartUpdaterLibrary.Classes
{
	/// <summary>
	/// The chart lists of the chart sources: fetched from the chart-update server
	/// (ServerUrl/chartlists/Source.txt), kept in the ChartLists folder of the chart updater and
	/// read from there; and the charts themselves (ServerUrl/charts/File), saved to the Charts
	/// folder. A list has a line a chart: number;title;scale;edition;south;west;north;east;file
	/// ('#' starts a comment).
	/// </summary>
	public class ChartManagement
	{
		#region Fields
		private Hashtable mChartLists = new Hashtable();
		private CHSInterface mCHSInterface;
		#endregion

		public ChartManagement()
		{
			mCHSInterface = new CHSInterface(this);
		}

		#region Properties
		/// <summary>The Canadian Hydrographic Service's chart list.</summary>
		public CHSInterface CHSInterface
		{
			get { return mCHSInterface; }
		}

		/// <summary>True when the list of any source is kept.</summary>
		public bool HasChartLists
		{
			get
			{
				foreach (ChartSource source in Enum.GetValues(typeof(ChartSource)))
					if (GetChartList(source) != null)
						return true;
				return false;
			}
		}

		private static string ChartListsFolder
		{
			get { return Directory.CreateDirectory(Path.Combine(ChartUpdaterGlobals.ChartUpdaterFolder, "ChartLists")).FullName; }
		}
		#endregion

		#region Methods
		/// <summary>The source's chart list (read from the kept file the first time), or null when none is kept.</summary>
		public DataTable GetChartList(ChartSource source)
		{
			if (source == ChartSource.CHS)
				return mCHSInterface.CHS_Charts;
			DataTable list = (DataTable)mChartLists[source];
			if (list == null)
			{
				list = ReadKeptList(source);
				if (list != null)
					mChartLists[source] = list;
			}
			return list;
		}

		/// <summary>The source's kept chart list read from its file, or null when none is kept.</summary>
		internal DataTable ReadKeptList(ChartSource source)
		{
			string file = Path.Combine(ChartListsFolder, source + ".txt");
			return File.Exists(file) ? ReadChartList(source, File.ReadAllLines(file)) : null;
		}

		/// <summary>
		/// Fetches every source's chart list from the server and keeps it; a source the server
		/// can't give keeps its former list (logged). Gives the number of lists fetched.
		/// </summary>
		public int DownloadChartLists()
		{
			int fetched = 0;
			foreach (ChartSource source in Enum.GetValues(typeof(ChartSource)))
			{
				try
				{
					using (WebClient client = new WebClient())
					{
						string text = client.DownloadString(ChartUpdaterGlobals.ServerUrl + "chartlists/" + source + ".txt");
						File.WriteAllText(Path.Combine(ChartListsFolder, source + ".txt"), text);
					}
					mChartLists.Remove(source);
					if (source == ChartSource.CHS)
						mCHSInterface.CHS_Charts = null;
					fetched++;
				}
				catch (WebException e)
				{
					ErrorLog.Add(e, "ChartManagement.DownloadChartLists " + source);
				}
			}
			return fetched;
		}

		/// <summary>Fetches the chart of a list's row into the Charts folder; gives the file's path.</summary>
		public string DownloadChart(DataRow chart)
		{
			string file = Path.Combine(ChartUpdaterGlobals.ChartsFolder, Path.GetFileName((string)chart["File"]));
			using (WebClient client = new WebClient())
				client.DownloadFile(ChartUpdaterGlobals.ServerUrl + "charts/" + Uri.EscapeDataString((string)chart["File"]), file);
			return file;
		}

		/// <summary>A chart list's lines as a table; lines that are no chart are left out.</summary>
		public static DataTable ReadChartList(ChartSource source, string[] lines)
		{
			DataTable list = new DataTable(source.ToString());
			list.Columns.Add("Number", typeof(string));
			list.Columns.Add("Title", typeof(string));
			list.Columns.Add("Scale", typeof(int));
			list.Columns.Add("Edition", typeof(int));
			list.Columns.Add("South", typeof(double));
			list.Columns.Add("West", typeof(double));
			list.Columns.Add("North", typeof(double));
			list.Columns.Add("East", typeof(double));
			list.Columns.Add("File", typeof(string));
			list.Columns.Add("Installed", typeof(bool));
			list.PrimaryKey = new DataColumn[] { list.Columns["Number"] };
			foreach (string line in lines)
			{
				string[] f = line.Split(';');
				int scale, edition;
				double s, w, n, e;
				if (line.TrimStart().StartsWith("#") || f.Length != 9 || f[0].Trim().Length == 0 || list.Rows.Contains(f[0].Trim())
					|| !int.TryParse(f[2], out scale) || !int.TryParse(f[3], out edition)
					|| !double.TryParse(f[4], NumberStyles.Float, CultureInfo.InvariantCulture, out s)
					|| !double.TryParse(f[5], NumberStyles.Float, CultureInfo.InvariantCulture, out w)
					|| !double.TryParse(f[6], NumberStyles.Float, CultureInfo.InvariantCulture, out n)
					|| !double.TryParse(f[7], NumberStyles.Float, CultureInfo.InvariantCulture, out e))
					continue;
				list.Rows.Add(f[0].Trim(), f[1].Trim(), scale, edition, s, w, n, e, f[8].Trim(), false);
			}
			return list;
		}
		#endregion
	}

	/// <summary>
	/// The Canadian Hydrographic Service's charts: their list, read again from the kept file
	/// after it was dropped (a profile switch sets CHS_Charts to null).
	/// </summary>
	public class CHSInterface
	{
		private ChartManagement mChartManagement;
		private DataTable mCHSCharts;

		public CHSInterface(ChartManagement chartManagement)
		{
			mChartManagement = chartManagement;
		}

		/// <summary>The CHS chart list, or null when none is kept.</summary>
		public DataTable CHS_Charts
		{
			get
			{
				if (mCHSCharts == null)
					mCHSCharts = mChartManagement.ReadKeptList(ChartSource.CHS);
				return mCHSCharts;
			}
			set { mCHSCharts = value; }
		}
	}
}
