using System;
using System.Threading;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Interactive.Options;
using AlreRo.Common.Modeling.Orienteering;
using AlreRo.Common.Modeling.Orienteering.Alarms;

namespace AlreRo.Common.Interactive.Navigation
{
	/// <summary>
	/// Watches the vessel's speed against the speed limit of the range alarm options (the direct
	/// limit when one is set, else the threshold): once the speed has stayed over it for the alert
	/// interval, the speed alarm is on (handed to the alarm manager); it goes off when the speed is
	/// back at or under the limit. Checks once a second (registered as "SpeedManager").
	/// </summary>
	public class SpeedManager
	{
		#region Fields
		private RangeAlarmOptions mOptions;
		private System.Threading.Timer mTimer;
		private DateTime mOverSince = DateTime.MinValue;
		private bool mSpeedAlarm;
		#endregion

		/// <summary>Raised (on the timer's thread) after the speed alarm went on or off.</summary>
		public event EventHandler SpeedAlarmChanged;

		/// <summary>True while the speed alarm is on.</summary>
		public bool SpeedAlarm
		{
			get { return mSpeedAlarm; }
		}

		/// <summary>Takes the range alarm options kept in the state and starts watching.</summary>
		public void OnLoad(ProgramState ps)
		{
			mOptions = RangeAlarmOptions.Load(ps);
			if (mTimer == null)
				mTimer = new System.Threading.Timer(new TimerCallback(Timer_Tick), null, 1000, 1000);
		}

		private void Timer_Tick(object state)
		{
			NavigationControllerManager navigation = ComponentToolbox.GetComponent("NavigationControllerManager") as NavigationControllerManager;
			Step step = navigation == null ? null : navigation.CurrentStep;
			Check(step == null ? null : step.Speed, DateTime.UtcNow);
		}

		/// <summary>Weighs the vessel's speed (null: not known) at the time against the limit.</summary>
		public void Check(Speed speed, DateTime now)
		{
			Speed limit = mOptions == null ? null : (mOptions.DirectSpeedLimit ?? mOptions.Threshold);
			bool over = mOptions != null && mOptions.SpeedAlarmEnabled && limit != null
				&& speed != null && !speed.IsNaN && speed.BaseValue > limit.BaseValue;
			if (!over)
				mOverSince = DateTime.MinValue;
			else if (mOverSince == DateTime.MinValue)
				mOverSince = now;
			bool alarm = over && (now - mOverSince).TotalSeconds >= mOptions.AlertInterval.BaseValue;
			if (alarm == mSpeedAlarm)
				return;
			mSpeedAlarm = alarm;
			AlarmManager alarms = ComponentToolbox.GetComponent("AlarmManager") as AlarmManager;
			if (alarms != null && alarm)
				alarms.Raise(AlarmKind.Speed, this, String.Format("Speed {0:0.0} kn over {1:0.0} kn", speed.BaseValue / Speed.MPS_PER_KNOT,
					limit.BaseValue / Speed.MPS_PER_KNOT), now);
			else if (alarms != null)
				alarms.Clear(AlarmKind.Speed, this);
			if (SpeedAlarmChanged != null)
				SpeedAlarmChanged(this, EventArgs.Empty);
		}
	}
}
