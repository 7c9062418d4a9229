using System;
using System.IO;
using System.IO.Ports;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Interactive.GPS;

namespace AlreRo.Common.Utility.SerialComm
{
	/// <summary>
	/// Listens on a device's port: the serial port its options name at their baud rate, or the
	/// network host and port when the options give a web address. Lines read are handed to
	/// LineReceived on the listener's own thread; Write sends text (or bytes) to the device. A
	/// protocol that talks in binary packets (IPacketProtocol, Garmin) gets the bytes instead.
	/// </summary>
	public class SerialListener
	{
		#region Events
		public event ConnectedDelegate Connected;
		public event ConnectedDelegate Disconnected;
		public event LineReceivedDelegate LineReceived;
		#endregion

		#region Fields
		private SerialOptions mOptions;
		private IGPSProtocol mProtocol;
		private SerialPort mPort;
		private TcpClient mClient;
		private Stream mStream;
		private Thread mThread;
		private volatile bool mIsConnected;
		private readonly object mLock = new object();
		#endregion

		#region Constructor
		public SerialListener(SerialOptions options)
		{
			mOptions = options;
		}
		#endregion

		#region Properties
		public SerialOptions Options
		{
			get { return mOptions; }
			set { mOptions = value; }
		}

		public bool IsConnected
		{
			get { return mIsConnected; }
		}

		/// <summary>The protocol spoken on the port (null: plain NMEA lines).</summary>
		public IGPSProtocol Protocol
		{
			get { return mProtocol; }
			set { mProtocol = value; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// Opens the port; false (and the error logged) when it can't be opened.
		/// </summary>
		public bool Start()
		{
			lock (mLock)
			{
				if (mIsConnected)
					return true;
				try
				{
					mStream = OpenStream();
				}
				catch (Exception e)
				{
					ErrorLog.Add(e, "SerialListener.Open " + Describe());
					CloseStream();
					return false;
				}
				mIsConnected = true;
				mThread = new Thread(new ParameterizedThreadStart(ReadThread));
				mThread.IsBackground = true;
				mThread.Name = "SerialListener " + Describe();
				mThread.Start(mStream);
			}
			if (Connected != null)
				Connected();
			return true;
		}

		/// <summary>
		/// Closes the port; Disconnected is raised when it was open.
		/// </summary>
		public void Stop()
		{
			bool wasConnected;
			lock (mLock)
			{
				wasConnected = mIsConnected;
				mIsConnected = false;
				CloseStream();
			}
			if (wasConnected && Disconnected != null)
				Disconnected();
		}

		/// <summary>
		/// Sends text to the device; false when the port is closed or the write failed.
		/// </summary>
		public bool Write(string text)
		{
			return Write(Encoding.ASCII.GetBytes(text));
		}

		/// <summary>
		/// Sends bytes to the device; false when the port is closed or the write failed.
		/// </summary>
		public bool Write(byte[] bytes)
		{
			Stream stream = mStream;
			if (!mIsConnected || stream == null)
				return false;
			try
			{
				stream.Write(bytes, 0, bytes.Length);
				stream.Flush();
				return true;
			}
			catch (Exception e)
			{
				ErrorLog.Add(e, "SerialListener.Write " + Describe());
				return false;
			}
		}

		private string Describe()
		{
			if (mOptions == null)
				return "(no port)";
			if (mOptions.WebAddress != null && mOptions.WebAddress.Trim().Length > 0)
				return mOptions.WebAddress.Trim() + ":" + mOptions.WebPortNumber;
			return mOptions.COMPort + " @ " + mOptions.Baudrate;
		}

		/// <summary>
		/// A web address means a network device; else the serial port. A device path that takes no
		/// serial line settings (a pseudo-terminal) is opened as a plain stream.
		/// </summary>
		private Stream OpenStream()
		{
			if (mOptions.WebAddress != null && mOptions.WebAddress.Trim().Length > 0)
			{
				mClient = new TcpClient(mOptions.WebAddress.Trim(), mOptions.WebPortNumber);
				return mClient.GetStream();
			}
			try
			{
				mPort = new SerialPort(mOptions.COMPort, mOptions.Baudrate, Parity.None, 8, StopBits.One);
				mPort.ReadTimeout = 500;
				mPort.Open();
				return mPort.BaseStream;
			}
			catch (IOException)
			{
				mPort = null;
				if (!File.Exists(mOptions.COMPort))
					throw;
				return new FileStream(mOptions.COMPort, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
			}
		}

		private void CloseStream()
		{
			try
			{
				if (mPort != null)
					mPort.Close();
				else if (mStream != null)
					mStream.Close();
				if (mClient != null)
					mClient.Close();
			}
			catch (Exception e)
			{
				ErrorLog.Add(e, "SerialListener.Close");
			}
			mPort = null;
			mClient = null;
			mStream = null;
		}

		/// <summary>
		/// Reads until the port is closed; splits the input at line ends. A read error or the end of
		/// the stream closes the listener (Disconnected), so its manager can reconnect.
		/// </summary>
		private void ReadThread(object state)
		{
			Stream stream = (Stream)state;
			byte[] buffer = new byte[1024];
			StringBuilder line = new StringBuilder();
			while (mIsConnected && stream == mStream)
			{
				int n;
				try
				{
					n = stream.Read(buffer, 0, buffer.Length);
				}
				catch (TimeoutException)
				{
					continue;
				}
				catch (Exception)
				{
					n = 0;
				}
				if (stream != mStream)
					return;
				if (n <= 0)
				{
					Stop();
					return;
				}
				IPacketProtocol packets = mProtocol as IPacketProtocol;
				if (packets != null)
				{
					packets.Receive(buffer, n);
					continue;
				}
				for (int i = 0; i < n; i++)
				{
					char c = (char)buffer[i];
					if (c == '\n' || c == '\r')
					{
						if (line.Length > 0 && LineReceived != null)
							LineReceived(line.ToString());
						line.Length = 0;
					}
					else
						line.Append(c);
				}
			}
		}
		#endregion
	}
}
