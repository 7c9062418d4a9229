/*
 * Finds map objects nearest the search location, grouped by object class. Find walks the available
 * classes and asks the view's ZenriTix state for the nearest objects of each. It adds one result
 * row for each class that returns objects. When two or more classes do, it also adds an "(ALL)"
 * row joining them. The total object count and the saved cursor go to FindEnded.
 */
using System;
using System.Windows.Forms;
using System.Collections;

using AlreRo.Common .Interactive;
using AlreRo.Common.Fundamental;
using AlreRo.Application.Dialogs.Search;

using GlacialComponents.Controls.GlacialListView;

using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Interactive.Mapping.View;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Application.Actions
{
	public class ObjectSearchForm : BaseSearchForm
	{
		bool mFilterObjects;
		ushort mFilter;

		/// <summary>
		/// Filtered form: searches only the class whose label equals objectFilter, and its list has
		/// no category column.
		/// </summary>
		public ObjectSearchForm( ushort objectFilter, string caption )
			:	base( caption, false, new ZenriTixObjectCollectionCtrl( null, null, false ) )
		{
			this.KeyPreview = true;

			mFilterObjects = true;
			mFilter = objectFilter;
		}

		/// <summary>
		/// Unfiltered form: searches every class and shows a category column.
		/// </summary>
		public ObjectSearchForm()	
			:	base( "Find Nearest Objects", new ZenriTixObjectCollectionCtrl( null, null, true ) )
		{
		}

		private delegate void Find_Delegate();

		protected override void Find()
		{
			// Re-enters Find on the UI thread when called from another thread, since Find touches
			// controls.
			if( this.InvokeRequired )
			{
				Find_Delegate find = new Find_Delegate( Find );
				this.Invoke( find );
				return;
			}

			ZenriTixViewState vs = this.CurrentView.ViewState as ZenriTixViewState;
			if( vs == null )
			{
				FindEnded( 0, Cursor.Current );
				return;
			}

			Cursor old = null;
			// Sets the wait cursor and status through Invoke and keeps the previous cursor so
			// FindEnded can restore it.
			object ret = this.Invoke( new MethodInvoker( delegate
			{
				old = this.Cursor;
				this.Cursor = Cursors.WaitCursor;
				this.SetStatus( "Searching..." );
			} ) );

			ZenriTixObject.ObjectClass [] allClass = ZenriTixObject.GetAvaliableObjectClasses();
			ArrayList results = new ArrayList();

			int max = 0;
			for( int i = 0, x = allClass.Length; i < x; i++ )
			{
				bool add = false;
				// True for every class when not filtering, otherwise only for the class whose
				// label equals mFilter.
				add = mFilterObjects && ( allClass[ i ].label == mFilter ) || !mFilterObjects;

				ZenriTixObject [] found = null;
				ObjectClassSearchResults scr = null;

				if( add == true ) 
				{
					found = vs.FindNearestObjects( ( ushort ) allClass[ i ].label, SearchLocation );

					if( found != null )
					{
						scr = new ObjectClassSearchResults( allClass[ i ], found );
						max += found.Length;
						this.AddItem( scr );
						results.Add( scr );
					}
				}

				// When filtering, the loop stops once the matching class has been handled.
				if( mFilterObjects && ( allClass[ i ].label == mFilter ) )
					break;
			}

			// Example: classes returning 3 and 2 objects give max 5, a row for each class, and an
			// "(ALL)" row with label 0 holding all 5.
			if( results.Count > 1 )
			{
				ArrayList Found = new ArrayList();

				for( int i = 0, x = results.Count; i < x; i++ )
				{
					ObjectClassSearchResults osr = results[ i ] as ObjectClassSearchResults;

					Found.AddRange( osr.FoundItems );
				}

				if( Found.Count > 0 )
				{
					ZenriTixObject[] objects = new ZenriTixObject[ Found.Count ];
					Found.CopyTo( objects );
					ZenriTixObject.ObjectClass cl = new ZenriTixObject.ObjectClass();
					cl.label = 0;
					cl.desc = "(ALL)";
					ObjectClassSearchResults scr = new ObjectClassSearchResults( cl, objects );
					this.AddItem( scr );
				}
			}

			this.FindEnded( max, old );
		}
	}

}
