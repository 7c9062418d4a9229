using System;
using System.Collections;
using AlreRo.Common.Fundamental.Database;

namespace AlreRo.Common.Fundamental.Utility
{
	/// <summary>
	/// The program's saved state: named values (layout list, column widths, last sync …) that the
	/// managers read in OnLoad and write back when they close. Kept in the primary database.
	/// </summary>
	[Serializable]
	public sealed class ProgramState : IStorable
	{
		#region Fields
		private Hashtable mValues = new Hashtable();
		private long mVersion;
		#endregion

		private ProgramState()
		{
		}

		#region Properties
		/// <summary>
		/// The value saved under the name, or null.
		/// </summary>
		public object this[string name]
		{
			get { return mValues[name]; }
			set
			{
				mValues[name] = value;
				mVersion++;
			}
		}

		public long Version
		{
			get { return mVersion; }
		}
		#endregion

		public bool Contains(string name)
		{
			return mValues.ContainsKey(name);
		}

		/// <summary>
		/// The state stored in the database, or a new, empty one kept there.
		/// </summary>
		public static ProgramState Initialize(IDatabase db)
		{
			ArrayList stored = db.GetObjects(typeof(ProgramState));
			ProgramState ps = stored.Count > 0 ? (ProgramState)stored[0] : new ProgramState();
			db.Store(ps);
			return ps;
		}

		/// <summary>
		/// Stores the state and writes the database; called last in a save, after every manager
		/// has stored its data in the same database.
		/// </summary>
		public void Store(IDatabase db)
		{
			db.Store(this);
			db.Commit();
		}
	}
}
