using System;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Modeling.Orienteering;
using AlreRo.Common.Modeling.Orienteering.Alarms;

namespace AlreRo.Common.Interactive.Navigation
{
	/// <summary>
	/// The controller the positioning devices and dead reckoning feed: the own vessel, drawn with
	/// the vessel options' model, recorded by the recorder; its chooser tells which manager the
	/// position comes from.
	/// </summary>
	public class RealTimeNavigationController : NavigationController
	{
		#region Fields
		private Recorder mRecorder;
		private GyroManager.GyroManager mGyro;
		private PositioningDeviceChooser mPositioningDeviceChooser = new PositioningDeviceChooser();
		#endregion

		public RealTimeNavigationController(AlarmManager alarmManager, Recorder recorder)
			: base(alarmManager)
		{
			mRecorder = recorder;
		}

		#region Properties
		public Recorder Recorder
		{
			get { return mRecorder; }
		}

		/// <summary>The gyro giving the vessel's heading (null: none).</summary>
		public GyroManager.GyroManager Gyro
		{
			get { return mGyro; }
			set { mGyro = value; }
		}

		public PositioningDeviceChooser PositioningDeviceChooser
		{
			get { return mPositioningDeviceChooser; }
		}

		/// <summary>The vessel options' model (the base's own before the options are loaded).</summary>
		public override GPSShape Shape
		{
			get
			{
				Boat.Options options = Boat.Options.Instance;
				return options != null && options.Shape != null ? options.Shape : base.Shape;
			}
		}
		#endregion

		/// <summary>Follows the primary positioning device, dead reckoning and playback from now on.</summary>
		public override void OnLoad(ProgramState ps)
		{
			mPositioningDeviceChooser.OnLoad(ps, NavigationControllerManager);
		}
	}
}
