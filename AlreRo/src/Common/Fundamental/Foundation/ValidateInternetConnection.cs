using System;
using System.Configuration;
using System.Net.Sockets;

namespace AlreRo.Common.Fundamental.Foundation
{
	/// <summary>
	/// Tells whether the program can reach the internet, by opening a connection to the address
	/// of the appSettings key "InternetTestAddress" (host:port). Without the key it asks
	/// 127.0.0.1:80, so no outside host is called unless a setting names one.
	/// </summary>
	public sealed class ValidateInternetConnection
	{
		#region Fields
		private const string DEFAULT_ADDRESS = "127.0.0.1:80";
		private const int TIMEOUT_MILLISECONDS = 3000;
		#endregion

		private ValidateInternetConnection()
		{
		}

		/// <summary>
		/// True when a connection to the test address opens within three seconds.
		/// </summary>
		public static bool TestInternetConnection()
		{
			string address = ConfigurationSettings.AppSettings["InternetTestAddress"];
			if (address == null || address.Length == 0)
				address = DEFAULT_ADDRESS;

			try
			{
				int colon = address.LastIndexOf(':');
				string host = colon < 0 ? address : address.Substring(0, colon);
				int port = colon < 0 ? 80 : int.Parse(address.Substring(colon + 1));
				using (TcpClient client = new TcpClient())
				{
					IAsyncResult result = client.BeginConnect(host, port, null, null);
					if (!result.AsyncWaitHandle.WaitOne(TIMEOUT_MILLISECONDS))
						return false;
					client.EndConnect(result);
					return client.Connected;
				}
			}
			catch (Exception)
			{
				return false;
			}
		}
	}
}
