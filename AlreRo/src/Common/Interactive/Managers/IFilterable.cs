using System;
using System.Collections;
using AlreRo.Common.Fundamental.Collections.Filters;

namespace AlreRo.Common.Interactive.Managers
{
	/// <summary>
	/// A manager whose objects the NavManager's search can filter: the filters it offers, the
	/// filter in force and the objects that pass it.
	/// </summary>
	public interface IFilterable
	{
		/// <summary>The filters the manager offers (Filter objects).</summary>
		ArrayList Filters { get; }

		/// <summary>The filter the objects go through (null passes all).</summary>
		Filter Filter { get; set; }

		/// <summary>The manager's objects that pass Filter.</summary>
		ArrayList FilterList { get; }

		/// <summary>Brings the filters' choices up to date with the objects (new values added).</summary>
		void UpdateFilters();
	}
}
