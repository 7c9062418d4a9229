using System;
using System.Collections;
using AlreRo.Common.Interactive.Viewable;

namespace AlreRo.Common.Interactive.Mapping
{
	/// <summary>
	/// The charts as the NavManager sees them: the charts' folder, whose rows are the chart
	/// entries, and the entries one by one (foreach).
	/// </summary>
	public partial class MapManager : IFolder, IEnumerable
	{
		#region Fields
		private ViewableFolder mViewableFolder;
		#endregion

		/// <summary>The charts' NavManager folder.</summary>
		public ViewableFolder ViewableFolders
		{
			get
			{
				if (mViewableFolder == null)
					mViewableFolder = new ViewableFolder(this);
				return mViewableFolder;
			}
		}

		/// <summary>The chart entries as they are now (a copy, so a reload while enumerating is safe).</summary>
		public IEnumerator GetEnumerator()
		{
			return new ArrayList(mCharts).GetEnumerator();
		}
	}
}
