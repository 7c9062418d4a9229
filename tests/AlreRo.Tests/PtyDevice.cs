using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using AlreRo.Common.Interactive.NMEA;
using Xunit;

namespace AlreRo.Tests
{
	/// <summary>
	/// What the device tests share: a device on a pseudo-terminal pair (socat), and waiting for what
	/// its sentences make happen.
	/// </summary>
	internal static class PtyDevice
	{
		/// <summary>Starts the pair: the device's end is the link + "0", the program's port the link + "1".</summary>
		public static Process Start(string link)
		{
			Process socat = Process.Start(new ProcessStartInfo("socat", String.Format("pty,raw,echo=0,link={0}0 pty,raw,echo=0,link={0}1", link)) { UseShellExecute = false });
			Assert.True(WaitFor(() => File.Exists(link + "0") && File.Exists(link + "1")), "socat made no pty pair");
			return socat;
		}

		/// <summary>Writes the sentences into the device's end, as the device would.</summary>
		public static void Send(string link, params string[] bodies)
		{
			using (FileStream fs = new FileStream(link + "0", FileMode.Open, FileAccess.Write, FileShare.ReadWrite))
				foreach (string body in bodies)
				{
					byte[] bytes = Encoding.ASCII.GetBytes(NMEASentence.Build(body) + "\r\n");
					fs.Write(bytes, 0, bytes.Length);
				}
		}

		/// <summary>Whether the condition came true within the seconds (looked at every 50 ms).</summary>
		public static bool WaitFor(Func<bool> condition, int seconds = 5)
		{
			DateTime end = DateTime.UtcNow.AddSeconds(seconds);
			while (!condition())
			{
				if (DateTime.UtcNow > end)
					return false;
				Thread.Sleep(50);
			}
			return true;
		}
	}
}
