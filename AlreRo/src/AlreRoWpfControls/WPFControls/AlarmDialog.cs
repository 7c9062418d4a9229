/*
 * Builds the alarm-silencing window from the AlarmManager component and reads and writes the
 * manager's public flags directly, so a click takes effect on the manager at once. Each panel's
 * check boxes are made through AddAlarm with a getter and setter pair, which ties one box to one
 * manager flag. Without a registered manager the window is an empty panel, and its position is
 * neither restored nor saved. Because closing only hides the window, the same instance and its
 * boxes can be shown again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Modeling.Orienteering.Alarms;

namespace AlreRo.AlreRoWpfControls.WPFControls
{
	/// <summary>
	/// The alarm window: the alarm kinds in the registered AlarmManager's three panels (main,
	/// navigation objects, utilities — each shown as the manager says), each with a Silence box
	/// for the manager's silenced flag. It opens where the manager keeps its place and keeps the
	/// place when moved; closing only hides it.
	/// </summary>
	public class AlarmDialog : Window
	{
		#region Data Area
		private AlarmManager mAlarmManager;
		#endregion

		/// <summary>
		/// These two delegates let AddAlarm read and write any one silenced flag without knowing
		/// which field it is.
		/// </summary>
		private delegate bool GetSilent();
		private delegate void SetSilent(bool silent);

		public AlarmDialog()
		{
			Title = "Alarms";
			Width = 260;
			SizeToContent = SizeToContent.Height;
			Topmost = true;
			mAlarmManager = (AlarmManager)ComponentToolbox.GetComponent("AlarmManager");

			StackPanel panel = new StackPanel();
			if (mAlarmManager != null)
			{
				// The anonymous delegates capture this local, so each box keeps writing to the
				// manager the window was built with.
				AlarmManager am = mAlarmManager;
				if (am.mShowMain)
				{
					StackPanel main = AddGroup(panel, "Main");
					AddAlarm(main, "AIS", delegate { return am.mSilentAIS; }, delegate(bool s) { am.mSilentAIS = s; });
					AddAlarm(main, "HDOP", delegate { return am.mSilentHDOP; }, delegate(bool s) { am.mSilentHDOP = s; });
					AddAlarm(main, "Cross Track Error", delegate { return am.mSilentXTE; }, delegate(bool s) { am.mSilentXTE = s; });
					AddAlarm(main, "Speed", delegate { return am.mSilentSpeed; }, delegate(bool s) { am.mSilentSpeed = s; });
					AddAlarm(main, "Device Time Out", delegate { return am.mSilentTimeout; }, delegate(bool s) { am.mSilentTimeout = s; });
				}
				if (am.mShowNavObj)
				{
					StackPanel navigation = AddGroup(panel, "Navigation Objects");
					AddAlarm(navigation, "Waypoint", delegate { return am.mSilentWP; }, delegate(bool s) { am.mSilentWP = s; });
					AddAlarm(navigation, "Wheel Over", delegate { return am.mSilentWheel; }, delegate(bool s) { am.mSilentWheel = s; });
					AddAlarm(navigation, "Marker", delegate { return am.mSilentMarker; }, delegate(bool s) { am.mSilentMarker = s; });
					AddAlarm(navigation, "Zone", delegate { return am.mSilentZone; }, delegate(bool s) { am.mSilentZone = s; });
					AddAlarm(navigation, "Corridor", delegate { return am.SilentCorridor; }, delegate(bool s) { am.SilentCorridor = s; });
				}
				if (am.mShowUtilities)
				{
					StackPanel utilities = AddGroup(panel, "Utilities");
					AddAlarm(utilities, "Parallel Index Lines", delegate { return am.mSilentPIL; }, delegate(bool s) { am.mSilentPIL = s; });
				}
				// A stored place of exactly 0,0 counts as none, and the window then opens at WPF's
				// default location.
				if (am.mDialogX != 0 || am.mDialogY != 0)
				{
					WindowStartupLocation = WindowStartupLocation.Manual;
					Left = am.mDialogX;
					Top = am.mDialogY;
				}
				// Every move writes the place back, so the next AlarmDialog that is built opens
				// where this one was left.
				LocationChanged += delegate
				{
					am.mDialogX = Left;
					am.mDialogY = Top;
				};
			}
			Content = panel;
			Closing += delegate(object sender, System.ComponentModel.CancelEventArgs e)
			{
				e.Cancel = true;
				Hide();
			};
		}

		private static StackPanel AddGroup(StackPanel panel, string title)
		{
			GroupBox group = new GroupBox();
			group.Header = title;
			group.Margin = new Thickness(6);
			StackPanel alarms = new StackPanel();
			group.Content = alarms;
			panel.Children.Add(group);
			return alarms;
		}

		private static void AddAlarm(StackPanel group, string name, GetSilent getSilent, SetSilent setSilent)
		{
			CheckBox silence = new CheckBox();
			silence.Content = "Silence " + name;
			silence.Margin = new Thickness(4);
			// The box reads its flag only once, here; a change made to the flag elsewhere does not
			// update a box that is already built.
			silence.IsChecked = getSilent();
			// IsChecked is a nullable bool, and comparing it with true maps an unset (null) state
			// to not silenced.
			silence.Click += delegate { setSilent(silence.IsChecked == true); };
			group.Children.Add(silence);
		}
	}
}
