/*
 * Shows ZenriTix map objects in a sortable list with a detail pane below it. SetData turns each
 * object into a row (optional category, name, distance, bearing, coordinate) and keeps the rows in
 * mItems. The Filter setter rebuilds the visible rows from mItems. Selecting or clicking a row
 * moves the vector chart's star marker to the object, and a double click goes to it. The same file
 * holds three small actions: a night-mode test window, a CCard manager dialog, and sending
 * selected objects to CCard.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;


using GlacialComponents.Controls.GLVCommon;
using GlacialComponents.Controls.GlacialListView;

using AlreRo.Application.Dialogs.Search;

using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;

using AlreRo.Common.Interactive.Mapping;
using AlreRo.Common.Modeling.Managers;
using AlreRo.Common.Modeling.Orienteering;
using AlreRo.Common.Interactive.Mapping.View;
using AlreRo.Components.AutoDisplay.Properties;

namespace AlreRo.Application.Actions
{
	public class ZenriTixObjectCollectionCtrl : SearchObjectCollectionCtrl
	{
		/// <summary>
		/// Object label handled as a point of interest. SetData takes the category of such objects
		/// from their ATOBJCAT attribute, and PointsOfInterestForm labels its result group with it.
		/// </summary>
		public const int _TAPOI = 384;

		/// <summary>
		/// Backing field for Filter; null means no filtering.
		/// </summary>
		public string mFilter;

		public ZenriTixObjectCollectionCtrl( ZenriTixObject[] items, Coordinate searchLocation, bool showCategory )
			: base()
		{

			mList = new GlacialListView( "YOUR_GLACIALLISTVIEW_LICENSE_KEY" );
			this.mSearchLocation = searchLocation;
			this.mObjectDisplay = new RichTextObjectDisplay( null , null );

			// The Distance column is sorted with a custom comparer rather than the default. The
			// comparer is attached below, once the column's index is known.
			GLVColumn measureColumn = new GLVColumn( "Distance" );
			measureColumn.ItemComparerType = ItemComparerTypes.ICOMPARER_CUSTOM;

			mShowCategory = showCategory;
			// With showCategory the columns are Category, Name, Distance, Bearing, Coordinate.
			// Without it Category is dropped and the others shift left by one.
			if( showCategory )
			{
				mList.Columns.Add( "Category" );
			}

			mList.Columns.Add( "Name" );
			mList.Columns.Add( measureColumn );
			GLVColumn bearingColumn = mList.Columns.Add( "Bearing" );			
			mList.Columns.Add( "Coordinate" );


			// for night mode.
			if( ( ( Option ) ComponentToolbox.GetComponent( "GeneralOptions" ) ).ApplicationColorMode == ApplicationColorMode.Night )
			{
				mList.BackColor = System.Drawing.Color.DarkGray;
			}
			else if( ( ( Option ) ComponentToolbox.GetComponent( "GeneralOptions" ) ).ApplicationColorMode == ApplicationColorMode.Night_2 )
			{
				mList.BackColor = System.Drawing.Color.Black;
			}

			
			// The index is taken after all columns are added: 2 with the category column, 1
			// without.
			this.mDistanceColumn = mList.Columns.IndexOf( measureColumn );
			measureColumn.ComparerHelper = new MeasureItemComparer( this.mDistanceColumn );
						
			mList.Dock = DockStyle.Fill;
			mList.MouseDown += new MouseEventHandler( mList_MouseDown );
			mList.SelectedIndexChanged += new GlacialListView.GLVSelectionChangedEventDelegate( mList_SelectedIndexChanged );

			mObjectDisplay.Dock = DockStyle.Bottom;
			mObjectDisplay.Height = 100;

			Splitter s = new Splitter();
			s.Dock = DockStyle.Bottom;
			s.MinSize = 100;

			// The fill-docked list comes first, so it takes the space left after the bottom-docked
			// splitter and detail pane are laid out.
			this.Controls.AddRange( new Control [] { mList, s, mObjectDisplay } );

			// items may be null here, which leaves the control empty.
			SetData( items, searchLocation );
		}

		/// <summary>
		/// Setting Filter clears the list and re-adds matching rows from mItems, and null restores
		/// every row. The rows stay in mItems, so a later filter can bring them back.
		/// </summary>
		public override String Filter
		{
			get{ return this.mFilter; }
			set
			{
				this.mFilter = value;
				ClearData();

				if( mItems == null )
					return;

				if( value == null )
				{
					mList.Items.AddRange( mItems );
					return;
				}

				// A row matches on a case-insensitive substring test against the object's text
				// joined directly to its class descriptor. Example: text "North Pier" and
				// descriptor "Light" give "north pierlight", so the filter "Pier" matches, and so
				// would "pierl" across the join.
				int l = mItems.Length;
				
				for( int i = 0; i < l; i++ )
				{
					GLVItem item = mItems[ i ];
					ZenriTixObject obj = item.Tag as ZenriTixObject;

					string strA = ZenriTixViewState.GetObjectDescriptor( (short) obj.Ptr.label );
					string strB = ( obj.Ptr.objStr ?? String.Empty ).ToLower() + strA.ToLower();
					string strC = value.ToLower();

					if( strB.IndexOf( strC ) >= 0 )
						mList.Items.Add( item );
				}
			}
		}

		/// <summary>
		/// Shows the selected object's details in the lower pane and moves the chart's star marker
		/// to its latitude and longitude, read as degrees.
		/// </summary>
		protected void mList_SelectedIndexChanged( object source, GLVItemSelectionEventArgs args )
		{
			ZenriTixObject found = ZenriTixActions.GetSelectedObject( mList );
			if( found != null )
			{
				Coordinate location = new Coordinate( new Latitude.Degree( found.Ptr.lat ), new Longitude.Degree( found.Ptr.lon ) );
				mObjectDisplay.Update( location, new ZenriTixObject[] { found } );

				ViewManager viewManager = ComponentToolbox.GetComponent( "ViewManager" ) as ViewManager;
				viewManager.VectorChartManager.StarLocation = location;
			}
		}

		/// <summary>
		/// Each mouse press moves the star marker to whatever row is selected at that moment. A
		/// double click with a selection also goes to that object.
		/// </summary>
		protected void mList_MouseDown( object sender, MouseEventArgs e )
		{
			ZenriTixObject co = ZenriTixActions.GetSelectedObject( mList );
			if( co != null ) 
			{
				Coordinate c = new Coordinate( new Latitude.Degree( co.Ptr.lat ), new Longitude.Degree( co.Ptr.lon ) );

				ViewManager vm = ComponentToolbox.GetComponent( "ViewManager" ) as ViewManager;
				vm.VectorChartManager.StarLocation = c;
			}

			if( e.Clicks == 2 && co != null )
				ZenriTixActions.GoToSelectedObject( co );
		}
		
		/// <summary>
		/// Rows are added without clearing the list, so callers clear it first, as SearchByNameForm
		/// does with ClearData. The distance and bearing cells stay empty when searchLocation is
		/// null.
		/// </summary>
		public override void SetData( Object [] items, Coordinate searchLocation )
		{
			this.mSearchLocation = searchLocation;

			int length = 0;
			if( items != null )
				length = items.Length;

			// A null or empty input leaves mItems null, so Filter then shows nothing.
			mItems = null;
			if( length == 0 )
				return;

			// Has one slot per input; entries that are not ZenriTixObject leave a null slot.
			mItems = new GLVItem[ length ];

			for( int i = 0; i < length; i++ )
			{
				ZenriTixObject obj = items[ i ] as ZenriTixObject;
				if( obj != null )
				{
					string objClassName = null;
					// Point-of-interest objects take their category from an attribute; all others
					// take it from the descriptor of their label.
					if( obj.Ptr.label == ZenriTixObjectCollectionCtrl._TAPOI )
                    {
						objClassName = obj.Ptr.ExtractAttributeValue( ZenriTixObject.AttributeLabel.ATOBJCAT );
					}
                    else
                    {
						objClassName = ZenriTixViewState.GetObjectDescriptor( (short) obj.Ptr.label );
                    }

						// The name comes from the ATOBJNAM attribute, falling back to the object's
						// text with newlines turned into spaces. It stays null when both are
						// missing.
						string name = obj.Ptr.ExtractAttributeValue( ZenriTixObject.AttributeLabel.ATOBJNAM );
					if( name == null )
					{
						if( obj.Ptr.objStr != null )
                        {
							name = obj.Ptr.objStr.Replace( '\n', ' ' );
						}
					}

						Latitude lat = new Latitude.Degree( obj.Ptr.lat );
						Longitude lon = new Longitude.Degree( obj.Ptr.lon );

					Coordinate coord = new Coordinate( lat, lon );

					Length distance = null;
					Angle bearing = null;
					
					String darr = null;
					String barr = null;
					
					if( searchLocation != null )
						distance = searchLocation.TrueDistanceTo( coord );

					if( searchLocation != null )
						bearing = searchLocation.BearingTo( coord );

					if( distance != null )
						darr = distance.ToString();

					if( bearing != null )
						barr = ActionHelpers.FormatBearing( bearing );

						GLVItem item = null;
					// The distance cell is index 2 with a category column and 1 without, matching
					// mDistanceColumn, and its Tag holds the Length value.
					if( mShowCategory )
					{
						item = new GLVItem( new string [] { objClassName, name, darr, barr, coord.ToString() } );

						item.SubItems[ 2 ].Tag = distance;
					}
					else
					{
                        item = new GLVItem( new string[] { name, darr, barr, coord.ToString() } );
						item.SubItems[ 1 ].Tag = distance;
					}
					// The last cell, the coordinate, also gets the distance as its Tag.
					item.SubItems[ item.SubItems.Count - 1 ].Tag = distance;

					// The row's Tag holds the object, which Filter and the selection handlers read
					// back.
					item.Tag = obj;

					int index = mList.Items.Add( item );

					// mItems keeps each row at its object's input position for later filtering.
					mItems[ i ] = item;
				}
			}
		}
	}

	#region CustomizeNightMode
	/// <summary>
	/// Show the nigth mode test. 
	/// </summary>
	[ActionBinder( "Action.CustomizeNightMode" )]
	public class CustomizeNightMode : AlreRo.Common.Fundamental.Actions.Action
	{
		public CustomizeNightMode()
			: base( "Action.CustomizeNightMode" )
		{
		}

		/// <summary>
		/// Opens the night-mode test window without blocking and reports success.
		/// </summary>
		public override bool Execute( object sender, AlreRo.Common.Fundamental.Actions.ActionEventArgs e )
		{
			AlreRo.Common.Interactive.Options.NightModeTest tt = new AlreRo.Common.Interactive.Options.NightModeTest();
			tt.Show();

			return true;
		}
	}
	#endregion

	#region CCardTest
	//! This is the unit test action specifically used for CCard managerUI unit testing.

	[ActionBinder( "Action.ShowCCardManager" )]
	public class CCardTest : AlreRo.Common.Fundamental.Actions.Action
	{
		public CCardTest()
			: base( "Action.ShowCCardManager" )
		{
		}
		
		/// <summary>
		/// Opens the CCard send dialog modally with no content. Returns true whatever the dialog
		/// result.
		/// </summary>
		public override bool Execute( object sender, AlreRo.Common.Fundamental.Actions.ActionEventArgs e )
		{
			AlreRo.Components.ZenriTix.SendToCCard send = new Components.ZenriTix.SendToCCard( null, null, null );
			DialogResult result = send.ShowDialog();

			return true;
		}
	}
	#endregion

	#region SendToCCard
	//! This this is how zenritix manager determine their UI objects are sending to CCard. 
	//! They could use this or use zenritix manager SendToCCard directly. 
	[ActionBinder( "Action.SendToCCard" )]
	public class SendToCCard : AlreRo.Common.Fundamental.Actions.Action
	{
		public SendToCCard()
			: base( "Action.SendToCCard" )
		{
		}

		/// <summary>
		/// Sends the view manager's currently selected objects to CCard.
		/// </summary>
		public override bool Execute( object sender, AlreRo.Common.Fundamental.Actions.ActionEventArgs e )
		{
			AlreRo.Components.ZenriTix.CCardManager.SendToCCard(
				( ( ViewManager ) ComponentToolbox.GetComponent( "ViewManager" ) ).ObjectManager.SelectedObjectList );
			return true;
		}
	}
	#endregion


}
