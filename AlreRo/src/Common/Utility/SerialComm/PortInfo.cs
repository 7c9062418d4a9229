using System;
using System.Collections;
using System.IO;
using System.IO.Ports;

namespace AlreRo.Common.Utility.SerialComm
{
	/// <summary>
	/// A serial port of the computer: the path it is opened by, the name shown for it and whether it
	/// is a USB adapter (1) or not (0).
	/// </summary>
	public class PortInfo
	{
		public string strDevPath;
		public string strFriendlyName;
		public int bUsbDevice;

		public PortInfo(string devPath, string friendlyName, int usbDevice)
		{
			strDevPath = devPath;
			strFriendlyName = friendlyName;
			bUsbDevice = usbDevice;
		}

		public override string ToString()
		{
			return strFriendlyName;
		}
	}

	/// <summary>
	/// Lists the serial ports: the system's port names, and on Unix the serial, USB-serial and
	/// modem-class devices under /dev.
	/// </summary>
	public class EnumComPorts
	{
		/// <summary>The ports found, sorted by path; null when the list can't be had.</summary>
		public static PortInfo[] EnumerateComPorts()
		{
			try
			{
				ArrayList paths = new ArrayList(SerialPort.GetPortNames());
				if (Environment.OSVersion.Platform == PlatformID.Unix && Directory.Exists("/dev"))
					foreach (string pattern in new string[] { "ttyS*", "ttyUSB*", "ttyACM*" })
						foreach (string path in Directory.GetFiles("/dev", pattern))
							if (!paths.Contains(path))
								paths.Add(path);
				paths.Sort();
				PortInfo[] ports = new PortInfo[paths.Count];
				for (int i = 0; i < ports.Length; i++)
				{
					string path = (string)paths[i];
					bool usb = path.IndexOf("USB", StringComparison.OrdinalIgnoreCase) >= 0 || path.IndexOf("ACM", StringComparison.Ordinal) >= 0;
					ports[i] = new PortInfo(path, usb ? Path.GetFileName(path) + " (USB)" : Path.GetFileName(path), usb ? 1 : 0);
				}
				return ports;
			}
			catch (Exception)
			{
				return null;
			}
		}
	}
}
