using System;
using System.Collections;

namespace AlreRo.Common.Fundamental.Utility.LogBook
{
	/// <summary>
	/// One line of an object's log book: when it was written and what it says. Kept so log books
	/// saved by older versions still load.
	/// </summary>
	[Serializable]
	public class LogBookEntry
	{
		#region Fields
		private DateTime mTime;
		private string mText;
		#endregion

		public LogBookEntry(DateTime time, string text)
		{
			mTime = time;
			mText = text;
		}
	}

	/// <summary>
	/// An object's log book: its entries in the order they were written (saved by older versions
	/// as ObjectLogBook and AlreRo.Common.Utility.LogBook.LogBookCollection).
	/// </summary>
	[Serializable]
	public class LogBookCollection : CollectionBase
	{
	}
}
