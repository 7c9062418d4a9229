/*
 * Lists geographic search results in a sortable table above a detail pane, and ties the selected
 * row to the chart view. GeoObjectCollectionCtrl builds its columns once in the constructor and
 * records where the distance column ended up. It then fills rows through SetData, which tags each
 * row with its GeoLocation and the distance cell with the raw Length. Selecting a row reads that
 * tag back to refresh the detail pane and move the chart's star marker, and a double-click also
 * jumps the view there. GeoLocationSearchForm hosts an empty instance of the control and answers
 * name queries from GeoLocationManager.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using GlacialComponents.Controls;
using GlacialComponents.Controls.GlacialListView;
using GlacialComponents.Controls.GLVCommon;

using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Resources;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Interactive.Mapping;
using AlreRo.Common.Interactive.Objects;
using AlreRo.Common.Interactive.Options;
using AlreRo.Common.Modeling.Managers;
using AlreRo.Common.Modeling.Orienteering;
using AlreRo.Common.Modeling.Orienteering.Locations;
using AlreRo.Components.AutoDisplay.Properties;
using AlreRo.Components.QuickStart;
using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.Application.Dialogs.Search
{
	/// <summary>
	/// Represents a list of geographic locations with a detail display.
	/// </summary>
	public class GeoObjectCollectionCtrl : SearchObjectCollectionCtrl
	{
        public GeoObjectCollectionCtrl(object[] items, Coordinate searchLocation) : 
            base()
        {
	        mList = new GlacialListView("<GLACIAL_LICENSE_KEY>");

	        mSearchLocation = searchLocation;
	        mObjectDisplay	= new RichTextObjectDisplay(null, null);

            // Created before the other columns but appended after County, so with no Category
            // column it lands at index 4, matching the fifth string in each row that SetData
            // builds.
            GLVColumn pGLVColumn1 = new GLVColumn("Distance");
            pGLVColumn1.ItemComparerType = ItemComparerTypes.ToString;

            mShowCategory = false;

            // The Category column is off, so the column order is Name, Description, Province,
            // County, Distance, Coordinate, Bearing, Other, the same order as the strings of each
            // row in SetData.
            if( mShowCategory )
	            mList.Columns.Add("Category");

            GLVColumn pGLVColum2 = mList.Columns.Add("Name");
            mList.Columns.Add("Description");
            mList.Columns.Add("Province");
            GLVColumn pGLVColumn4 = mList.Columns.Add("County");
            mList.Columns.Add(pGLVColumn1);
            GLVColumn pGLVColumn6 = mList.Columns.Add("Coordinate");
            GLVColumn pGLVColumn7 = mList.Columns.Add("Bearing");
            mList.Columns.Add("Other");

            // In dusk mode the list is dark gray, in night mode black; day mode keeps the
            // control's default colour.
            if (((Option)ComponentToolbox.GetComponent("GeneralOptions")).ApplicationColorMode == AlreRo.Common.Fundamental.Foundation.ApplicationColorMode.Night)
            {
                mList.BackColor = System.Drawing.Color.DarkGray;
            }
            else if (((Option)ComponentToolbox.GetComponent("GeneralOptions")).ApplicationColorMode == AlreRo.Common.Fundamental.Foundation.ApplicationColorMode.Night_2)
            {
                mList.BackColor = System.Drawing.Color.Black;
            }


            // SetData writes each row's Length into the sub-item at this index, so the index must
            // be set before the SetData call at the end of the constructor; the column's comparer
            // is given the same index.
            mDistanceColumn = mList.Columns.IndexOf(pGLVColumn1);
            pGLVColumn1.ComparerHelper = 
                new AlreRo.Application.Actions.MeasureItemComparer(mDistanceColumn);

	        mList.Dock	= DockStyle.Fill;

	        mList.MouseDown += new MouseEventHandler(mList_MouseDown);
	        mList.SelectedIndexChanged	+= new GlacialListView.GLVSelectionChangedEventDelegate(mList_SelectedIndexChanged);

	        mObjectDisplay.Dock	= DockStyle.Bottom;
	        mObjectDisplay.Height	= 100;

	        System.Windows.Forms.Splitter split = new System.Windows.Forms.Splitter();
	        split.Dock		= DockStyle.Bottom;
	        split.MinSize	= 100;

	        // Docking lays out the last control in the collection first, so the display takes the
	        // bottom 100 pixels, the splitter sits directly above it, and the list fills what is
	        // left; changing this order changes that stacking.
	        Controls.AddRange(new Control[]{mList, split, mObjectDisplay});

	 		SetData(items, searchLocation);
        }

		/// <summary>
		/// Returns the GeoLocation stored in the Tag of the first selected row, or null when there
		/// is no list, no selection, or the tag holds another type.
		/// </summary>
		private GeoLocation GetSelectedObject()
		{
			if( mList == null )
				return null;

			if( mList.SelectedItems != null)
			{
				if( mList.SelectedItems.Count > 0 )
				{
					return mList.SelectedItems[0].Tag as GeoLocation;
				}
			}

			return null;
		}

		/// <summary>
		/// Shows the chosen location in the detail pane and makes it the chart's star location;
		/// nothing changes when no GeoLocation is selected.
		/// </summary>
		protected void mList_SelectedIndexChanged(object source, GLVItemSelectionEventArgs args)
		{
			GeoLocation obj = GetSelectedObject();

			if( obj != null )
			{
				Coordinate coordinate = obj.Coordinate;
				mObjectDisplay.Update(coordinate, obj);
				ViewManager pViewManager = (ViewManager) ComponentToolbox.GetComponent("ViewManager");
				pViewManager.VectorChartManager.StarLocation = coordinate;
			}
		}

		/// <summary>
		/// Any mouse press re-applies the currently selected row as the star location; a
		/// double-click (Clicks == 2) also asks the view manager to jump to it.
		/// </summary>
		protected void mList_MouseDown(object sender, MouseEventArgs e)
		{
			GeoLocation obj = GetSelectedObject();
			if( obj != null )
			{
				Coordinate coordinate = obj.Coordinate;
				ViewManager pViewManager = (ViewManager) ComponentToolbox.GetComponent("ViewManager");
				pViewManager.VectorChartManager.StarLocation = coordinate;
			}

			if( e.Clicks == 2 )
			{
				if( obj != null )
				{
					ViewManager pViewManager = (ViewManager) ComponentToolbox.GetComponent("ViewManager");
					pViewManager.JumpToLocation(obj.Coordinate);
				}
			}
		}

        /// <summary>
        /// Appends one row per GeoLocation in items, skipping other types, after whatever rows the
        /// list already holds; a null or empty array only updates the stored search location.
        /// </summary>
        public override void SetData(object[] items, Coordinate searchLocation)
        {
            this.mSearchLocation = searchLocation;

            int numItems = items != null ? items.Length : 0;
			if( numItems == 0 )
				return;

			try
			{
                // Suspends repainting while rows are added; EndUpdate sits in the finally block so
                // drawing resumes even if building a row throws.
                mList.BeginUpdate();

                for (int i = 0 ; i < numItems ; ++i)
                {
                    GeoLocation obj = items[i] as GeoLocation;
                    if (obj != null)
                    {

                        string           name            = obj.Name;
                        // The cloned coordinate feeds the distance, the bearing and the displayed
                        // coordinate text.
                        Coordinate       coordinate      = obj.Coordinate.Clone() as Coordinate;
                        Length           trueDistance    = null;
                        Angle            trueHeading     = null;  
                        string           distance        = null;
                        string           bearing         = null;
                        
                        // Without a search location, distance and bearing stay null, so those
                        // cells get null text and the distance Tag is null.
                        if (searchLocation != null)
                        {
                            trueDistance = searchLocation.TrueDistanceTo(coordinate);
                            trueHeading  = searchLocation.BearingTo(coordinate);
                        }

                        if (trueDistance != null)
                            distance = trueDistance.ToString();

                        if (trueHeading != null)
                            bearing = AlreRo.Application.Actions.ActionHelpers.FormatBearing(trueHeading);

        				GLVItem item = null;
	                    item = new GLVItem(new string[]{name, obj.Description, obj.Province, obj.County, 
                                                           distance, coordinate.ToString(), bearing, obj.Other});

                        // Keeps the measured Length beside its formatted text in the distance
                        // cell.
                        item.SubItems[mDistanceColumn].Tag = trueDistance;
                        item.Tag								= obj;
                        int count = mList.Items.Add(item);
                    }
                }
			}
			finally
			{
                mList.EndUpdate();
            }
        }

        ///*********************************************************************
        /// <summary>
        /// Filter is not used for GeoLocations.
        /// </summary>
        ///*********************************************************************
        public override string Filter
        {
            get { return null; }
            set { }
        }
	}

	public class GeoLocationSearchForm : SearchByNameForm
	{
        /// <summary>
        /// Starts with an empty control: with null items, SetData returns before touching the list.
        /// </summary>
        public GeoLocationSearchForm() :
            base("Geo Location Search",
                 new GeoObjectCollectionCtrl(null, null))
	    {
        }

        /// <summary>
        /// Passes the typed text straight to the shared GeoLocationManager and returns its results
        /// as an object array.
        /// </summary>
        protected override Object[] Search(string text)
        {
	        return GeoLocationManager.Instance.Search(text);
        }
    }
}
