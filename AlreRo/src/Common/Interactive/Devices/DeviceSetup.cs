using System;
using System.ComponentModel;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Interactive.NMEA;
using AlreRo.Common.Utility.SerialComm;

namespace AlreRo.Common.Interactive.Devices
{
	/// <summary>
	/// One device's page of the device set-up window (DeviceSetupDisplay): the port, baud rate and
	/// connect-on-start-up of the device manager registered under the name, and Connected, which
	/// connects or disconnects it. Without that manager the values go nowhere and it stays
	/// disconnected.
	/// </summary>
	public abstract class DeviceSetup
	{
		#region Fields
		private TimeOutManager mManager;
		private SerialOptions mOptions;
		#endregion

		protected DeviceSetup(string managerName)
		{
			mManager = ComponentToolbox.GetComponent(managerName) as TimeOutManager;
			mOptions = mManager == null ? new SerialOptions() : mManager.Listener.Options;
		}

		#region Properties
		/// <summary>The device's page of the help file.</summary>
		[Browsable(false)]
		public abstract string HelpTopicPage { get; }

		[Category("Port"), Description("The serial port the device is on.")]
		public string Port
		{
			get { return mOptions.COMPort; }
			set { mOptions.COMPort = value; }
		}

		[Category("Port"), Description("The speed the device sends at.")]
		public int BaudRate
		{
			get { return mOptions.Baudrate; }
			set { mOptions.Baudrate = value; }
		}

		[Category("Connection"), Description("Connect the device when the program starts.")]
		public bool ConnectOnStartUp
		{
			get { return mOptions.ConnectOnStartUp; }
			set
			{
				mOptions.ConnectOnStartUp = value;
				Option option = ComponentToolbox.GetComponent("GeneralOptions") as Option;
				if (option != null)
					option.OnDeviceReconnectSetupChanged();
			}
		}

		[Category("Connection"), Description("Connects to the device on its port, or disconnects it.")]
		public bool Connected
		{
			get { return mManager != null && mManager.IsConnected; }
			set
			{
				if (mManager == null || value == mManager.IsConnected)
					return;
				if (value)
					mManager.Connect();
				else
					mManager.Disconnect();
			}
		}
		#endregion
	}

	/// <summary>The GPS's set-up (GPSManager).</summary>
	public class GPSSetup : DeviceSetup
	{
		public GPSSetup() : base("GPSManager") { }

		public override string HelpTopicPage
		{
			get { return "gps.html"; }
		}
	}

	/// <summary>The AIS receiver's set-up (AISManager).</summary>
	public class AISSetup : DeviceSetup
	{
		public AISSetup() : base("AISManager") { }

		public override string HelpTopicPage
		{
			get { return "ais.html"; }
		}
	}

	/// <summary>The gyro compass's set-up (GyroManager).</summary>
	public class GyroSetup : DeviceSetup
	{
		public GyroSetup() : base("GyroManager") { }

		public override string HelpTopicPage
		{
			get { return "gyro.html"; }
		}
	}
}
