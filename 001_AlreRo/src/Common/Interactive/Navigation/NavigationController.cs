using System;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Navigation
{
	/// <summary>
	/// A source of the vessel's position: the real-time devices, dead reckoning or the playback of
	/// a recorded track. Its position is valid once it has been given one.
	/// </summary>
	public class NavigationController
	{
		#region Fields
		private Coordinate mPosition;
		private DateTime mTime;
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

		public bool ValidPosition
		{
			get { return mPosition != null && mPosition.IsValid(); }
		}

		public void SetPosition(Coordinate position)
		{
			mPosition = new Coordinate(position);
			mTime = DateTime.UtcNow;
			if (PositionChanged != null)
				PositionChanged(this, EventArgs.Empty);
		}
	}
}
