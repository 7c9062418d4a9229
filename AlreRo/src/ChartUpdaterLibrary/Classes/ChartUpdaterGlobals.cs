using System;
using System.Configuration;
using System.IO;
using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.ChartUpdaterLibrary.Classes
{
	/// <summary>
	/// What every part of the chart updater shares: its folder (chart lists, downloaded charts,
	/// DownloadHistory.xml), the chart-update server's address and the chart lists.
	/// </summary>
	public sealed class ChartUpdaterGlobals
	{
		#region Fields
		/// <summary>Used when the appSettings key "ChartUpdaterServerUrl" is not set.</summary>
		private const string DEFAULT_SERVER_URL = "http://127.0.0.1:8733/";

		private static string mChartUpdaterFolder;
		private static string mServerUrl = ConfigurationSettings.AppSettings["ChartUpdaterServerUrl"];
		private static ChartManagement mChartManagement;
		#endregion

		private ChartUpdaterGlobals()
		{
		}

		#region Properties
		/// <summary>
		/// The chart updater's folder, "ChartUpdater" in the user's data folder unless set; made
		/// when missing.
		/// </summary>
		public static string ChartUpdaterFolder
		{
			get
			{
				if (mChartUpdaterFolder == null)
					mChartUpdaterFolder = Path.Combine(ProductInfo.DataPath, "ChartUpdater");
				Directory.CreateDirectory(mChartUpdaterFolder);
				return mChartUpdaterFolder;
			}
			set { mChartUpdaterFolder = value; }
		}

		/// <summary>Where downloaded charts are saved.</summary>
		public static string ChartsFolder
		{
			get { return Directory.CreateDirectory(Path.Combine(ChartUpdaterFolder, "Charts")).FullName; }
		}

		/// <summary>
		/// The chart-update server's address (appSettings "ChartUpdaterServerUrl"; 127.0.0.1 when
		/// unset), ending in a slash.
		/// </summary>
		public static string ServerUrl
		{
			get
			{
				string url = String.IsNullOrEmpty(mServerUrl) ? DEFAULT_SERVER_URL : mServerUrl;
				return url.EndsWith("/") ? url : url + "/";
			}
			set { mServerUrl = value; }
		}

		/// <summary>The chart lists; null until the chart updater is initialized.</summary>
		public static ChartManagement ChartManagement
		{
			get { return mChartManagement; }
			set { mChartManagement = value; }
		}
		#endregion
	}
}
