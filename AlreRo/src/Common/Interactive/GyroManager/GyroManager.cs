using System;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Interactive.GPS;
using AlreRo.Common.Interactive.NMEA;
using AlreRo.Common.Utility.SerialComm;

namespace AlreRo.Common.Interactive.GyroManager
{
	/// <summary>
	/// The gyro compass: listens on its port for the heading (HDT true; HDG magnetic, corrected by
	/// its deviation and variation) and the rate of turn (ROT); the options' offsets are added.
	/// Each new heading raises HeadingChanged.
	/// </summary>
	public class GyroManager : TimeOutManager
	{
		#region Delegates and events
		public delegate void ListenerChangedDelegate(SerialListener oldListener, SerialListener newListener);

		/// <summary>
		/// Raised when the gyro's listener is replaced (the status bar follows it through this); this
		/// manager keeps one listener for its life.
		/// </summary>
		public event ListenerChangedDelegate ListenerChanged;

		public event EventHandler HeadingChanged;
		#endregion

		#region Fields
		private GyroOptions mGyroOptions = new GyroOptions();
		private Angle mHeading;
		private AngularVelocity mRateOfTurn;
		#endregion

		#region Properties
		public override string Name
		{
			get { return "Gyro"; }
		}

		protected override SerialOptions PortOptions
		{
			get { return mGyroOptions; }
		}

		public GyroOptions GyroOptions
		{
			get { return mGyroOptions; }
			set
			{
				mGyroOptions = value;
				Listener.Options = value;
			}
		}

		/// <summary>True heading with the gyro offset; null until given.</summary>
		public Angle Heading
		{
			get { return mHeading; }
		}

		/// <summary>Rate of turn with the ROT offset; null until given.</summary>
		public AngularVelocity RateOfTurn
		{
			get { return mRateOfTurn; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// Takes the options kept in the program state (stored there the first time).
		/// </summary>
		public void OnLoad(ProgramState ps)
		{
			GyroOptions options = ps["GyroOptions"] as GyroOptions;
			if (options == null)
				ps["GyroOptions"] = mGyroOptions;
			else
				GyroOptions = options;
		}

		public override bool Handles(string type)
		{
			return Array.IndexOf(new string[] { "HDT", "HDG", "ROT" }, type) >= 0;
		}

		protected override void ProcessSentence(NMEASentence s)
		{
			switch (s.Type)
			{
				case "HDT":
					SetHeading(s.GetDouble(0));
					break;
				case "HDG":
					double magnetic = s.GetDouble(0);
					if (!Double.IsNaN(magnetic))
						SetHeading(magnetic + GPSManager.SignedValue(s, 1, "W") + GPSManager.SignedValue(s, 3, "W"));
					break;
				case "ROT":
					double rot = s.GetDouble(0);
					if (s[1] == "A" && !Double.IsNaN(rot))
						mRateOfTurn = new AngularVelocity.RadianPerSecond(new AngularVelocity.DegreePerMinute(rot).BaseValue + mGyroOptions.ROTOffset.BaseValue);
					break;
			}
		}

		private void SetHeading(double degrees)
		{
			if (Double.IsNaN(degrees))
				return;
			double d = (degrees + mGyroOptions.GyroOffset.ToDegree()) % 360.0;
			mHeading = new Angle.Degree(d < 0 ? d + 360.0 : d);
			if (HeadingChanged != null)
				HeadingChanged(this, EventArgs.Empty);
		}
		#endregion
	}
}
