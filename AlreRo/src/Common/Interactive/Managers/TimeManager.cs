using System;

namespace AlreRo.Common.Interactive.Managers
{
	/// <summary>
	/// The program's time (registered as "TimeManager"): the time tides, tracks and playback are
	/// shown for. Locked to the world's clock it is now; set to another time it runs on from
	/// there while Play is on and stands still while it is off.
	/// </summary>
	public class TimeManager
	{
		#region Fields
		private bool mLocked = true;
		private bool mPlay = true;
		/// <summary>The program's time less the world's while unlocked and playing.</summary>
		private TimeSpan mOffset = TimeSpan.Zero;
		/// <summary>The program's time while it stands still.</summary>
		private DateTime mStoppedTime;
		#endregion

		/// <summary>Raised after the time was locked to or unlocked from the world's clock.</summary>
		public delegate void TimeLockedEvent(bool locked);
		public event TimeLockedEvent TimeLocked;

		public TimeManager()
		{
		}

		#region Properties
		/// <summary>The world's time (UTC).</summary>
		public DateTime UTCWorldTime
		{
			get { return DateTime.UtcNow; }
		}

		/// <summary>The program's time (UTC); setting it unlocks it from the world's clock.</summary>
		public DateTime UTCCurrentTime
		{
			get
			{
				if (mLocked)
					return UTCWorldTime;
				return mPlay ? UTCWorldTime + mOffset : mStoppedTime;
			}
			set
			{
				mOffset = value - UTCWorldTime;
				mStoppedTime = value;
				SetLocked(false);
			}
		}

		/// <summary>The program's time in the computer's time zone.</summary>
		public DateTime LocalCurrentTime
		{
			get { return UTCCurrentTime.ToLocalTime(); }
		}

		/// <summary>True while the program's time is the world's; locking also plays.</summary>
		public bool Locked
		{
			get { return mLocked; }
			set
			{
				if (mLocked == value)
					return;
				if (value)
				{
					mPlay = true;
					mOffset = TimeSpan.Zero;
				}
				else
				{
					mOffset = TimeSpan.Zero;
					mStoppedTime = UTCWorldTime;
				}
				SetLocked(value);
			}
		}

		/// <summary>True while the program's time runs; stopping it unlocks it.</summary>
		public bool Play
		{
			get { return mPlay; }
			set
			{
				if (mPlay == value)
					return;
				if (value)
					mOffset = mStoppedTime - UTCWorldTime;
				else
					mStoppedTime = UTCCurrentTime;
				mPlay = value;
				if (!value)
					SetLocked(false);
			}
		}
		#endregion

		private void SetLocked(bool locked)
		{
			if (mLocked == locked)
				return;
			mLocked = locked;
			if (TimeLocked != null)
				TimeLocked(locked);
		}
	}
}
