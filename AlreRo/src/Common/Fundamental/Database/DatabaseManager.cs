using System;
using System.IO;

namespace AlreRo.Common.Fundamental.Database
{
	/// <summary>
	/// The program's three databases: the primary one (objects, program state, numbers), the
	/// charts and the tracks. Each file is created on the first start.
	/// </summary>
	public class DatabaseManager
	{
		#region Fields
		private string mPrimaryFileName;
		private string mChartsFileName;
		private string mTracksFileName;
		private IDatabase mPrimary;
		private IDatabase mCharts;
		private IDatabase mTracks;
		#endregion

		public DatabaseManager(string primaryFileName, string chartsFileName, string tracksFileName)
		{
			mPrimaryFileName = primaryFileName;
			mChartsFileName = chartsFileName;
			mTracksFileName = tracksFileName;
		}

		#region Properties
		public IDatabase Primary
		{
			get { return mPrimary; }
		}

		/// <summary>The charts database (the installed charts' entries).</summary>
		public IDatabase Charts
		{
			get { return mCharts; }
		}

		public IDatabase Tracks
		{
			get { return mTracks; }
		}

		/// <summary>
		/// The file name (without folder) of the primary database, for the messages that name it.
		/// </summary>
		public string DefaultPrimaryDatabaseFileName
		{
			get { return Path.GetFileName(mPrimaryFileName); }
		}
		#endregion

		/// <summary>
		/// Opens the three databases, the primary first; throws InvalidDatabaseException (or one
		/// of its kinds) for a file that can't be read.
		/// </summary>
		public void Open()
		{
			mPrimary = new Database(mPrimaryFileName, Database.SerializationMode.BinaryPacked, true);
			mCharts = new Database(mChartsFileName, Database.SerializationMode.BinaryPacked, true);
			mTracks = new Database(mTracksFileName, Database.SerializationMode.BinaryPacked, true);
		}

		/// <summary>
		/// Writes and closes the databases that are open.
		/// </summary>
		public void Close()
		{
			foreach (IDatabase db in new IDatabase[] { mPrimary, mCharts, mTracks })
			{
				if (db != null)
					db.Close();
			}
		}
	}
}
