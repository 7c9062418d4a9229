using System;
using AlreRo.Common.Interactive.GPS;
using AlreRo.Common.Utility.SerialComm;

namespace AlreRo.Common.Interactive.NMEA
{
	/// <summary>
	/// A device the device finder heard: the manager that handles it, the port settings it was
	/// heard on and the protocol it talks.
	/// </summary>
	public class SerialDeviceDescription
	{
		#region Fields
		private TimeOutManager mManager;
		private SerialOptions mOptions;
		private IGPSProtocol mProtocol;
		#endregion

		public SerialDeviceDescription(TimeOutManager manager, SerialOptions options, IGPSProtocol protocol)
		{
			mManager = manager;
			mOptions = options;
			mProtocol = protocol;
		}

		#region Properties
		public TimeOutManager Manager
		{
			get { return mManager; }
		}

		public SerialOptions Options
		{
			get { return mOptions; }
		}

		public IGPSProtocol Protocol
		{
			get { return mProtocol; }
		}
		#endregion
	}
}
