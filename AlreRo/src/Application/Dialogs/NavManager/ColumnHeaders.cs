/*
 * Creates one instance each of nineteen column header types and keeps them in mColumns in a fixed
 * order. GetColumns(ObjectBinItem) returns, in that order, the headers whose IsValid accepts the
 * item, or a fixed default set when no item is given. The view-based overload builds plain
 * fixed-width columns for the large-icon view. SetColumnWidths and SaveColumnWidths move widths
 * between these shared header objects and a caller's hashtable keyed by column Text, so the same
 * instances keep their widths across calls.
 */
using System.Collections;
using System.Windows.Forms;
using GlacialComponents.Controls.GlacialListView;
using AlreRo.Common.Fundamental.Resources;
using AlreRo.Common.Interactive.Viewable;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Modeling.Orienteering;
using AlreRo.Common.Modeling.Mapping;
using AlreRo.Common.Modeling.Mapping.Chart;
using AlreRo.Common.Modeling;
using GlacialComponents.Controls.GLVCommon;

namespace AlreRo.Application.Dialogs.NavManager
{
	/// <summary>
	/// Summary description for ColumnHeaders.
	/// </summary>
	public sealed class ColumnHeaders
	{		
		/// <summary>
		/// Every header, in the order GetColumns returns them; the sequence of Add calls in the
		/// constructor sets the left-to-right column order.
		/// </summary>
		private ArrayList mColumns;
		private GLVColumn mVisibleImageColHeader;
		private GLVColumn mLockUnlockImageColHeader;
		
		private GLVColumn mSourceCol;
		private GLVColumn mNameCol;
		private GLVColumn mDescriptionCol;

		private GLVColumn mLastPublishedCol;
		private GLVColumn mDateCol;
		private GLVColumn mShipLengthCol;
		private GLVColumn mShipBeamCol;
		private GLVColumn mAISOffsetXCol;
		private GLVColumn mAISOffsetYCol;

		private GLVColumn mFileNameCol;
		private GLVColumn mFormatCol;
		private GLVColumn mScaleCol;

		private GLVColumn mSpeciesCol;
		private GLVColumn mFishHabitCol;
		private GLVColumn mCoordinateCol;
		private GLVColumn mPathCol;

		private GLVColumn mTypeCol;


		public ColumnHeaders()
		{
			mColumns = new ArrayList();
			mVisibleImageColHeader = new VisibleImageColHeader();
			mLockUnlockImageColHeader = new LockUnlockImageColHeader();
			mDescriptionCol = new DescriptionColHeader();
			mLastPublishedCol = new LastPublishedColHeader();
			mDateCol = new DateColHeader();
			mShipLengthCol = new ShipLengthColHeader();
			mShipBeamCol = new ShipBeamColHeader();
			mAISOffsetXCol = new AISOffsetXColHeader();
			mAISOffsetYCol = new AISOffsetYColHeader();

			mFileNameCol = new ChartFilenameColHeader();
			mScaleCol = new ChartScaleColHeader();
			mFormatCol = new ChartFormatColHeader();
			mPathCol = new PathColHeader();
			mSourceCol = new CorridorSourceColHeader();
			mNameCol = new NameColHeader();
			mTypeCol = new TypeColHeader();
			mCoordinateCol = new CoordinateColHeader();

			mSpeciesCol = new FishSpeciesColHeader();
			mFishHabitCol = new FishHabitatColHeader();
			// Order of these Add calls is the order of returned columns; an item accepted by the
			// visible, name and path headers gets them in exactly that sequence.
			mColumns.Add(mVisibleImageColHeader);
			mColumns.Add(mLockUnlockImageColHeader);
			mColumns.Add(mNameCol);
			mColumns.Add(mDescriptionCol);
			mColumns.Add(mSourceCol);
			mColumns.Add(mLastPublishedCol);
			mColumns.Add(mDateCol);
			mColumns.Add(mFileNameCol);
			mColumns.Add(mScaleCol);
			mColumns.Add(mFormatCol);
			mColumns.Add(mTypeCol);
			mColumns.Add(mSpeciesCol);
			mColumns.Add(mCoordinateCol);
			mColumns.Add(mFishHabitCol);
			mColumns.Add(mShipLengthCol);
			mColumns.Add(mShipBeamCol);
			mColumns.Add(mAISOffsetXCol);
			mColumns.Add(mAISOffsetYCol);
			mColumns.Add(mPathCol);
		}		

		public GLVColumn[] GetColumns(ObjectBinItem obj)
		{
			// With no item, six fixed headers are returned without calling IsValid; they are the
			// same instances held in mColumns, so width changes apply to both.
			if (obj == null)
				return new GLVColumn[]{mVisibleImageColHeader, mSourceCol, mNameCol, mDescriptionCol, mTypeCol, mPathCol};
			else{
				ArrayList cols = new ArrayList();
				// Each entry is cast to IColumnable by foreach; a header that does not implement
				// it would throw InvalidCastException here.
				foreach (IColumnable col in mColumns) 
				{
					if (col.IsValid(obj))
					{	
						cols.Add(col);						
					}
				}
				// Typed ToArray yields a real GLVColumn[]; when no header accepts the item the
				// result is an empty array.
				return (GLVColumn[])cols.ToArray(typeof(GLVColumn));
			}
		}

		/// <summary>
		/// Only LargeIcon gets columns: cols new unnamed columns 130 pixels wide, built fresh on
		/// every call. Any other view returns null, so callers must check for it. A negative cols
		/// throws OverflowException when the array is created.
		/// </summary>
		public GLVColumn[] GetColumns(System.Windows.Forms.View view, int cols)
		{
			if(view == System.Windows.Forms.View.LargeIcon)
			{
				GLVColumn[] gLVColumns = new GLVColumn[cols];
				for(int i =0; i < cols; i++)
				{
					GLVColumn tmpColumn = new GLVColumn();
					tmpColumn.Width = 130;
					gLVColumns[i] = tmpColumn;
				}
				return gLVColumns;
			}
			else{
				return null;
			}
		}

		/// <summary>
		/// Widths are looked up by column Text; a missing key leaves that width unchanged, and a
		/// stored value that is not a boxed int throws on the cast. The two image headers both have
		/// Text "", so they read the same entry.
		/// </summary>
		public void SetColumnWidths(Hashtable columnWidths)
		{
			if(mColumns != null)
				foreach(GLVColumn col in mColumns)
				{
				   object colWidth= columnWidths[col.Text];
				   if (colWidth != null)
						col.Width = (int)colWidth;
				}
		}

		/// <summary>
		/// Adds or overwrites each header's width under its Text. Headers sharing a Text share one
		/// entry, so the later one in mColumns order, here the lock header after the visible
		/// header, decides the saved value.
		/// </summary>
		public void SaveColumnWidths(Hashtable columnWidths)
		{
			if(mColumns != null)
				foreach(GLVColumn col in mColumns)
				{
					if (columnWidths.ContainsKey(col.Text))
						columnWidths[col.Text] = col.Width;	
					else
						columnWidths.Add(col.Text, col.Width);
				}
		}
	}
}
