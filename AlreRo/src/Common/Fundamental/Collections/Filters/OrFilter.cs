using System;

namespace AlreRo.Common.Fundamental.Collections.Filters
{
	/// <summary>
	/// Passes the objects any one of its filters passes (none, when it has none).
	/// </summary>
	public class OrFilter : AndFilter
	{
		public OrFilter()
			: base("Or")
		{
		}

		protected override bool Matches(object obj)
		{
			foreach (Filter filter in mFilters)
				if (filter.Accept(obj))
					return true;
			return false;
		}
	}
}
