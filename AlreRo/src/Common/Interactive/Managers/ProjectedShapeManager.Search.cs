using System;
using System.Collections;
using AlreRo.Common.Fundamental.Collections.Filters;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Managers
{
	/// <summary>
	/// The NavManager's search over the manager's objects: by name or description (the search
	/// text), by date, visibility and lock (the advanced filters).
	/// </summary>
	public abstract partial class ProjectedShapeManager : ISearchableManager
	{
		#region Fields
		private ArrayList mFilters;
		private Filter mFilter;
		#endregion

		#region Properties
		public ArrayList Filters
		{
			get
			{
				if (mFilters == null)
				{
					mFilters = new ArrayList();
					AddFilters(mFilters);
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
				foreach (ProjectedShape shape in mShapes)
					if (mFilter == null || mFilter.Accept(shape))
						list.Add(shape);
				return list;
			}
		}

		public virtual ISearchableManager[] SubManagers
		{
			get { return null; }
		}
		#endregion

		#region Methods
		public virtual void UpdateFilters()
		{
		}

		/// <summary>The filters the manager offers; a manager adds its own after these.</summary>
		protected virtual void AddFilters(ArrayList filters)
		{
			filters.Add(new RegularExpressionFilter("Name", "Name"));
			filters.Add(new RegularExpressionFilter("Description", "Description"));
			DomainFilter date = new DomainFilter("Date", "Date");
			date.Add("Past day", TimeSpan.FromDays(1));
			date.Add("Past week", TimeSpan.FromDays(7));
			date.Add("Past month", TimeSpan.FromDays(31));
			date.Add("Past year", TimeSpan.FromDays(366));
			filters.Add(date);
			filters.Add(new Filter("Visible", "IsVisible"));
			filters.Add(new Filter("Locked", "IsLocked"));
		}
		#endregion
	}
}
