using System;
using System.Configuration;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Interactive.GPS;
using AlreRo.Common.Interactive.NMEA;
using AlreRo.Common.Utility.SerialComm;

namespace AlreRo.Common.Interactive.CPA.AIS
{
	/// <summary>
	/// The pilot's portable unit on the ship's pilot plug (the device comms manager of the global
	/// settings): while ConnectToPPN, its command port carries the ship's GPS, AIS and gyro
	/// sentences. A device set up for the PPN leaves its own port (kept in GPSComPort, AISComPort,
	/// GyroComPort, which the profile stores) and is given the PPN's sentences of its types.
	/// </summary>
	public class PPNManager
	{
		#region Fields
		private bool mConnectToPPN;
		private SerialOptions mCommandPortOptions = new SerialOptions();
		private SerialListener mCommandPort;
		private string mGPSComPort;
		private string mAISComPort;
		private string mGyroComPort;
		private TimeOutManager[] mDevices = new TimeOutManager[3];
		#endregion

		public PPNManager()
		{
			mCommandPortOptions.COMPort = ConfigurationSettings.AppSettings["PPNCommandPort"];
			mCommandPortOptions.Baudrate = 38400;
		}

		#region Properties
		public bool ConnectToPPN
		{
			get { return mConnectToPPN; }
			set { mConnectToPPN = value; }
		}

		/// <summary>The PPN's port (appSettings "PPNCommandPort"; 38400 baud).</summary>
		public SerialOptions CommandPortOptions
		{
			get { return mCommandPortOptions; }
		}

		public bool IsCommandPortOpen
		{
			get { return mCommandPort != null && mCommandPort.IsConnected; }
		}

		/// <summary>The GPS's own port, kept while the PPN serves it.</summary>
		public string GPSComPort
		{
			get { return mGPSComPort; }
		}

		public string AISComPort
		{
			get { return mAISComPort; }
		}

		public string GyroComPort
		{
			get { return mGyroComPort; }
		}
		#endregion

		#region Methods
		/// <summary>Opens the PPN's command port; its sentences go to the devices set up for it.</summary>
		public bool OpenCommandPort()
		{
			if (mCommandPort == null)
			{
				mCommandPort = new SerialListener(mCommandPortOptions);
				mCommandPort.LineReceived += new LineReceivedDelegate(CommandPort_LineReceived);
			}
			return mCommandPort.IsConnected || mCommandPort.Start();
		}

		public void SaveGPSComPort()
		{
			TimeOutManager gps = Device("GPSManager");
			if (gps != null)
				mGPSComPort = ((GPSManager)gps).Options.COMPort;
		}

		public void SaveAISComPort()
		{
			TimeOutManager ais = Device("AISManager");
			if (ais != null)
				mAISComPort = ((AISManager)ais).Options.AISSerialPortOptions.COMPort;
		}

		public void SaveGyroComPort()
		{
			TimeOutManager gyro = Device("GyroManager");
			if (gyro != null)
				mGyroComPort = ((GyroManager.GyroManager)gyro).GyroOptions.COMPort;
		}

		public void SetupGPSForPPN()
		{
			SetupForPPN(0, Device("GPSManager"));
		}

		public void SetupAISForPPN()
		{
			SetupForPPN(1, Device("AISManager"));
		}

		public void SetupGyroForPPN()
		{
			SetupForPPN(2, Device("GyroManager"));
		}

		private void SetupForPPN(int slot, TimeOutManager device)
		{
			if (device == null)
				return;
			device.Disconnect();
			mDevices[slot] = device;
		}

		private static TimeOutManager Device(string name)
		{
			return ComponentToolbox.GetComponent(name) as TimeOutManager;
		}

		/// <summary>Hands a sentence to each device set up for the PPN that takes its type.</summary>
		private void CommandPort_LineReceived(string line)
		{
			if (!mConnectToPPN)
				return;
			NMEASentence sentence = NMEASentence.Parse(line);
			if (sentence == null)
				return;
			foreach (TimeOutManager device in mDevices)
			{
				if (device != null && device.Handles(sentence.Type))
					device.ProcessLine(line);
			}
		}
		#endregion
	}
}
