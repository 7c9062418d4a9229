using System;

namespace AlreRo.Common.Fundamental.Database
{
	/// <summary>
	/// A base for objects kept in a database that count their own changes.
	/// </summary>
	[Serializable]
	public abstract class CustomStorable : IStorable
	{
		#region Fields
		private long mVersion;
		#endregion

		public long Version
		{
			get { return mVersion; }
		}

		/// <summary>Counts a change of the object (it is stored again).</summary>
		public void IncrementVersion()
		{
			mVersion++;
		}
	}
}
