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
		#endregion

		/// <summary>The update server's address, ending in a slash.</summary>
		private static string ServerUrl
		{
			get
			{
				string url = ConfigurationSettings.AppSettings["AutoUpdateServerUrl"];
				if (String.IsNullOrEmpty(url))
					url = DEFAULT_SERVER_URL;
				return url.EndsWith("/") ? url : url + "/";
			}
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
