using System;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Navigation
{
	/// <summary>
	/// A source of the vessel's position: the real-time devices, dead reckoning or the playback of
	/// a recorded track. Its position is valid once it has been given one; its current step carries
	/// the speed and course made good since the position before.
	/// </summary>
	public class NavigationController
	{
		#region Fields
		private Coordinate mPosition;
		private DateTime mTime;
		private Step mCurrentStep;
		#endregion

		/// <summary>Raised after the position was set.</summary>
		public event EventHandler PositionChanged;

		public Coordinate Position
		{
			get { return mPosition; }
		}

		/// <summary>UTC time of the last position.</summary>
		public DateTime Time
		{
			get { return mTime; }
		}

		/// <summary>
		/// The last position with the speed and true course made good from the one before it;
		/// null before the first position.
		/// </summary>
		public Step CurrentStep
		{
			get { return mCurrentStep; }
		}

		public bool ValidPosition
		{
			get { return mPosition != null && mPosition.IsValid(); }
		}

		public void SetPosition(Coordinate position)
		{
			DateTime now = DateTime.UtcNow;
			Speed speed = Speed.Default;
			Angle course = Angle.Default;
			double seconds = (now - mTime).TotalSeconds;
			if (mPosition != null && seconds > 0)
			{
				speed = new Speed.MeterPerSecond(mPosition.TrueDistanceTo(position).ToMeter() / seconds);
				course = mPosition.BearingTo(position);
			}
			mPosition = new Coordinate(position);
			mTime = now;
			mCurrentStep = new Step(mPosition, now, speed, course);
			if (PositionChanged != null)
				PositionChanged(this, EventArgs.Empty);
		}
	}
}
