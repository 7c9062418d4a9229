using System;
using System.IO;
using AlreRo.Common.Fundamental.Database;
using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.AlreRoWpfControls.WPFControls.BackupAndRestore
{
	/// <summary>
	/// The files of the backup and restore wizard: a backup is a folder "Argus Backup
	/// yyyy-MM-dd HH-mm" holding copies of the data folder's databases (*.nsd); a restore imports
	/// the objects of a backup folder's databases.
	/// </summary>
	public static class BackupFiles
	{
		#region Data Area
		private const string DATABASE_PATTERN = "*.nsd";
		#endregion

		/// <summary>
		/// Writes the open databases (the "DatabaseManager" component's), then copies the data
		/// folder's databases into a new backup folder in the destination; returns that folder.
		/// </summary>
		public static string Backup(string dataPath, string destination)
		{
			DatabaseManager databases = ComponentToolbox.GetComponent("DatabaseManager") as DatabaseManager;
			if (databases != null)
				foreach (IDatabase db in new IDatabase[] { databases.Primary, databases.Charts, databases.Tracks })
					if (db != null)
						db.Commit();

			string folder = Path.Combine(destination, ProductInfo.PRODUCT_NAME + " Backup " + DateTime.Now.ToString("yyyy-MM-dd HH-mm"));
			Directory.CreateDirectory(folder);
			foreach (string file in Directory.GetFiles(dataPath, DATABASE_PATTERN))
				File.Copy(file, Path.Combine(folder, Path.GetFileName(file)), true);
			return folder;
		}

		/// <summary>The databases of a backup folder (none: not a backup).</summary>
		public static string[] GetDatabases(string backupFolder)
		{
			return Directory.Exists(backupFolder) ? Directory.GetFiles(backupFolder, DATABASE_PATTERN) : new string[0];
		}
	}
}
