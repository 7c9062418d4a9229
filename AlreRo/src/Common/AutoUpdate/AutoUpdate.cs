using System;
using System.Configuration;
using System.IO;
using System.Net;
using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.Common.AutoUpdate
{
	/// <summary>
	/// The program's updates: whether the serial's maintenance agreement still covers them, the
	/// address of the latest patch for a version, and the update manager program that installs
	/// it. Patches and the update manager come from the update server (appSettings
	/// "AutoUpdateServerUrl"; 127.0.0.1 when unset); a server that can't be reached means no update.
	/// </summary>
	public class AutoUpdate
	{
		#region Fields
		/// <summary>Used when the appSettings key "AutoUpdateServerUrl" is not set.</summary>
		private const string DEFAULT_SERVER_URL = "http://127.0.0.1:8734/autoupdate/";
		private const string UPDATE_MANAGER = "AutoUpdateManager.exe";

		private static string mServerUrl = ConfigurationSettings.AppSettings["AutoUpdateServerUrl"];
		#endregion

		#region Types
		/// <summary>How a download went.</summary>
		public enum Error
		{
			NSE_NoError,
			NSE_DownloadFailed
		}

		/// <summary>A download kept as text (the server's answer to a query) instead of a file.</summary>
		public class StringResource
		{
			private string mText = String.Empty;

			internal string Text
			{
				set { mText = value; }
			}

			public override string ToString()
			{
				return mText;
			}
		}
		#endregion

		/// <summary>
		/// The update server's address (appSettings "AutoUpdateServerUrl" unless set), ending in a
		/// slash (also the help updates').
		/// </summary>
		public static string ServerUrl
		{
			get
			{
				string url = mServerUrl;
				if (String.IsNullOrEmpty(url))
					url = DEFAULT_SERVER_URL;
				return url.EndsWith("/") ? url : url + "/";
			}
			set { mServerUrl = value; }
		}

		/// <summary>
		/// True while the serial's maintenance agreement lets the product update: the activation
		/// service's answer, true when the service can't be reached.
		/// </summary>
		public bool CheckUpdateDelinquent(string product, string version, string serial)
		{
			return V3SerialLibrary.V3SerialInterface.VerifyMaintenanceFromWeb(serial);
		}

		/// <summary>
		/// The address of the latest patch for the product's version and serial; empty when there is
		/// none, null when the server can't be reached.
		/// </summary>
		public string GetLatestPatchUrl(string product, string version, string serial)
		{
			string query = "latestpatchurl.php?ProductName=" + Uri.EscapeDataString(product) +
				"&Version=" + Uri.EscapeDataString(version) + "&Serial=" + Uri.EscapeDataString(serial ?? "");
			try
			{
				using (WebClient client = new WebClient())
					return client.DownloadString(ServerUrl + query).Trim();
			}
			catch (WebException ex)
			{
				ErrorLog.Add(ex, "AutoUpdate.GetLatestPatchUrl");
				return null;
			}
		}

		/// <summary>
		/// Downloads the address: its text into the resource, or without one the file into the
		/// folder. NSE_DownloadFailed when the server can't be reached or refuses.
		/// </summary>
		public Error DownloadFile(string url, string folder, StringResource resource)
		{
			try
			{
				using (WebClient client = new WebClient())
				{
					if (resource != null)
						resource.Text = client.DownloadString(url).Trim();
					else
						client.DownloadFile(url, Path.Combine(folder, Path.GetFileName(new Uri(url).LocalPath)));
				}
				return Error.NSE_NoError;
			}
			catch (WebException ex)
			{
				ErrorLog.Add(ex, "AutoUpdate.DownloadFile " + url);
				return Error.NSE_DownloadFailed;
			}
		}

		/// <summary>
		/// Downloads the update manager program into the folder; its path, or null when it could not
		/// be downloaded.
		/// </summary>
		public string DownloadAutoUpdateManager(string workingDir)
		{
			string file = Path.Combine(workingDir, UPDATE_MANAGER);
			try
			{
				using (WebClient client = new WebClient())
					client.DownloadFile(ServerUrl + UPDATE_MANAGER, file);
				return file;
			}
			catch (WebException ex)
			{
				ErrorLog.Add(ex, "AutoUpdate.DownloadAutoUpdateManager");
				return null;
			}
		}
	}
}
