using System;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Modeling.Orienteering.Alarms;

namespace AlreRo.Products.MapCruiser.Application
{
	/// <summary>
	/// The alarm list, a layout's "AlarmList" item: the alarms the registered AlarmManager keeps,
	/// newest first, each row in its kind's colour; a row goes when its alarm clears. There is one
	/// list (Create gives it), so a cell of another layout offers to move it, and while a cell
	/// shows it the alarm window does not pop up (Cell.SetupItem).
	/// </summary>
	[CustomBinder("Custom.Panels.AlarmList", Create = "Create", Destroy = null)]
	public class AlarmListDisplay : ListView
	{
		#region Fields
		private static AlarmListDisplay mInstance;
		private AlarmManager mAlarmManager;
		#endregion

		public AlarmListDisplay()
		{
			View = View.Details;
			FullRowSelect = true;
			Columns.Add("Time", 70);
			Columns.Add("Alarm", 90);
			Columns.Add("Text", 300);
			mAlarmManager = (AlarmManager)ComponentToolbox.GetComponent("AlarmManager");
			mAlarmManager.AlarmsChanged += new EventHandler(AlarmManager_AlarmsChanged);
			UpdateAlarms();
		}

		/// <summary>The alarm list (a new one once the last was disposed with its window).</summary>
		public static AlarmListDisplay Create
		{
			get
			{
				if (mInstance == null || mInstance.IsDisposed)
					mInstance = new AlarmListDisplay();
				return mInstance;
			}
		}

		#region Methods
		/// <summary>Lists the alarms standing now.</summary>
		public void UpdateAlarms()
		{
			BeginUpdate();
			Items.Clear();
			foreach (Alarm alarm in mAlarmManager.Alarms)
			{
				ListViewItem item = new ListViewItem(new string[] { alarm.Time.ToLocalTime().ToString("HH:mm:ss"), alarm.Kind.ToString(), alarm.Text });
				item.BackColor = alarm.Color;
				item.Tag = alarm;
				Items.Insert(0, item);
			}
			EndUpdate();
		}

		/// <summary>Alarms come from the devices' threads: the list is updated on its own.</summary>
		private void AlarmManager_AlarmsChanged(object sender, EventArgs e)
		{
			if (IsDisposed)
				return;
			if (InvokeRequired)
				BeginInvoke(new MethodInvoker(UpdateAlarms));
			else
				UpdateAlarms();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				mAlarmManager.AlarmsChanged -= new EventHandler(AlarmManager_AlarmsChanged);
			base.Dispose(disposing);
		}
		#endregion
	}
}
