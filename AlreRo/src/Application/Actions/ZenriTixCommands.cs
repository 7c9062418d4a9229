using System.Collections.Generic;
using AlreRo.Common.Interactive.Mapping.View;
using GlacialComponents.Controls.GlacialListView;
using AlreRo.Common.Fundamental.Utility.Units;
using GlacialComponents.Controls.GLVCommon;
using System.Collections;
using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.Application.Actions
{
    /// <summary>
    /// The MeasureItemCompare control the sorting used in the C-MAP list box controls.
    /// </summary>
    public class MeasureItemComparer : GlacialComponents.Controls.GLVCommon.IComparerHelper, IComparer
    {
        #region Members
        private GSortDirectionTypes   mSortDirections;
        private int                   mColumnIndex;
        #endregion

        public MeasureItemComparer(int column)
        {
            mColumnIndex = column;
        }

        #region IComparer Members

        /// <summary>
        /// Items whose sub-item at the column has no Measure tag compare as equal (0). A NaN
        /// measure counts as smaller than any real value. Otherwise, larger base values come first,
        /// and UP reverses the whole order. Example: base values 3 and 5 give 1 (5 first) by
        /// default and -1 under UP.
        /// </summary>
        public int Compare(object x, object y)
        {
            int returnValue = 0;
            if (typeof(GLVItem).IsInstanceOfType(x))
            {
                if (typeof(GLVItem).IsInstanceOfType(y))
                {
                    GLVItem a = x as GLVItem;
                    GLVItem b = y as GLVItem;

                    // Both items must have a sub-item at mColumnIndex; the indexer is not guarded
                    // here.
                    GLVSubItem aSub = a.SubItems[mColumnIndex];
                    GLVSubItem bSub = b.SubItems[mColumnIndex];
                    if (aSub.Tag != null && bSub.Tag != null)
                    {
                        // IsAssignableFrom also accepts types derived from Measure, so subclasses
                        // compare by BaseValue too.
                        if (typeof(Measure).IsAssignableFrom(aSub.Tag.GetType()) == true)
                        {
                            if (typeof(Measure).IsAssignableFrom(bSub.Tag.GetType()) == true)
                            {
                                Measure aItem = (Measure)aSub.Tag;
                                Measure bItem = (Measure)bSub.Tag;

                                returnValue = 0;
                                // Comparing BaseValue rather than the displayed value keeps the
                                // order right when rows show the same quantity in different units.
                                if (aItem.IsNaN == true && bItem.IsNaN == false)
                                    returnValue = -1;
                                else if (aItem.IsNaN == false && bItem.IsNaN == true)
                                    returnValue = 1;
                                else if (aItem.BaseValue > bItem.BaseValue)
                                    returnValue = -1;
                                else if (aItem.BaseValue < bItem.BaseValue)
                                    returnValue = 1;

                                // The direction is applied after the NaN rule, so under UP the NaN
                                // items move to the other end as well.
                                if (mSortDirections == GSortDirectionTypes.UP)
                                    returnValue = returnValue * -1;
                            }
                        }
                    }
                }
            }
            return returnValue;
        }

        /// <summary>
        /// returns the column index this comparer is to compare by.  Sets the column index this comparer is to compare by.
        /// </summary>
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

        /// <summary>
        /// returns the object implementing the interface
        /// </summary>
        public IComparer Comparer
        {
            get { return this; }
        }

        /// <summary>
        /// returns the direction the sorting is taking place in (GSortDirectionTypes.UP - sort in asending order, 
        ///         GSortDirectionTypes.DOWN - sorting in descending order)
        /// Sets the sorting direction in effect when sorting.
        /// </summary>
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
    }


    /// <summary>
    /// Static helpers that connect the C-MAP list views to the chart view.
    /// </summary>
    public class ZenriTixActions
    {

        public ZenriTixActions()
        { }

        /// <summary>
        /// Finds a selected object in a list box and returns the selected object.
        /// </summary>
        public static ZenriTixObject GetSelectedObject(GlacialComponents.Controls.GlacialListView.GlacialListView list)
        {
            // Returns null when nothing is selected or when the first selected item's Tag is not a
            // ZenriTixObject. Only the first selected item is used.
            if (list.SelectedItems != null)
            {
                if (list.SelectedItems.Count > 0)
                {
                    GlacialComponents.Controls.GlacialListView.GLVItem item = list.SelectedItems[0];
                    if (item != null)
                        return item.Tag as ZenriTixObject;
                }
            }
            return null;
        }

        /// <summary>
        /// obj must not be null. Its Ptr latitude and longitude are taken as degrees.
        /// </summary>
        public static void GoToSelectedObject(ZenriTixObject obj)
        {
            double d1 = obj.Ptr.lat;
            double d2 = obj.Ptr.lon;

            // The chart view is reached through the shared "ViewManager" component, so the jump
            // affects whichever view that component drives.
            AlreRo.Common.Modeling.Orienteering.Coordinate s = new AlreRo.Common.Modeling.Orienteering.Coordinate((Latitude)new Latitude.Degree (d1),  (Longitude)new Longitude.Degree(d2));
            (ComponentToolbox.GetComponent("ViewManager") as AlreRo.Common.Interactive.Mapping.ViewManager).JumpToLocation(s);
        }
    }
}
