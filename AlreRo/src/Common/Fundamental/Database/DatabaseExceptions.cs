using System;
using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.Common.Fundamental.Database
{
	/// <summary>
	/// A database file that can't be read: not a database, or damaged.
	/// </summary>
	public class InvalidDatabaseException : AlreRoException
	{
		public InvalidDatabaseException(string message) : base(message)
		{
		}

		public InvalidDatabaseException(string message, Exception inner) : base(message, inner)
		{
		}
	}

	/// <summary>
	/// A database written by a later version of the program than the one running.
	/// </summary>
	public class UnsupportedVersionException : InvalidDatabaseException
	{
		#region Fields
		private Version mProductVersion;
		private Version mDatabaseVersion;
		#endregion

		public UnsupportedVersionException(Version productVersion, Version databaseVersion)
			: base("The database was written by version " + databaseVersion + ".")
		{
			mProductVersion = productVersion;
			mDatabaseVersion = databaseVersion;
		}

		/// <summary>
		/// The version of the program running.
		/// </summary>
		public Version ProductVersion
		{
			get { return mProductVersion; }
		}

		/// <summary>
		/// The version of the program that wrote the database.
		/// </summary>
		public Version DatabaseVersion
		{
			get { return mDatabaseVersion; }
		}
	}

	/// <summary>
	/// A database that belongs to another AlreRo product.
	/// </summary>
	public class IncompatibleProductException : InvalidDatabaseException
	{
		public IncompatibleProductException(string product)
			: base("The database belongs to " + product + ".")
		{
		}
	}
}
