using System;
using System.Collections;

namespace AlreRo.Common.Fundamental.Utility
{
	/// <summary>
	/// Orders objects by their text (the items of the layout selector), case ignored.
	/// </summary>
	public class ToStringComparer : IComparer
	{
		public int Compare(object x, object y)
		{
			return String.Compare(x == null ? null : x.ToString(), y == null ? null : y.ToString(), StringComparison.CurrentCultureIgnoreCase);
		}
	}
}
