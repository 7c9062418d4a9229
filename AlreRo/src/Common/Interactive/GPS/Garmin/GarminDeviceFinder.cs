using System;
using System.Collections;
using AlreRo.Common.Interactive.NMEA;
using AlreRo.Common.Utility.SerialComm;

namespace AlreRo.Common.Interactive.GPS.Garmin
{
	/// <summary>
	/// Asks a port for a Garmin GPS: opens it at the baud rate given, sends Garmin's product request
	/// and finds the GPS when its product data comes back (with the Garmin USB protocol on a USB port).
	/// </summary>
	public class GarminDeviceFinder
	{
		#region Types
		public delegate void OutputStreamDelegate(string text);

		/// <summary>The port to ask, and whether it is a USB port (as the port list tells).</summary>
		[Serializable]
		public class FinderOptions : SerialOptions
		{
			private bool mIsUSBPort;

			public new bool IsUSBPort
			{
				get { return mIsUSBPort; }
				set { mIsUSBPort = value; }
			}
		}
		#endregion

		#region Fields
		/// <summary>Where the finder reports what it heard (the wizard's text box).</summary>
		public OutputStreamDelegate OutputStream;
		private GPSManager mGPS;
		private FinderOptions mSerialOptions = new FinderOptions();
		private SerialListener mListener;
		private ProtocolCapabilityProtocol mProtocol;
		private ArrayList mFound = new ArrayList();
		#endregion

		public GarminDeviceFinder(GPSManager gps)
		{
			mGPS = gps;
		}

		#region Properties
		public FinderOptions SerialOptions
		{
			get { return mSerialOptions; }
		}

		public SerialDeviceDescription[] DevicesFound
		{
			get
			{
				lock (mFound)
					return (SerialDeviceDescription[])mFound.ToArray(typeof(SerialDeviceDescription));
			}
		}
		#endregion

		#region Methods
		public void Start()
		{
			// The finder talks on a listener of its own so the GPS's own port stays as it is.
			GPSManager probe = new GPSManager();
			probe.Options.COMPort = mSerialOptions.COMPort;
			probe.Options.Baudrate = mSerialOptions.Baudrate;
			probe.Options.FriendlyName = mSerialOptions.FriendlyName;
			mProtocol = new ProtocolCapabilityProtocol(probe);
			mProtocol.ProductFound += new EventHandler(Protocol_ProductFound);
			mListener = probe.Listener;
			mListener.Options = probe.Options;
			mListener.Protocol = mProtocol;
			if (!mListener.Start())
				Output("  port can't be opened");
		}

		public void Stop()
		{
			if (mProtocol != null)
				mProtocol.ProductFound -= new EventHandler(Protocol_ProductFound);
		}

		public void StopForce()
		{
			if (mListener != null)
				mListener.Stop();
			if (mProtocol != null && mProtocol.mACKTimeout != null)
				mProtocol.mACKTimeout.Dispose();
			mListener = null;
		}

		private void Protocol_ProductFound(object sender, EventArgs e)
		{
			SerialOptions options = new SerialOptions();
			options.COMPort = mSerialOptions.COMPort;
			options.FriendlyName = mSerialOptions.FriendlyName;
			options.Baudrate = mSerialOptions.Baudrate;
			IGPSProtocol protocol = mSerialOptions.IsUSBPort ? new GarminUSBProtocolCapabilityProtocol(mGPS) : new ProtocolCapabilityProtocol(mGPS);
			lock (mFound)
			{
				if (mFound.Count > 0)
					return;
				mFound.Add(new SerialDeviceDescription(mGPS, options, protocol));
			}
			Output("  found Garmin " + mProtocol.ProductDescription);
		}

		private void Output(string text)
		{
			if (OutputStream != null)
				OutputStream(text);
		}
		#endregion
	}
}
