using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using AlreRo.ChartUpdaterLibrary.Classes;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.ChartUpdaterLibrary.Controls
{
	/// <summary>
	/// The chart updater (registered as "ChartUpdaterManager"): the chart list of the current
	/// chart source with each chart's state, the charts downloaded from it (double click a chart
	/// to download it) and their history. The list's outlines go to the ChartBoundaryManager.
	/// The profile keeps the current source in its layouts' state under the control's Name (not a
	/// layout's name, whose row holds a visibility).
	/// </summary>
	public class ChartUpdaterMainControl : UserControl
	{
		#region Fields
		private const string HISTORY_FILE = "DownloadHistory.xml";

		private ChartSource mCurrentChartSource = ChartSource.ChartUpdater;
		private DataTable mDownloadHistory = NewDownloadHistory();
		private volatile bool mIsBusy;
		private ListView mChartList = new ListView();
		#endregion

		public ChartUpdaterMainControl()
		{
			Name = "ChartUpdaterMainControl";
			mChartList.Dock = DockStyle.Fill;
			mChartList.View = View.Details;
			mChartList.FullRowSelect = true;
			foreach (string column in new string[] { "Number", "Title", "Scale", "Edition", "Installed" })
				mChartList.Columns.Add(column, 100);
			mChartList.DoubleClick += new EventHandler(ChartList_DoubleClick);
			Controls.Add(mChartList);
		}

		#region Properties
		/// <summary>True while chart lists or charts are being downloaded.</summary>
		public bool IsBusy
		{
			get { return mIsBusy; }
		}

		/// <summary>The charts downloaded: Chart, Title, Edition, Source, Date, File.</summary>
		public DataTable DownloadHistory
		{
			get { return mDownloadHistory; }
		}

		/// <summary>True when a chart list of any source is kept.</summary>
		public bool HasChartTables
		{
			get { return ChartUpdaterGlobals.ChartManagement != null && ChartUpdaterGlobals.ChartManagement.HasChartLists; }
		}

		public ChartSource CurrentChartSource
		{
			get { return mCurrentChartSource; }
		}

		/// <summary>The current source's chart list, or null when none is kept.</summary>
		public DataTable CurrentChartList
		{
			get { return ChartUpdaterGlobals.ChartManagement == null ? null : ChartUpdaterGlobals.ChartManagement.GetChartList(mCurrentChartSource); }
		}
		#endregion

		#region Methods
		private static DataTable NewDownloadHistory()
		{
			DataTable history = new DataTable("DownloadHistory");
			history.Columns.Add("Chart", typeof(string));
			history.Columns.Add("Title", typeof(string));
			history.Columns.Add("Edition", typeof(int));
			history.Columns.Add("Source", typeof(string));
			history.Columns.Add("Date", typeof(DateTime));
			history.Columns.Add("File", typeof(string));
			return history;
		}

		/// <summary>
		/// Reads the kept chart lists and the download history (DownloadHistory.xml, written when
		/// the program closes) and shows the current source's list.
		/// </summary>
		public void InitializeChartUpdater()
		{
			if (ChartUpdaterGlobals.ChartManagement == null)
				ChartUpdaterGlobals.ChartManagement = new ChartManagement();
			string file = Path.Combine(ChartUpdaterGlobals.ChartUpdaterFolder, HISTORY_FILE);
			mDownloadHistory.Clear();
			try
			{
				if (File.Exists(file))
					mDownloadHistory.ReadXml(file);
			}
			catch (Exception e)
			{
				ErrorLog.Add(e, "ChartUpdaterMainControl.InitializeChartUpdater " + file);
			}
			UpdateChartList();
		}

		/// <summary>Shows the source's chart list.</summary>
		public void SetCurrentChartSource(ChartSource source)
		{
			mCurrentChartSource = source;
			UpdateChartList();
		}

		/// <summary>
		/// Shows the current source's chart list again, each chart marked installed when its file
		/// is in the Charts folder, and its outlines on the charts.
		/// </summary>
		public void UpdateChartList()
		{
			DataTable list = CurrentChartList;
			mChartList.Items.Clear();
			if (list != null)
			{
				foreach (DataRow chart in list.Rows)
				{
					chart["Installed"] = File.Exists(Path.Combine(ChartUpdaterGlobals.ChartsFolder, Path.GetFileName((string)chart["File"])));
					ListViewItem item = new ListViewItem(new string[] { (string)chart["Number"], (string)chart["Title"],
						"1:" + chart["Scale"], chart["Edition"].ToString(), (bool)chart["Installed"] ? "Yes" : "No" });
					item.Tag = chart;
					mChartList.Items.Add(item);
				}
			}
			ChartBoundaryManager boundaries = ComponentToolbox.GetComponent("ChartBoundaryManager") as ChartBoundaryManager;
			if (boundaries != null)
				boundaries.SetCharts(list);
		}

		/// <summary>Fetches every source's chart list from the server and shows the current one; gives the number fetched.</summary>
		public int UpdateChartLists()
		{
			if (ChartUpdaterGlobals.ChartManagement == null)
				ChartUpdaterGlobals.ChartManagement = new ChartManagement();
			mIsBusy = true;
			try
			{
				return ChartUpdaterGlobals.ChartManagement.DownloadChartLists();
			}
			finally
			{
				mIsBusy = false;
				UpdateChartList();
			}
		}

		/// <summary>
		/// Downloads a chart of the current list into the Charts folder, adds it to the download
		/// history and imports it (Action.ImportSingleChart, which logs a failed import); false
		/// (logged) when the chart is not listed or can't be fetched.
		/// </summary>
		public bool DownloadChart(string number)
		{
			DataTable list = CurrentChartList;
			DataRow chart = list == null ? null : list.Rows.Find(number);
			if (chart == null)
				return false;
			mIsBusy = true;
			try
			{
				string file = ChartUpdaterGlobals.ChartManagement.DownloadChart(chart);
				mDownloadHistory.Rows.Add(chart["Number"], chart["Title"], chart["Edition"], mCurrentChartSource.ToString(), DateTime.Now, file);
				IAction import = Binder.GetAction("Action.ImportSingleChart");
				if (import != null)
					import.Execute(file, ActionEventArgs.Empty);
				return true;
			}
			catch (Exception e)
			{
				ErrorLog.Add(e, "ChartUpdaterMainControl.DownloadChart " + number);
				return false;
			}
			finally
			{
				mIsBusy = false;
				UpdateChartList();
			}
		}

		private void ChartList_DoubleClick(object sender, EventArgs e)
		{
			if (mChartList.SelectedItems.Count > 0)
				DownloadChart((string)((DataRow)mChartList.SelectedItems[0].Tag)["Number"]);
		}
		#endregion
	}
}
