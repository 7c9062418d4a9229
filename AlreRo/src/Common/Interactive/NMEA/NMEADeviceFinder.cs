using System;
using System.Collections;
using AlreRo.Common.Utility.SerialComm;
using NMEAProtocol = AlreRo.Common.Interactive.GPS.NMEA.Protocol;

namespace AlreRo.Common.Interactive.NMEA
{
	/// <summary>
	/// Listens on one port at one baud rate and tells which devices talk there: each sentence that
	/// comes through whole (checksum right — at a wrong baud rate none does) is matched to the
	/// device manager that handles its type; each manager heard is found once.
	/// </summary>
	public class NMEADeviceFinder
	{
		#region Delegates
		public delegate void OutputStreamDelegate(string text);
		#endregion

		#region Fields
		/// <summary>Where the finder reports what it heard (the wizard's text box).</summary>
		public OutputStreamDelegate OutputStream;
		private ITransportLayerListenerManager[] mDevices;
		private SerialOptions mSerialOptions = new SerialOptions();
		private SerialListener mListener;
		private ArrayList mFound = new ArrayList();
		#endregion

		public NMEADeviceFinder(ITransportLayerListenerManager[] devices)
		{
			mDevices = devices;
		}

		#region Properties
		public SerialOptions SerialOptions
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
			mListener = new SerialListener(mSerialOptions);
			mListener.LineReceived += new LineReceivedDelegate(Listener_LineReceived);
			if (!mListener.Start())
				Output("  port can't be opened");
		}

		/// <summary>Stops listening.</summary>
		public void Stop()
		{
			if (mListener != null)
				mListener.LineReceived -= new LineReceivedDelegate(Listener_LineReceived);
		}

		/// <summary>Closes the port.</summary>
		public void StopForce()
		{
			if (mListener != null)
				mListener.Stop();
			mListener = null;
		}

		private void Listener_LineReceived(string line)
		{
			NMEASentence sentence = NMEASentence.Parse(line);
			if (sentence == null)
				return;
			foreach (ITransportLayerListenerManager device in mDevices)
			{
				TimeOutManager manager = device as TimeOutManager;
				if (manager == null || !manager.Handles(sentence.Type))
					continue;
				lock (mFound)
				{
					foreach (SerialDeviceDescription found in mFound)
						if (found.Manager == manager)
							return;
					SerialOptions options = new SerialOptions();
					options.COMPort = mSerialOptions.COMPort;
					options.FriendlyName = mSerialOptions.FriendlyName;
					options.Baudrate = mSerialOptions.Baudrate;
					mFound.Add(new SerialDeviceDescription(manager, options, new NMEAProtocol()));
				}
				Output("  found " + manager.Name + " (" + sentence.Talker + sentence.Type + ")");
				return;
			}
		}

		private void Output(string text)
		{
			if (OutputStream != null)
				OutputStream(text);
		}
		#endregion
	}
}
