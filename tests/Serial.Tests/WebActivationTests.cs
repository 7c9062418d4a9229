using System.IO;
using System.Net;
using System.Net.Sockets;
using V3SerialLibrary;
using WebActivation.V3WebActivation;
using WebActivationServer;
using Xunit;

namespace Serial.Tests
{
	/// <summary>
	/// Online activation, S63 ID and maintenance check through the web service, against the
	/// stand-in licence server on 127.0.0.1 (it always refuses).
	/// </summary>
	public class WebActivationTests
	{
		private static int FreePort()
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		[Fact]
		public void OnlineActivation_RefusalIsHandled()
		{
			string serial = V3SerialInterface.GenerateSerial("BP", "CDT", "3.0", 'F', 42, "", 25, 5);
			string id = V3SerialInterface.GetComputerID();
			int port = FreePort();
			WebActivationService.DefaultUrl = "http://127.0.0.1:" + port + "/WebActivation.asmx";

			using (ActivationServer server = new ActivationServer(port, Path.GetTempPath()))
			{
				server.Start();
				Assert.Equal("Im sorry but your serial number is not valid", V3SerialInterface.GetActivationCodeFromWeb(serial, id, "NavCruiser3Pro", "3.0"));
				Assert.Equal("", V3SerialInterface.GetS63IDCodeFromWeb(serial, id));
				Assert.False(V3SerialInterface.VerifyMaintenanceFromWeb(serial));
			}

			// Server gone: activation can't be had now, and the maintenance check gives the benefit of the doubt.
			Assert.Equal("Im sorry but the program cannot activate at this time", V3SerialInterface.GetActivationCodeFromWeb(serial, id, "NavCruiser3Pro", "3.0"));
			Assert.Equal("", V3SerialInterface.GetS63IDCodeFromWeb(serial, id));
			Assert.True(V3SerialInterface.VerifyMaintenanceFromWeb(serial));
		}
	}
}
