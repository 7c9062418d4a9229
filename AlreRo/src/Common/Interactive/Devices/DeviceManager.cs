using System;
using System.Collections;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Interactive.NMEA;

namespace AlreRo.Common.Interactive.Devices
{
	/// <summary>
	/// The program's NMEA device managers, as StartupManager registers them (GPS, AIS, gyro, depth
	/// sounder, anemometer): the ones the device finder listens for.
	/// </summary>
	public class DeviceManager
	{
		private static readonly string[] mNames = { "GPSManager", "AISManager", "GyroManager", "DepthFinderManager", "WindInstrumentManager" };

		/// <summary>The registered managers, in that order.</summary>
		public TimeOutManager[] DeviceManagers
		{
			get
			{
				ArrayList managers = new ArrayList();
				foreach (string name in mNames)
				{
					TimeOutManager manager = ComponentToolbox.GetComponent(name) as TimeOutManager;
					if (manager != null)
						managers.Add(manager);
				}
				return (TimeOutManager[])managers.ToArray(typeof(TimeOutManager));
			}
		}
	}
}
