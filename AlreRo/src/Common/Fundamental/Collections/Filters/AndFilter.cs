using System;
using System.Collections;

namespace AlreRo.Common.Fundamental.Collections.Filters
{
	/// <summary>
	/// Passes the objects every one of its filters passes (all, when it has none).
	/// </summary>
	public class AndFilter : Filter
	{
		#region Fields
		protected ArrayList mFilters = new ArrayList();
		#endregion

		public AndFilter()
			: this("And")
		{
		}

		protected AndFilter(string name)
			: base(name, null)
		{
		}

		public void AddFilter(Filter filter)
		{
			mFilters.Add(filter);
		}

		protected override bool Matches(object obj)
		{
			foreach (Filter filter in mFilters)
				if (!filter.Accept(obj))
					return false;
			return true;
		}
	}
}
