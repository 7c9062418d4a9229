using System;
using AlreRo.Common.Utility.SerialComm;

namespace AlreRo.Common.Interactive.Autopilot
{
	/// <summary>
	/// The autopilot's port and what it is sent: the talker id, the decimals of distances, whether
	/// bearings are true or magnetic, the interval in seconds, whether the track starts at the
	/// vessel's position instead of the leg's origin, and whether a dead-reckoned position may steer.
	/// </summary>
	[Serializable]
	public class Options : SerialOptions
	{
		#region Types
		public enum NorthReference
		{
			True,
			Magnetic
		}
		#endregion

		#region Fields
		private bool mAllowControlByDeadReckoning;
		private int mNumDecimalPlaces = 2;
		private NorthReference mNorthType = NorthReference.True;
		private bool mCurrentPositionInsteadOfOrigin;
		private string mTalkerID = "EC";
		private int mInterval = 1;
		#endregion

		#region Properties
		public bool AllowControlByDeadReckoning
		{
			get { return mAllowControlByDeadReckoning; }
			set { mAllowControlByDeadReckoning = value; }
		}

		public int NumDecimalPlaces
		{
			get { return mNumDecimalPlaces; }
			set { mNumDecimalPlaces = value; }
		}

		public NorthReference NorthType
		{
			get { return mNorthType; }
			set { mNorthType = value; }
		}

		public bool CurrentPositionInsteadOfOrigin
		{
			get { return mCurrentPositionInsteadOfOrigin; }
			set { mCurrentPositionInsteadOfOrigin = value; }
		}

		/// <summary>The two letters the sentences start with (EC: electronic chart).</summary>
		public string TalkerID
		{
			get { return mTalkerID; }
			set { mTalkerID = value; }
		}

		/// <summary>Seconds between two sets of sentences.</summary>
		public int Interval
		{
			get { return mInterval; }
			set { mInterval = value; }
		}
		#endregion
	}
}
