using System;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Interactive.Boat;
using AlreRo.Common.Interactive.Objects;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Navigation
{
	/// <summary>
	/// Records the vessel's track: while IsRecording, every valid position of the controllers it
	/// is attached to (the real-time one) is added as its step (time, speed and course) to the
	/// track being recorded, a new track of the registered TrackManager that starts with the first
	/// position after recording was switched on. The recording options' IsRecording follows it.
	/// </summary>
	public class Recorder
	{
		#region Fields
		private bool mIsRecording;
		private Trajectory mTrack;
		#endregion

		/// <summary>Raised after recording was switched on or off.</summary>
		public event EventHandler RecordingChanged;

		public Recorder()
		{
		}

		#region Properties
		public bool IsRecording
		{
			get { return mIsRecording; }
			set
			{
				if (mIsRecording == value)
					return;
				mIsRecording = value;
				mTrack = null;
				RecordingOptions options = ComponentToolbox.GetComponent("BoatRecordingOptions") as RecordingOptions;
				if (options != null)
					options.IsRecording = value;
				if (RecordingChanged != null)
					RecordingChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>The track being recorded; null before its first position.</summary>
		public Trajectory Track
		{
			get { return mTrack; }
		}
		#endregion

		#region Methods
		/// <summary>Records the controller's positions from now on.</summary>
		public void Attach(NavigationController controller)
		{
			controller.PositionChanged += new EventHandler(Controller_PositionChanged);
		}

		/// <summary>Stops recording the controller's positions.</summary>
		public void Detach(NavigationController controller)
		{
			controller.PositionChanged -= new EventHandler(Controller_PositionChanged);
		}

		private void Controller_PositionChanged(object sender, EventArgs e)
		{
			NavigationController controller = sender as NavigationController;
			if (!mIsRecording || controller == null || !controller.ValidPosition)
				return;
			if (mTrack == null)
			{
				TrackManager tracks = ComponentToolbox.GetComponent("TrackManager") as TrackManager;
				if (tracks == null)
					return;
				mTrack = (Trajectory)tracks.CreateAndAddProjectedShape();
			}
			mTrack.Add(controller.CurrentStep, controller.Time);
		}
		#endregion
	}
}
