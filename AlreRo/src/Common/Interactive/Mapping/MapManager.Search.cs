/*
 * Lets the chart entries be searched by name: Filters offers the filters a search can use, a
 * caller sets Filter, and FilterList then gives the entries that pass it.
 */
using System;
using System.Collections;
using AlreRo.Common.Fundamental.Collections.Filters;
using AlreRo.Common.Interactive.Managers;

namespace AlreRo.Common.Interactive.Mapping
{
	/// <summary>
	/// The charts in the NavManager's search (by name): the chart entries that pass the filter.
	/// </summary>
	public partial class MapManager : ISearchableManager
	{
		#region Fields
		private ArrayList mFilters;
		private Filter mFilter;
		#endregion

		#region Properties
		public string Name
		{
			get { return "Chart"; }
		}

		public string PluralName
		{
			get { return "Charts"; }
		}

		public ArrayList Filters
		{
			get
			{
				// Built on first read and kept, so every later read returns the same list with its
				// one filter on the entries' Name.
				if (mFilters == null)
				{
					mFilters = new ArrayList();
					mFilters.Add(new RegularExpressionFilter("Name", "Name"));
				}
				return mFilters;
			}
		}

		public Filter Filter
		{
			get { return mFilter; }
			set { mFilter = value; }
		}

		public ArrayList FilterList
		{
			get
			{
				ArrayList list = new ArrayList();
				// With no Filter set, every entry passes; each read builds a new list, so changing
				// it leaves mCharts as it is.
				foreach (object chart in mCharts)
					if (mFilter == null || mFilter.Accept(chart))
						list.Add(chart);
				return list;
			}
		}

		public ISearchableManager[] SubManagers
		{
			get { return null; }
		}
		#endregion

		public void UpdateFilters()
		{
		}
	}
}
