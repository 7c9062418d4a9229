using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility;

namespace AlreRo.AlreRoWpfControls.UtilityClasses
{
	/// <summary>
	/// What the start sets up for the WPF windows: their opacity by day, and the on-screen
	/// keyboard for tablets (a touch screen attached and the general options' tablet mode on).
	/// </summary>
	public static partial class WPFGlobals
	{
		#region Fields
		private const int SM_DIGITIZER = 94;
		private const int NID_READY = 0x80;

		private static double mDayOpacity = 1.0;
		private static bool? mHidAttached;
		#endregion

		[DllImport("user32.dll")]
		private static extern int GetSystemMetrics(int index);

		/// <summary>The opacity of the WPF windows in day mode (opaque).</summary>
		public static double DayOpacity
		{
			get { return mDayOpacity; }
		}

		/// <summary>
		/// True when a touch screen (a ready digitizer) is attached; asked once, the answer is
		/// kept. Only Windows tells; elsewhere false.
		/// </summary>
		public static bool IsHidAttached()
		{
			if (mHidAttached == null)
			{
				bool attached = false;
				try
				{
					if (Environment.OSVersion.Platform == PlatformID.Win32NT)
						attached = (GetSystemMetrics(SM_DIGITIZER) & NID_READY) != 0;
				}
				catch (Exception e)
				{
					ErrorLog.Add(e, "WPFGlobals.IsHidAttached");
				}
				mHidAttached = attached;
			}
			return mHidAttached.Value;
		}

		/// <summary>
		/// A WPF text box got the focus: in tablet mode with a touch screen the on-screen keyboard
		/// opens.
		/// </summary>
		public static void ShowTouchKeyboard(object sender, RoutedEventArgs e)
		{
			Option options = ComponentToolbox.GetComponent("GeneralOptions") as Option;
			if (options == null || !options.TabletMode || !IsHidAttached())
				return;
			try
			{
				Process.Start("osk.exe");
			}
			catch (Exception ex)
			{
				ErrorLog.Add(ex, "WPFGlobals.ShowTouchKeyboard");
			}
		}
	}
}
