using System;
using System.Management;
using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.Common.Interactive.ScreenBrightness
{
	/// <summary>
	/// The brightness of the built-in display (laptop and panel screens), through WMI
	/// (WmiMonitorBrightness): Increase and Decrease step it by STEP percent within 0..100. A
	/// screen whose brightness WMI doesn't set (a desktop monitor, no WMI) is left alone and the
	/// failure logged.
	/// </summary>
	public class Brightness
	{
		#region Data Area
		private const int STEP = 10;
		private const string WMI_SCOPE = "root\\WMI";
		#endregion

		public void Increase()
		{
			Change(STEP);
		}

		public void Decrease()
		{
			Change(-STEP);
		}

		/// <summary>The level clamped to 0..100 after the step.</summary>
		public static byte Stepped(int current, int step)
		{
			return (byte)Math.Max(0, Math.Min(100, current + step));
		}

		private static void Change(int step)
		{
			try
			{
				int current = -1;
				using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(WMI_SCOPE, "SELECT CurrentBrightness FROM WmiMonitorBrightness"))
					foreach (ManagementObject screen in searcher.Get())
						current = Convert.ToInt32(screen["CurrentBrightness"]);
				if (current < 0)
					return;
				using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(WMI_SCOPE, "SELECT * FROM WmiMonitorBrightnessMethods"))
					foreach (ManagementObject screen in searcher.Get())
						screen.InvokeMethod("WmiSetBrightness", new object[] { (uint)1, Stepped(current, step) });
			}
			catch (Exception e)
			{
				ErrorLog.Add(e, "Brightness.Change");
			}
		}
	}
}
