/*
 * Column types for a GlacialListView list of navigation objects, each wrapping one row's
 * ObjectBinItem. Every column sets its header text in its constructor and implements
 * IColumnableText: IsValid says whether the column applies to a row, and GetText builds the cell
 * text from the runtime type of the row's ViewableObject. Types a column does not handle get an
 * empty string. Some columns format values through the UnitSystem component taken from
 * ComponentToolbox. The Date and Last Published columns install comparers that read each GLVItem's
 * Tag back as an ObjectBinItem, so those columns sort by the stored DateTime rather than by the
 * displayed text.
 */
using System;
using GlacialComponents.Controls.GlacialListView;
using GlacialComponents.Controls.GLVCommon;
using AlreRo.Common.Interactive.Viewable;
using System.Collections;
using System.IO;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Viewable;
using AlreRo.Common.Fundamental.Resources;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Modeling.Mapping.Chart;
using AlreRo.Common.Modeling.Mapping.Chart.NSM;
using AlreRo.Common.Modeling.Orienteering;
using AlreRo.Common.Modeling.Orienteering.Locations;
using AlreRo.Common.Interactive.Objects;
using System.Collections.Generic;

namespace AlreRo.Application.Dialogs.NavManager
{
	#region Chart Filename
	/// <summary>
	/// Shows the chart's Filename for rows whose ViewableObject implements ISingleChartInfo, and
	/// empty text for any other row.
	/// </summary>
	public class ChartFilenameColHeader : GLVColumn, IColumnableText
	{
		public ChartFilenameColHeader()
		{
			this.Text = "Filename";
		}

		public string GetText(ObjectBinItem obj)
		{
			ISingleChartInfo info = obj.ViewableObject as ISingleChartInfo;
			if (info != null)
			{
				return info.Filename;
			}

			return "";
		}

		public bool IsValid(ObjectBinItem obj)
		{
			return (obj.ViewableObject is ISingleChartInfo);
		}
	}
	#endregion

	#region Chart Scale
	public class ChartScaleColHeader : GLVColumn, IColumnableText
	{
		public ChartScaleColHeader()
		{
			this.Text = "Scale";
			// A string comparer orders scales by characters, not by number: "10000" sorts before
			// "9000" because '1' precedes '9'.
			ItemComparerType = ItemComparerTypes.String;
			SortType = SortTypes.Ascending;
		}

		public string GetText(ObjectBinItem obj)
		{
			ISingleChartInfo info = obj.ViewableObject as ISingleChartInfo;
			if (info != null)
			{
				return info.OriginalScale.ToString();
			}

			return "";
		}

		public bool IsValid(ObjectBinItem obj)
		{
			return (obj.ViewableObject is ISingleChartInfo);
		}
	}
	#endregion

	#region Chart Format
	/// <summary>
	/// Shows ChartFormat.ToString() for ISingleChartInfo rows and empty text for any other row.
	/// </summary>
	public class ChartFormatColHeader : GLVColumn, IColumnableText
	{
		public ChartFormatColHeader()
		{
			this.Text = "Format";
		}

		public string GetText(ObjectBinItem obj)
		{
			ISingleChartInfo info = obj.ViewableObject as ISingleChartInfo;
			if (info != null)
			{
				return info.ChartFormat.ToString();
			}

			return "";
		}

		public bool IsValid(ObjectBinItem obj)
		{
			return (obj.ViewableObject is ISingleChartInfo);
		}
	}
	#endregion

	#region Coordinates
	public class CoordinateColHeader : GLVColumn, IColumnableText
	{
		public CoordinateColHeader()
		{
			this.Text = "Coordinate";
		}

		#region Default Column implementation
		public string GetText(ObjectBinItem obj)
		{
			Coordinate c = obj.ViewableObject as Coordinate;
			// ReferenceEquals skips any overloaded == on Coordinate, so this is a plain reference
			// test.
			if(!object.ReferenceEquals(c, null))
			{
				return c.GetCoordinate().ToString();
			}

			return "";
		}

		public bool IsValid(ObjectBinItem obj)
		{
			return (obj.ViewableObject is Coordinate);
		}
		#endregion
	}
	#endregion

	#region Type
	public class TypeColHeader : GLVColumn, IColumnableText
	{
		public TypeColHeader()
		{
			this.Text = "Type";
		}

		#region Default Column implementation
		/// <summary>
		/// Assumes ViewableObject is set whenever obj is non-null. The cell shows DefaultPath with
		/// every backslash and semicolon removed, so "Charts\\Raster;" becomes "ChartsRaster".
		/// </summary>
		public string GetText(ObjectBinItem obj)
		{
			if (obj != null)
			{
				string tempStr = obj.ViewableObject.DefaultPath;
				tempStr = tempStr.Replace("\\","");
				tempStr = tempStr.Replace(";","");
				return tempStr;
			}

			return "";
		}

		/// <summary>
		/// Returns false for every row, whatever GetText would produce.
		/// </summary>
		public bool IsValid(ObjectBinItem obj)
		{
			return false;
		}
		#endregion
	}
	#endregion
	
	#region Path
	public class PathColHeader : GLVColumn, IColumnableText
    {
		public PathColHeader()
		{
			this.Text = "Path";
		}

		#region Default Column implementation
		public string GetText(ObjectBinItem obj)
		{
			// The item is used through INavManagerObject, and DirectoryInfo.Name gives the last
			// segment of its Path, so "C:\\Data\\Routes" shows as "Routes".
			INavManagerObject o = obj;
			if (o != null)
			{
				DirectoryInfo info = new DirectoryInfo(o.Path);
				return info.Name;
			}

			return "";
		}

		public bool IsValid(ObjectBinItem obj)
		{
			// Applies to every row that has a ViewableObject, except a Corridor.
			if (obj != null && obj.ViewableObject != null && !(obj.ViewableObject is Corridor))
				return true;
			else
				return false;
		}
		#endregion
	}
	#endregion

	#region Corridor Source
	public class CorridorSourceColHeader : GLVColumn, IColumnableText
	{
		public CorridorSourceColHeader()
		{
			this.Text = "Source";
		}

		/// <summary>
		/// A Corridor shows "Admin" when its Source is Admin and "User" for any other source. A
		/// ProjectedShape shows its CloudSource. Any other object, or a null item or object, shows
		/// an empty string.
		/// </summary>
		public string GetText(ObjectBinItem obj)
		{
			if(obj != null)
			{
				if(obj.ViewableObject != null)
				{
					if (obj.ViewableObject is Corridor)
					{
						Corridor temp = (obj.ViewableObject as Corridor);
						if (temp.Source == Corridor.CorridorSource.Admin)
						{
							return "Admin";
						}
						else
						{
							return "User";
						}
					}
				}
			}

			if(obj != null)
			{
				if(obj.ViewableObject != null)
				{
					if(obj.ViewableObject is ProjectedShape)
					{
						ProjectedShape shape = (obj.ViewableObject as ProjectedShape);
						return shape.CloudSource;
					}
				}
			}

			return "";
		}

		public bool IsValid(ObjectBinItem obj)
		{
			if(obj != null)
			{
				if(obj.ViewableObject != null)
				{
					// Applies to every non-null object except an NSMChartInfo, so a row of another
					// type passes IsValid but still gets "" from GetText.
					if(!(obj.ViewableObject is NSMChartInfo))
						return true;
				}
			}

			return false;
		}
	}
	#endregion

	#region Name
	public class NameColHeader : GLVColumn, IColumnableText, IColumnableImage
	{
		public NameColHeader()
		{
			this.Text = "Name";
		}

		#region Default Column implementation
		/// <summary>
		/// TrackInfo is checked first, so a track's ViewableName takes priority. When the track or
		/// its name is null, the method falls through to the IObject and ViewableFolder checks.
		/// </summary>
		public string GetText(ObjectBinItem obj)
		{
			if (obj.ViewableObject is TrackInfo)
			{
				TrackInfo info = (obj.ViewableObject as TrackInfo);	
				if (info != null && info.Track != null)
				{
					if (info.Track.ViewableName != null)
						return info.Track.ViewableName;
				}
			}

			if(obj.ViewableObject is IObject)
			{
				return ((IObject)obj.ViewableObject).Name;
			}
			else if(obj.ViewableObject is ViewableFolder)
			{
				ViewableFolder temp = (obj.ViewableObject as ViewableFolder);
				// A folder shows the last segment of its Path, as in the Path column.
				DirectoryInfo info = new DirectoryInfo(temp.Path);
				return info.Name;
			}
				
			return "";
		}

		public bool IsValid(ObjectBinItem obj)
		{
			// IsValid tests INameable, which is not the set of types GetText handles; an INameable
			// that is not an IObject, a ViewableFolder or a named TrackInfo shows "".
			return (obj.ViewableObject is INameable);
		}

		public int GetImageIndex(ObjectBinItem obj)
		{
			// The icon index comes from ViewableTreeNode.GetSmallIcon, using the IconManager
			// component looked up on every call.
			return ViewableTreeNode.GetSmallIcon(obj.ViewableObject,(IIconManager)ComponentToolbox.GetComponent("IconManager"));
		}
		#endregion

	}
	#endregion

	#region Description
	public class DescriptionColHeader : GLVColumn, IColumnableText
	{
		public DescriptionColHeader()
		{
			this.Text = "Description";
		}

		public string GetText(ObjectBinItem obj)
		{
			if(obj.ViewableObject is IObject)
			{
				string description = ((IObject)obj.ViewableObject).Description;
				if (description != null)
				{
					// Turns each "\r\n" into a space so a multi-line description stays on one row;
					// a lone "\n" is kept, and a null Description is returned as null.
					description = description.Replace("\r\n", " ");
				}
				return description;
			}
		
			return "";
		}

		public bool IsValid(ObjectBinItem obj)
		{
			return (obj.ViewableObject is IObject);
		}
	}
	#endregion

	#region Date 
    public class DateColHeader : GLVColumn, IColumnableText
    {
		public DateColHeader()
		{
			this.Text = "Date";
            // A custom comparer makes the column sort on the DateTime value itself, not on the
            // text produced through UnitSystem.DateFormat.
            this.ItemComparerType = ItemComparerTypes.CustomType;
            this.ComparerHelper = new DateColumnComparer();
            SortType = SortTypes.Ascending;
        }

		#region Default Column implementation
		public string GetText(ObjectBinItem obj)
		{
			if(obj.ViewableObject is IObject)
			{
				DateTime date = ((IObject)obj.ViewableObject).Date;
				UnitSystem unitSystem = (UnitSystem)ComponentToolbox.GetComponent("UnitSystem");
				// Dates are formatted with the UnitSystem's current DateFormat each time a cell is
				// drawn.
				return unitSystem.FormatDateTime(date,unitSystem.DateFormat);
			}
            
            return "";
		}

		public bool IsValid(ObjectBinItem obj)
		{
			return (obj.ViewableObject is IObject);
		}
		#endregion
	}

    /// <summary>
    /// Holds ColumnIndex and SortDirection for the list control and hands itself out as the
    /// IComparer; Compare reads only SortDirection.
    /// </summary>
    public class DateColumnComparer : IComparerHelper, IComparer
    {
        private GSortDirectionTypes mSortDirections;
        private int mColumnIndex;

        public DateColumnComparer()
        {
        }

        #region IComparerHelper Members

        public int ColumnIndex
        {
            get
            {
                return mColumnIndex;
            }
            set
            {
                mColumnIndex = value;
            }
        }

        public System.Collections.IComparer Comparer
        {
            get { return this; }
        }

        public GSortDirectionTypes SortDirection
        {
            get
            {
                return mSortDirections;
            }
            set
            {
                mSortDirections = value;
            }
        }
        #endregion

        #region IComparer Members

        public int Compare(object x, object y)
        {
            ObjectBinItem item1, item2;

            // Descending order swaps the operands instead of negating the result, so the date
            // order and the dated/undated order both reverse; any direction other than Ascending
            // counts as descending.
            if(mSortDirections == GSortDirectionTypes.Ascending)
            {
                // x and y are cast to GLVItem, and a Tag that is not an ObjectBinItem becomes
                // null.
                item1 = ((GLVItem)x).Tag as ObjectBinItem;
                item2 = ((GLVItem)y).Tag as ObjectBinItem;
            }
            else
            {
                item1 = ((GLVItem)y).Tag as ObjectBinItem;
                item2 = ((GLVItem)x).Tag as ObjectBinItem;
            }

            if(!object.ReferenceEquals(item1, null) && !object.ReferenceEquals(item2, null))
            {
                IObject o1 = item1.ViewableObject as IObject;
                // Both items must carry an IObject to be compared by date; any other pair,
                // including null tags, falls through to the order below.
                IObject o2 = item2.ViewableObject as IObject;

                if(!object.ReferenceEquals(o1, null) && !object.ReferenceEquals(o2, null))
                {
                    DateTime d1;
                    d1 = o1.Date;
                    return d1.CompareTo(o2.Date);
                }
            }

            // Rows without a date sort before dated rows and compare equal to each other.
            bool datedI = item1 != null && item1.ViewableObject is IObject;
            bool datedII = item2 != null && item2.ViewableObject is IObject;
            // bool.CompareTo puts false before true: an undated row against a dated one gives -1,
            // the reverse gives 1, and two rows of the same kind give 0.
            return datedI.CompareTo(datedII);
        }

        #endregion
    }
	#endregion 

	#region Last Published
    public class LastPublishedColHeader : GLVColumn, IColumnableText
    {
		public LastPublishedColHeader()
		{
			this.Text = "Last Published";
            // Sorts with a custom comparer on the shape's LastPublished value instead of the
            // formatted text.
            this.ItemComparerType = ItemComparerTypes.CustomType;
            this.ComparerHelper = new LastPublishedComparer();
            SortType = SortTypes.Ascending;
        }

		#region Default Column implementation
		public string GetText(ObjectBinItem obj)
		{
            if (obj.ViewableObject is ProjectedShape)
            {
                // The cell shows LastPublished_LocalTime, formatted with the UnitSystem's
                // DateFormat.
                DateTime date = (obj.ViewableObject as ProjectedShape).LastPublished_LocalTime;
                UnitSystem unitSystem = (UnitSystem)ComponentToolbox.GetComponent("UnitSystem");
                return unitSystem.FormatDateTime(date, unitSystem.DateFormat);
            }

            return "";
		}

		public bool IsValid(ObjectBinItem obj)
		{
            return (obj.ViewableObject is ProjectedShape);
		}
		#endregion
	}

    /// <summary>
    /// Same contract as DateColumnComparer, keyed on ProjectedShape instead of IObject.
    /// </summary>
    public class LastPublishedComparer : IComparerHelper, IComparer
    {
        private GSortDirectionTypes mSortDirections;
        private int mColumnIndex;

        public LastPublishedComparer()
        {
        }

        #region IComparerHelper Members

        public int ColumnIndex
        {
            get
            {
                return mColumnIndex;
            }
            set
            {
                mColumnIndex = value;
            }
        }

        public System.Collections.IComparer Comparer
        {
            get { return this; }
        }

        public GSortDirectionTypes SortDirection
        {
            get
            {
                return mSortDirections;
            }
            set
            {
                mSortDirections = value;
            }
        }
        #endregion

        #region IComparer Members

        public int Compare(object x, object y)
        {
            ObjectBinItem item1, item2;

            // As in DateColumnComparer, descending order swaps the operands, so every branch below
            // reverses with it.
            if (mSortDirections == GSortDirectionTypes.Ascending)
            {
                item1 = ((GLVItem)x).Tag as ObjectBinItem;
                item2 = ((GLVItem)y).Tag as ObjectBinItem;
            }
            else
            {
                item1 = ((GLVItem)y).Tag as ObjectBinItem;
                item2 = ((GLVItem)x).Tag as ObjectBinItem;
            }

            if (!object.ReferenceEquals(item1, null))
            {
                if (!object.ReferenceEquals(item2, null))
                {
                    ProjectedShape s1 = item1.ViewableObject as ProjectedShape;
                    ProjectedShape s2 = item2.ViewableObject as ProjectedShape;
                    
                    if (!object.ReferenceEquals(s1, null))
                    {
                        if (!object.ReferenceEquals(s2, null))
                        {
                            // Sorts on LastPublished, not on the LastPublished_LocalTime the
                            // column displays.
                            return s1.LastPublished.CompareTo(s2.LastPublished);
                        }
                    }
                }
            }

            // Rows that are not ProjectedShape, or whose tag is not an ObjectBinItem, sort before
            // shapes and compare equal to each other.
            bool shapeI = item1 != null && item1.ViewableObject is ProjectedShape;
            bool shapeII = item2 != null && item2.ViewableObject is ProjectedShape;
            // false sorts before true, so a non-shape row against a shape gives -1, and two rows
            // of the same kind give 0.
            return shapeI.CompareTo(shapeII);
        }

        #endregion
    }
	#endregion 
    
	#region Fish Species
	public class FishSpeciesColHeader : GLVColumn, IColumnableText
	{
		public FishSpeciesColHeader()
		{
			this.Text = "Species";
		}

		#region Default Column implementation
		public string GetText(ObjectBinItem obj)
		{
            // Only FishLocation rows show a Species; any other row gets an empty string.
            FishLocation species = obj.ViewableObject as FishLocation;
            if (species != null)
            {
                return (obj.ViewableObject as FishLocation).Species;
            }

            return "";
		}

		public bool IsValid(ObjectBinItem obj)
		{
			return (obj.ViewableObject is AlreRo.Common.Modeling.Orienteering.Locations.FishLocation);
		}
		#endregion
	}
	#endregion

	#region Fish Habitat
	public class FishHabitatColHeader : GLVColumn, IColumnableText
	{
		public FishHabitatColHeader()
		{
			this.Text = "Habitat";
		}

		#region Default Column implementation
		public string GetText(ObjectBinItem obj)
		{
            // Shows the Habitat of a FishLocation and empty text for any other row.
            if (obj.ViewableObject is AlreRo.Common.Modeling.Orienteering.Locations.FishLocation)
            {
                return (obj.ViewableObject as FishLocation).Habitat;
            }

            return "";
		}

		public bool IsValid(ObjectBinItem obj)
		{
            return (obj.ViewableObject is AlreRo.Common.Modeling.Orienteering.Locations.FishLocation);
		}
		#endregion
	}
	#endregion

    #region Ship Length
    public class ShipLengthColHeader : GLVColumn, IColumnableText
    {
        public ShipLengthColHeader()
        {
            Text = "Ship Length";
        }

		#region Default Column implementation
		public string GetText(ObjectBinItem obj)
		{
            // IsValid already requires a TrackInfo, so the type and null checks inside always pass
            // once reached.
            if (IsValid(obj))
            {
                if (obj.ViewableObject is TrackInfo)
                {
                    try
                    {
                        TrackInfo info = obj.ViewableObject as TrackInfo;

                        if (info == null)
                        {
                            return "";
                        }

                        BoatShape shape = info.Shape;

                        UnitSystem unitSystem = ComponentToolbox.GetComponent("UnitSystem") as UnitSystem;

                        // A track without a BoatShape shows "N/A", which differs from the "" used
                        // for rows that are not tracks.
                        if (shape != null)
                        {
                            // Length_ is formatted by the UnitSystem component into its current
                            // display units.
                            return unitSystem.FormatObject(shape.Length_);
                        }
                        return "N/A";
                    }
                    catch (Exception e)
                    {
                        ErrorLog.Add(e, "NEW - ShipLengthColHeader");
                    }
                }
            }

            return "";
		}

		public bool IsValid(ObjectBinItem obj)
		{
            return (obj.ViewableObject is TrackInfo);
		}
		#endregion
    }
    #endregion
    
	#region Ship Beam
	public class ShipBeamColHeader : GLVColumn, IColumnableText
	{
        public ShipBeamColHeader()
        {
			this.Text = "Beam";
        }

		#region Default Column implementation
		public string GetText(ObjectBinItem obj)
		{
            // Same flow as Ship Length: "N/A" when there is no shape, "" when the row is not a
            // track or an exception is logged.
            if (IsValid(obj))
            {
                if (obj.ViewableObject is TrackInfo)
                {
                    try
                    {
                        TrackInfo info = obj.ViewableObject as TrackInfo;

                        if (info == null)
                        {
                            return "";
                        }

                        BoatShape shape = info.Shape;

                        UnitSystem unitSystem = ComponentToolbox.GetComponent("UnitSystem") as UnitSystem;

                        if (shape != null)
                        {
                            // The beam is the shape's Width_, formatted by UnitSystem.
                            return unitSystem.FormatObject(shape.Width_);
                        }
                        return "N/A";
                    }
                    catch (Exception e)
                    {
                        ErrorLog.Add(e, "NEW - ShipBeamColHeader");
                    }
                }
            }

            return "";
		}

		public bool IsValid(ObjectBinItem obj)
		{
            return (obj.ViewableObject is TrackInfo);
		}
		#endregion

	}
	#endregion
    
	#region AIS Offset X
	public class AISOffsetXColHeader : GLVColumn, IColumnableText
	{
        public AISOffsetXColHeader()
        {
			this.Text = "AIS X Offset";
        }

		#region Default Column implementation
		public string GetText(ObjectBinItem obj)
		{
            // Same flow as Ship Length, applied to the shape's AIS antenna X offset.
            if (IsValid(obj))
            {
                if (obj.ViewableObject is TrackInfo)
                {
                    try
                    {
                        TrackInfo info = obj.ViewableObject as TrackInfo;

                        if (info == null)
                        {
                            return "";
                        }

                        BoatShape shape = info.Shape;

                        UnitSystem unitSystem = ComponentToolbox.GetComponent("UnitSystem") as UnitSystem;

                        if (shape != null)
                        {
                            // The raw AISOffsetX is wrapped in a BoatLength, so FormatObject
                            // formats it as a length value.
                            return unitSystem.FormatObject(new BoatLength(shape.AISOffsetX));
                        }
                        return "N/A";
                    }
                    catch (Exception e)
                    {
                        ErrorLog.Add(e, "NEW - AISOffsetXColHeader");
                    }
                }
            }

            return "";
		}

		public bool IsValid(ObjectBinItem obj)
		{
            return (obj.ViewableObject is TrackInfo);
		}
		#endregion

	}
	#endregion
 
	#region AIS Offset Y
	public class AISOffsetYColHeader : GLVColumn, IColumnableText
	{
        public AISOffsetYColHeader()
        {
			this.Text = "AIS Y Offset";
        }

		#region Default Column implementation
		public string GetText(ObjectBinItem obj)
		{
            // Same flow as the X offset column, using AISOffsetY.
            if (IsValid(obj))
            {
                if (obj.ViewableObject is TrackInfo)
                {
                    try
                    {
                        TrackInfo info = obj.ViewableObject as TrackInfo;

                        if (info == null)
                        {
                            return "";
                        }

                        BoatShape shape = info.Shape;

                        UnitSystem unitSystem = ComponentToolbox.GetComponent("UnitSystem") as UnitSystem;

                        if (shape != null)
                        {
                            // AISOffsetY is wrapped in a BoatLength for the same length formatting
                            // as the X offset.
                            return unitSystem.FormatObject(new BoatLength(shape.AISOffsetY));
                        }
                        return "N/A";
                    }
                    catch (Exception e)
                    {
                        ErrorLog.Add(e, "NEW - AISOffsetYColHeader");
                    }
                }
            }

            return "";
		}

		public bool IsValid(ObjectBinItem obj)
		{
            return (obj.ViewableObject is TrackInfo);
		}
		#endregion
    }
	#endregion
}
