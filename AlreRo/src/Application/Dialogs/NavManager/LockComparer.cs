/*
 * Sorts list rows for the lock-image column by the locked state of the ProjectedShape behind each
 * row. The list sets SortDirection and ColumnIndex through IComparerHelper and receives this same
 * object back as its IComparer. Descending order comes from swapping the two operands before
 * comparing, not from negating the result.
 */
using System;
using System.Collections;
using GlacialComponents.Controls.GLVCommon;
using GlacialComponents.Controls.GlacialListView;
using AlreRo.Common.Interactive.Viewable;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Application.Dialogs.NavManager
{
	/// <summary>
	/// Summary description for LockComparer.
	/// </summary>
	public class LockComparer : IComparerHelper, IComparer
	{
		private GSortDirectionTypes mSortDirections;
		private int mColumnIndex;

		public LockComparer()
		{}
		#region IComparer
		public int Compare(object x, object y)
		{
			// Both casts to GLVItem throw if the list passes anything else; Tag values that are
			// not ObjectBinItem become null.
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
				if(binI.ViewableObject is ProjectedShape)
				{
					if(binII.ViewableObject is ProjectedShape)
					{
						// bool.CompareTo puts false before true, so ascending order lists unlocked
						// shapes first; e.g. unlocked vs locked returns -1.
						bool locked = ((ProjectedShape)binI.ViewableObject).IsLocked;
						return locked.CompareTo(((ProjectedShape)binII.ViewableObject).IsLocked);
					}
				}
			}
			// Items that are not projected shapes sort before shapes and compare equal to each other.
			bool shapeI = binI != null && binI.ViewableObject is ProjectedShape;
			bool shapeII = binII != null && binII.ViewableObject is ProjectedShape;
			return shapeI.CompareTo(shapeII);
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
