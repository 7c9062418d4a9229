using System;

namespace AlreRo.Common.Utility.SerialComm
{
	/// <summary>
	/// How a device is reached: its serial port (and the port's friendly name) at a baud rate, or a
	/// network address and port; and whether it is connected when the program starts.
	/// </summary>
	[Serializable]
	public class SerialOptions
	{
		#region Fields
		private int mBaudrate = 4800;
		private string mCOMPort = "COM1";
		private bool mConnectOnStartUp;
		private string mFriendlyName = String.Empty;
		private string mWebAddress = String.Empty;
		private int mWebPortNumber;
		#endregion

		#region Properties
		public int Baudrate
		{
			get { return mBaudrate; }
			set { mBaudrate = value; }
		}

		public string COMPort
		{
			get { return mCOMPort; }
			set { mCOMPort = value; }
		}

		public bool ConnectOnStartUp
		{
			get { return mConnectOnStartUp; }
			set { mConnectOnStartUp = value; }
		}

		public string FriendlyName
		{
			get { return mFriendlyName; }
			set { mFriendlyName = value; }
		}

		/// <summary>
		/// The host of a device reached over the network; empty for a serial device.
		/// </summary>
		public string WebAddress
		{
			get { return mWebAddress; }
			set { mWebAddress = value; }
		}

		public int WebPortNumber
		{
			get { return mWebPortNumber; }
			set { mWebPortNumber = value; }
		}

		/// <summary>
		/// Whether the port is a USB serial adapter, as its friendly name says.
		/// </summary>
		public bool IsUSBPort
		{
			get { return mFriendlyName != null && mFriendlyName.IndexOf("USB", StringComparison.OrdinalIgnoreCase) >= 0; }
		}
		#endregion
	}
}
