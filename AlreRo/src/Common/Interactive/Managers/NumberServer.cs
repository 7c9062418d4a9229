using System;
using System.Collections;
using System.Runtime.Serialization;
using AlreRo.Common.Fundamental.Database;

namespace AlreRo.Common.Interactive.Managers
{
	/// <summary>
	/// Keeps the running numbers the object managers give new objects, so numbers go on where
	/// they stopped when the program starts again. They are kept in the primary database.
	/// </summary>
	public class NumberServer
	{
		#region Types
		/// <summary>
		/// The stored numbers: object kind → last number given.
		/// </summary>
		[Serializable]
		public class NumberHash : Hashtable, IStorable
		{
			private long mVersion;

			public NumberHash()
			{
			}

			protected NumberHash(SerializationInfo info, StreamingContext context) : base(info, context)
			{
			}

			public long Version
			{
				get { return mVersion; }
			}

			public override object this[object key]
			{
				get { return base[key]; }
				set { base[key] = value; mVersion++; }
			}
		}
		#endregion

		#region Fields
		private IDatabase mDatabase;
		private NumberHash mNumbers;
		#endregion

		/// <summary>
		/// Reads the numbers stored in the database, or starts them afresh.
		/// </summary>
		public NumberServer(IDatabase db)
		{
			mDatabase = db;
			ArrayList stored = db.GetObjects(typeof(NumberHash));
			mNumbers = stored.Count > 0 ? (NumberHash)stored[0] : new NumberHash();
			db.Store(mNumbers);
		}

		/// <summary>
		/// The next number of the object kind (1 for the first object of a kind).
		/// </summary>
		public int GetNextNumber(string kind)
		{
			lock (mNumbers)
			{
				int number = mNumbers.Contains(kind) ? (int)mNumbers[kind] + 1 : 1;
				mNumbers[kind] = number;
				return number;
			}
		}

		/// <summary>
		/// Writes the numbers to the database.
		/// </summary>
		public void Save()
		{
			mDatabase.Store(mNumbers);
			mDatabase.Commit();
		}
	}
}
