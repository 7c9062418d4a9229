using System;
using System.Collections;

namespace AlreRo.Common.Fundamental.Collections.Sorters
{
	/// <summary>
	/// Orders the items of a NavManager list (a folder view may offer one; the lists sort by
	/// their columns' comparers).
	/// </summary>
	public abstract class Sorter : IComparer
	{
		public abstract int Compare(object x, object y);
	}
}
