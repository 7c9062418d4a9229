using System;
using System.Collections;
using System.IO;
using System.Threading;
using AlreRo.Common.Fundamental.Database;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Objects
{
	/// <summary>
	/// The recorded tracks (registered as "TrackManager"), kept in the tracks database. Tracks
	/// older than DaysOldForAutoExport days can be exported to a file in AutoExportPath and taken
	/// out of the program, at the start and then once a day.
	/// </summary>
	public class TrackManager : ProjectedShapeManager
	{
		#region Fields
		private bool mAutoExportOldTracks;
		private int mDaysOldForAutoExport = 30;
		private string mAutoExportPath = "";
		private Timer mAutoExportTimer;
		#endregion

		public TrackManager(IDatabase db, NumberServer numberServer)
			: base(db, numberServer)
		{
		}

		#region Properties
		public override string Name
		{
			get { return "Track"; }
		}

		public new Trajectory this[int index]
		{
			get { return (Trajectory)base[index]; }
		}

		public bool AutoExportOldTracks
		{
			get { return mAutoExportOldTracks; }
			set { mAutoExportOldTracks = value; }
		}

		public int DaysOldForAutoExport
		{
			get { return mDaysOldForAutoExport; }
			set { mDaysOldForAutoExport = value; }
		}

		/// <summary>The folder old tracks are exported to.</summary>
		public string AutoExportPath
		{
			get { return mAutoExportPath; }
			set { mAutoExportPath = value; }
		}
		#endregion

		#region Methods
		protected override ProjectedShape CreateShape()
		{
			return new TrackInfo();
		}

		/// <summary>Takes the track out of the manager (not to the trash bin): it is kept elsewhere.</summary>
		public void Unload(Trajectory track)
		{
			Remove(track);
		}

		/// <summary>
		/// Exports the tracks that ended more than DaysOldForAutoExport days ago (locked ones stay)
		/// to one file in AutoExportPath, "Tracks yyyy-MM-dd.nso", and takes them out; gives the
		/// number exported. On failure the tracks stay and the error is logged.
		/// </summary>
		public int ExportOldTracks()
		{
			DateTime cutOff = DateTime.UtcNow.AddDays(-mDaysOldForAutoExport);
			ArrayList old = new ArrayList();
			for (int i = 0; i < Count; i++)
				if (this[i].Count > 0 && this[i].EndTime < cutOff && !this[i].IsLocked)
					old.Add(this[i]);
			if (old.Count == 0)
				return 0;
			try
			{
				Directory.CreateDirectory(mAutoExportPath);
				string file = Path.Combine(mAutoExportPath, "Tracks " + DateTime.Now.ToString("yyyy-MM-dd") + ".nso");
				Database export = new Database(file, Database.SerializationMode.BinaryPacked, true);
				ShapeList list = new ShapeList();
				list.Kind = GetType().FullName;
				list.AddRange(old);
				export.Store(list);
				if (!export.Commit())
					return 0;
			}
			catch (Exception e)
			{
				ErrorLog.Add(e, "TrackManager.ExportOldTracks");
				return 0;
			}
			foreach (Trajectory track in old)
				Remove(track);
			return old.Count;
		}

		/// <summary>
		/// Exports old tracks once a day while AutoExportOldTracks is on (one timer, however often
		/// it is set up).
		/// </summary>
		public void SetupAutoExportTimer()
		{
			if (mAutoExportTimer != null)
				return;
			TimeSpan day = TimeSpan.FromDays(1);
			mAutoExportTimer = new Timer(new TimerCallback(AutoExportTimer_Tick), null, day, day);
		}

		private void AutoExportTimer_Tick(object state)
		{
			if (mAutoExportOldTracks)
				ExportOldTracks();
		}
		#endregion
	}
}
