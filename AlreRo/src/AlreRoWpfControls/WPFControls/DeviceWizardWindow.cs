/*
 * Builds a tabbed window in code, one tab per device, each made by DevicePage. A page's check box
 * writes its static flag through the CheckedSetter it is given, and both that box and
 * connect-on-start-up call SetupChanged. For GPS, AIS and gyro, DevicePage looks the manager up by
 * name in ComponentToolbox, and OptionsOf maps it to its SerialOptions. Without a manager or
 * options the page holds only the check box. Port and baud are written into the options only when
 * Connect is pressed. The button label and status text are refreshed when the page is built and
 * after each Connect click, not from the manager's own events.
 */
using System;
using System.IO.Ports;
using System.Windows;
using System.Windows.Controls;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Interactive.CPA.AIS;
using AlreRo.Common.Interactive.GPS;
using AlreRo.Common.Interactive.NMEA;
using AlreRo.Common.Utility.SerialComm;
using GyroManager = AlreRo.Common.Interactive.GyroManager.GyroManager;

namespace AlreRo.AlreRoWpfControls.WPFControls
{
	/// <summary>
	/// The device set-up window: a page for each device the user may have (GPS, AIS, gyro, ARPA,
	/// anemometer, depth sounder, autopilot) with "I have this device" (the static *Checked flags
	/// the profile keeps and Action.ReconnectDevices reads); for the devices with a manager, the
	/// port, baud rate, connect-on-start-up and Connect/Disconnect. The action that opens it picks
	/// the first page (Action.ShowGPSSetup, ShowAISSetup, ShowGyroSetup; ShowDeviceSetup = all).
	/// A change of the flags or of connect-on-start-up is told to the general options
	/// (DeviceReconnectSetupChanged).
	/// </summary>
	public class DeviceWizardWindow : Window
	{
		#region Static flags
		/// <summary>
		/// The flags are read only when a window is built, so each new window shows the values set
		/// here or by the profile up to then.
		/// </summary>
		public static bool GpsChecked;
		public static bool AisChecked;
		public static bool GyroChecked;
		public static bool ArpaChecked;
		public static bool AnemometerChecked;
		public static bool DepthChecked;
		public static bool AutopilotChecked;
		#endregion

		#region Constructor
		public DeviceWizardWindow(string actionName)
		{
			Title = "Device Setup";
			Width = 420;
			SizeToContent = SizeToContent.Height;
			WindowStartupLocation = WindowStartupLocation.CenterScreen;

			TabControl tabs = new TabControl();
			tabs.Items.Add(DevicePage("GPS", "GPSManager", GpsChecked, delegate(bool c) { GpsChecked = c; }));
			tabs.Items.Add(DevicePage("AIS", "AISManager", AisChecked, delegate(bool c) { AisChecked = c; }));
			tabs.Items.Add(DevicePage("Gyro", "GyroManager", GyroChecked, delegate(bool c) { GyroChecked = c; }));
			tabs.Items.Add(DevicePage("ARPA", null, ArpaChecked, delegate(bool c) { ArpaChecked = c; }));
			tabs.Items.Add(DevicePage("Anemometer", null, AnemometerChecked, delegate(bool c) { AnemometerChecked = c; }));
			tabs.Items.Add(DevicePage("Depth Sounder", null, DepthChecked, delegate(bool c) { DepthChecked = c; }));
			tabs.Items.Add(DevicePage("Autopilot", null, AutopilotChecked, delegate(bool c) { AutopilotChecked = c; }));
			// Any other action name, Action.ShowGPSSetup and Action.ShowDeviceSetup among them,
			// opens the GPS page (index 0); the indices follow the order the tabs are added above.
			tabs.SelectedIndex = actionName == "Action.ShowAISSetup" ? 1 : actionName == "Action.ShowGyroSetup" ? 2 : 0;

			Button close = new Button();
			close.Content = "Close";
			// IsCancel lets Escape close the window as well.
			close.IsCancel = true;
			close.Width = 75;
			close.Margin = new Thickness(8);
			close.HorizontalAlignment = HorizontalAlignment.Right;
			close.Click += delegate { Close(); };

			StackPanel panel = new StackPanel();
			panel.Children.Add(tabs);
			panel.Children.Add(close);
			Content = panel;
		}
		#endregion

		#region Methods
		/// <summary>
		/// Each page gets a setter for its own static flag, so one DevicePage serves all seven
		/// devices.
		/// </summary>
		private delegate void CheckedSetter(bool value);

		/// <summary>
		/// One device's page; the port settings only when a manager of that name is registered.
		/// </summary>
		private TabItem DevicePage(string title, string managerName, bool isChecked, CheckedSetter setChecked)
		{
			StackPanel page = new StackPanel();
			page.Margin = new Thickness(8);
			CheckBox have = new CheckBox();
			have.Content = "I have a " + title + " device";
			have.IsChecked = isChecked;
			have.Click += delegate
			{
				setChecked(have.IsChecked == true);
				SetupChanged();
			};
			page.Children.Add(have);

			// ARPA, anemometer, depth sounder and autopilot pass a null name and get no manager;
			// an unregistered name, or a component that isn't a TimeOutManager, also gives null.
			TimeOutManager manager = managerName == null ? null : ComponentToolbox.GetComponent(managerName) as TimeOutManager;
			// OptionsOf gives null for a null manager and for any manager other than GPS, AIS or
			// gyro, and then the port controls are left out.
			SerialOptions options = OptionsOf(manager);
			if (options != null)
			{
				ComboBox port = new ComboBox();
				port.IsEditable = true;
				// GetPortNames lists only the ports present now; the box is editable so an
				// unlisted port can still be typed.
				foreach (string name in SerialPort.GetPortNames())
					port.Items.Add(name);
				port.Text = options.COMPort;
				ComboBox baud = new ComboBox();
				foreach (int rate in new int[] { 4800, 9600, 19200, 38400, 57600, 115200 })
					baud.Items.Add(rate);
				// If the stored rate isn't one of the six listed, nothing is selected and Connect
				// keeps the stored rate.
				baud.SelectedItem = options.Baudrate;
				CheckBox onStartUp = new CheckBox();
				onStartUp.Content = "Connect on start-up";
				onStartUp.IsChecked = options.ConnectOnStartUp;
				onStartUp.Click += delegate
				{
					options.ConnectOnStartUp = onStartUp.IsChecked == true;
					SetupChanged();
				};
				TextBlock status = new TextBlock();
				Button connect = new Button();
				connect.Width = 100;
				connect.HorizontalAlignment = HorizontalAlignment.Left;
				// Typed as RoutedEventHandler but only called as update(null, null); it ignores
				// its arguments and reads IsConnected.
				RoutedEventHandler update = delegate
				{
					connect.Content = manager.IsConnected ? "Disconnect" : "Connect";
					status.Text = manager.Name + (manager.IsConnected ? ": Connected" : ": Disconnected");
				};
				connect.Click += delegate
				{
					if (manager.IsConnected)
						manager.Disconnect();
					else
					{
						// The port and baud take effect only here, just before connecting;
						// choosing them without pressing Connect leaves the options unchanged.
						options.COMPort = port.Text;
						if (baud.SelectedItem != null)
							options.Baudrate = (int)baud.SelectedItem;
						manager.Connect();
					}
					// Reads IsConnected right after the call, so the label and status show the
					// state as it stands at that moment.
					update(null, null);
				};
				update(null, null);
				page.Children.Add(new Label() { Content = "Port" });
				page.Children.Add(port);
				page.Children.Add(new Label() { Content = "Baud rate" });
				page.Children.Add(baud);
				page.Children.Add(onStartUp);
				page.Children.Add(connect);
				page.Children.Add(status);
			}
			TabItem tab = new TabItem();
			tab.Header = title;
			tab.Content = page;
			return tab;
		}

		/// <summary>Tells the general options that the devices' set-up changed.</summary>
		private static void SetupChanged()
		{
			// Looked up by name on each change; with no GeneralOptions registered, the change is
			// not passed on.
			Option option = ComponentToolbox.GetComponent("GeneralOptions") as Option;
			if (option != null)
				option.OnDeviceReconnectSetupChanged();
		}

		private static SerialOptions OptionsOf(TimeOutManager manager)
		{
			// The AIS manager's serial settings sit one level down in its options, and the gyro's
			// are in GyroOptions.
			if (manager is GPSManager)
				return ((GPSManager)manager).Options;
			if (manager is AISManager)
				return ((AISManager)manager).Options.AISSerialPortOptions;
			if (manager is GyroManager)
				return ((GyroManager)manager).GyroOptions;
			return null;
		}
		#endregion
	}
}
