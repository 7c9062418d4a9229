/*
 * Sorts list rows for the visibility column. Two ProjectedShapes compare by IsVisible, two
 * ISingleChartInfo objects by ShowInRepository, and any other pair by a fixed kind rank from
 * KindRank. The list configures direction and column through IComparerHelper, and descending order
 * is produced by swapping the operands before any comparison.
 */
using System;
using System.Collections;
using GlacialComponents.Controls.GLVCommon;
using GlacialComponents.Controls.GlacialListView;
using AlreRo.Common.Interactive.Viewable;
using AlreRo.Common.Modeling.Orienteering;
using AlreRo.Common.Modeling.Mapping.Chart;

namespace AlreRo.Application.Dialogs.NavManager
{
	/// <summary>
	/// Summary description for VisibleComparer.
	/// </summary>
	public class VisibleComparer :  IComparerHelper, IComparer
	{
		private GSortDirectionTypes mSortDirections;
		private int mColumnIndex;
		public VisibleComparer()
		{}
		#region IComparer
		public int Compare(object x, object y)
		{
			ObjectBinItem binI, binII;
			if (mSortDirections == GSortDirectionTypes.Ascending)
			{
				binI = ((GLVItem)x).Tag as ObjectBinItem;
				binII = ((GLVItem)y).Tag as ObjectBinItem;
			}
			else
			{
				binI = ((GLVItem)y).Tag as ObjectBinItem;
				binII = ((GLVItem)x).Tag as ObjectBinItem;
			}
			if(binI != null && binII != null)
			{
				// The shape test comes first, so an object that is both a shape and chart info is
				// compared as a shape. A shape paired with a non-shape falls through to the chart
				// test and then to the rank.
				if(binI.ViewableObject is ProjectedShape)
				{
					if(binII.ViewableObject is ProjectedShape)
					{
						// false sorts before true, so ascending order lists hidden shapes first.
						bool visI = ((ProjectedShape)binI.ViewableObject).IsVisible;
						return visI.CompareTo(((ProjectedShape)binII.ViewableObject).IsVisible);
					}
				}
				if(binI.ViewableObject is ISingleChartInfo && binII.ViewableObject is ISingleChartInfo)
				{
					// Both charts compare through ShowInRepository's own CompareTo; e.g. if that
					// value is a bool, charts not shown sort first.
					return ((ISingleChartInfo)binI.ViewableObject).ShowInRepository.CompareTo(
						((ISingleChartInfo)binII.ViewableObject).ShowInRepository);
				}
			}
			// Any other pairing is ordered by kind: items without a bin, then shapes, then charts,
			// then other drawables.
			return KindRank(binI).CompareTo(KindRank(binII));
		}

		/// <summary>
		/// Rank 0 for a row whose Tag is not an ObjectBinItem, 1 for shapes, 2 for chart info, 3
		/// for anything else; shapes are tested before charts.
		/// </summary>
		private static int KindRank(ObjectBinItem bin)
		{
			if (bin == null) return 0;
			if (bin.ViewableObject is ProjectedShape) return 1;
			if (bin.ViewableObject is ISingleChartInfo) return 2;
			return 3;
		}
		#endregion
		#region IComparerHelper
		public int ColumnIndex
		{
			get{ return mColumnIndex; }
			set{ mColumnIndex = value; }
		}

		public System.Collections.IComparer Comparer
		{
			get{ return this; }
		}

		public GSortDirectionTypes SortDirection
		{
			get{ return mSortDirections;}
			set{ mSortDirections = value;}
		}
		#endregion
	}
}
