using System;
using System.Collections;
using System.Threading;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Interactive.Navigation;
using AlreRo.Common.Interactive.Options;
using AlreRo.Common.Modeling.Orienteering.Alarms;
using AlreRo.Common.Utility.SerialComm;

namespace AlreRo.Common.Interactive.NMEA
{
	/// <summary>
	/// What the GPS, AIS and gyro managers share: the listener on the device's port, connect and
	/// disconnect, the time-out watch (DataReceivedTimeOut and the device time-out alarm when
	/// nothing came in for TimeOut, DataReceiveStarted when data comes again), reconnecting a lost
	/// port while connected is wanted, the reset the user asks for (UserRequestedReset) and the
	/// sentence types received and ignored.
	/// Each line read is parsed (checksum checked) and handed to ProcessSentence.
	/// </summary>
	public abstract class TimeOutManager : NavigationManager, ITransportLayerListenerManager
	{
		#region Events
		public event EventHandler DataReceivedTimeOut;
		public event EventHandler DataReceiveStarted;
		#endregion

		#region Fields
		private SerialListener mListener;
		private Timer mTimer;
		private bool mWantConnected;
		private bool mUserRequestedReset;
		private bool mDeviceHasTimedOut;
		private DateTime mLastReceived = DateTime.MinValue;
		private DateTime mLastReconnect = DateTime.MinValue;
		private TimeSpan mTimeOut = TimeSpan.FromSeconds(10);
		private string mProfileIgnoredSentences = String.Empty;
		private ArrayList mReceivedSentences = new ArrayList();
		private int mBadSentences;
		#endregion

		#region Constructor
		/// <summary>
		/// The listener starts with the manager's port options (a subclass's field initializers have
		/// run by now); when it is started by itself (the device finder) the watch starts too.
		/// </summary>
		protected TimeOutManager()
		{
			mListener = new SerialListener(PortOptions);
			mListener.LineReceived += new LineReceivedDelegate(ProcessLine);
			mListener.Connected += new ConnectedDelegate(Listener_Connected);
		}
		#endregion

		#region Properties
		public abstract string Name { get; }

		/// <summary>The port settings the listener opens.</summary>
		protected abstract SerialOptions PortOptions { get; }

		public SerialListener Listener
		{
			get { return mListener; }
		}

		public bool IsConnected
		{
			get { return mListener.IsConnected; }
		}

		/// <summary>Whether a sentence came in within TimeOut.</summary>
		public bool DataReceivedWithinTimeOutPeriod
		{
			get { return DateTime.UtcNow - mLastReceived <= mTimeOut; }
		}

		/// <summary>Set once DataReceivedTimeOut was raised, until data comes again.</summary>
		public bool DeviceHasTimedOut
		{
			get { return mDeviceHasTimedOut; }
		}

		public TimeSpan TimeOut
		{
			get { return mTimeOut; }
			set { mTimeOut = value; }
		}

		/// <summary>
		/// Set to have the port closed and opened again at the next check (Action.ReconnectDevices).
		/// </summary>
		public bool UserRequestedReset
		{
			get { return mUserRequestedReset; }
			set { mUserRequestedReset = value; }
		}

		/// <summary>Comma-separated sentence types (RMC, GGA …) that are not processed.</summary>
		public string ProfileIgnoredSentences
		{
			get { return mProfileIgnoredSentences; }
			set { mProfileIgnoredSentences = value == null ? String.Empty : value; }
		}

		/// <summary>The sentence types seen so far (and those the profile lists), for the options page.</summary>
		public ArrayList ReceivedSentences
		{
			get { return mReceivedSentences; }
		}

		/// <summary>Lines refused: malformed or with a wrong checksum.</summary>
		public int BadSentences
		{
			get { return mBadSentences; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// Opens the device's port and starts the time-out watch; while connected is wanted a lost
		/// port is opened again. False when the port couldn't be opened now.
		/// </summary>
		public bool Connect()
		{
			mListener.Options = PortOptions;
			StartWatch();
			mLastReconnect = DateTime.UtcNow;
			return mListener.Start();
		}

		private void Listener_Connected()
		{
			StartWatch();
		}

		/// <summary>Connected is wanted from now on; the once-a-second check runs.</summary>
		private void StartWatch()
		{
			mWantConnected = true;
			mDeviceHasTimedOut = false;
			mLastReceived = DateTime.UtcNow;
			lock (mListener)
				if (mTimer == null)
					mTimer = new Timer(new TimerCallback(CheckConnection), null, 1000, 1000);
		}

		/// <summary>Closes the port and stops the watch (and its time-out alarm); whether the port was open.</summary>
		public bool Disconnect()
		{
			bool wasConnected = mListener.IsConnected;
			mWantConnected = false;
			lock (mListener)
				if (mTimer != null)
				{
					mTimer.Dispose();
					mTimer = null;
				}
			mListener.Stop();
			SetTimeOutAlarm(false);
			return wasConnected;
		}

		public void AddToReceivedSentences(string type)
		{
			lock (mReceivedSentences)
			{
				if (!mReceivedSentences.Contains(type))
					mReceivedSentences.Add(type);
			}
		}

		public void ClearReceivedSentences()
		{
			lock (mReceivedSentences)
				mReceivedSentences.Clear();
		}

		public bool IsIgnored(string type)
		{
			return Array.IndexOf(mProfileIgnoredSentences.Split(','), type) >= 0;
		}

		/// <summary>
		/// Handles one line from the device: refused when malformed or its checksum is wrong; its
		/// type noted; processed unless the profile ignores it.
		/// </summary>
		public void ProcessLine(string line)
		{
			NMEASentence sentence = NMEASentence.Parse(line);
			if (sentence == null)
			{
				mBadSentences++;
				return;
			}
			mLastReceived = DateTime.UtcNow;
			if (mDeviceHasTimedOut)
			{
				mDeviceHasTimedOut = false;
				SetTimeOutAlarm(false);
				if (DataReceiveStarted != null)
					DataReceiveStarted(this, EventArgs.Empty);
			}
			AddToReceivedSentences(sentence.Type);
			if (IsIgnored(sentence.Type))
				return;
			try
			{
				ProcessSentence(sentence);
			}
			catch (Exception e)
			{
				ErrorLog.Add(e, Name + ": " + line);
			}
		}

		protected abstract void ProcessSentence(NMEASentence sentence);

		/// <summary>Hands the device's time-out alarm to the alarm manager, or clears it.</summary>
		private void SetTimeOutAlarm(bool timedOut)
		{
			AlarmManager alarms = ComponentToolbox.GetComponent("AlarmManager") as AlarmManager;
			RangeAlarmOptions options = ComponentToolbox.GetComponent("RangeAlarmOptions") as RangeAlarmOptions;
			if (alarms != null && !timedOut)
				alarms.Clear(AlarmKind.DeviceTimeout, this);
			else if (alarms != null && options != null && options.DeviceTimeoutAlarmEnabled)
				alarms.Raise(AlarmKind.DeviceTimeout, this, String.Format("{0}: no data for {1:0} s", Name, mTimeOut.TotalSeconds), DateTime.UtcNow);
		}

		/// <summary>
		/// Whether a sentence of this type comes from this kind of device (the device finder tells
		/// the devices on a port apart by it).
		/// </summary>
		public abstract bool Handles(string type);

		/// <summary>
		/// Marks the device timed out, raises its time-out alarm (when the range alarm options
		/// have it on) and DataReceivedTimeOut.
		/// </summary>
		public virtual void OnDataReceivedTimeOut()
		{
			mDeviceHasTimedOut = true;
			SetTimeOutAlarm(true);
			if (DataReceivedTimeOut != null)
				DataReceivedTimeOut(this, EventArgs.Empty);
		}

		/// <summary>
		/// The once-a-second check: the reset the user asked for, reconnecting a lost port (every 5 s)
		/// and the time-out.
		/// </summary>
		private void CheckConnection(object state)
		{
			try
			{
				if (mUserRequestedReset)
				{
					mUserRequestedReset = false;
					mListener.Stop();
					mLastReceived = DateTime.UtcNow;
					mListener.Start();
				}
				else if (mWantConnected && !mListener.IsConnected && DateTime.UtcNow - mLastReconnect >= TimeSpan.FromSeconds(5))
				{
					mLastReconnect = DateTime.UtcNow;
					mListener.Options = PortOptions;
					mListener.Start();
				}
				if (mListener.IsConnected && !mDeviceHasTimedOut && !DataReceivedWithinTimeOutPeriod)
					OnDataReceivedTimeOut();
			}
			catch (Exception e)
			{
				ErrorLog.Add(e, Name + ".CheckConnection");
			}
		}
		#endregion
	}
}
