using System;
using System.Collections;

namespace AlreRo.Common.Fundamental.Database
{
	/// <summary>
	/// A file of stored objects: the program's Argus.nsd, Charts.nsd and Tracks.nsd, and the
	/// .nso files of exported objects.
	/// </summary>
	public interface IDatabase
	{
		/// <summary>
		/// The full path of the database file.
		/// </summary>
		string FileName { get; }

		/// <summary>
		/// Keeps the object in the database; storing it again keeps it once.
		/// </summary>
		void Store(IStorable obj);

		/// <summary>
		/// The stored objects of the type (or derived from it), in the order they were stored.
		/// </summary>
		ArrayList GetObjects(Type type);

		/// <summary>
		/// Writes the stored objects to the file; false when that failed (the error is logged).
		/// </summary>
		bool Commit();

		/// <summary>
		/// Writes the stored objects and closes the database.
		/// </summary>
		void Close();
	}
}
