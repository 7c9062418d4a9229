using System;
using System.Windows.Forms;

using GlacialComponents.Controls.GlacialListView;

using AlreRo.Common.Modeling.Orienteering;
using AlreRo.Components.AutoDisplay.Properties;

namespace AlreRo.Application.Dialogs.Search
{
	/// <summary>
	/// An abstract marker class for all controls that are derived from the SearchObjectCollectionCtrl.
	/// </summary>	
	public abstract class SearchObjectCollectionCtrl : Control
	{	
		protected GLVItem [] mItems;
		protected GlacialListView mList;
		protected RichTextObjectDisplay mObjectDisplay;
		protected bool mShowCategory;
		protected int mDistanceColumn;
		protected Coordinate mSearchLocation;
		
		/// <summary>
		/// Default Constructor
		/// </summary>
		protected SearchObjectCollectionCtrl()
			:	base()
		{
		}

		/// <summary>
		/// Set the data displayed.
		/// </summary>
		/// <param name="items">The data.</param>
		/// <param name="searchLocation">Search Center.</param>
		public abstract void SetData( Object [] items, Coordinate searchLocation );

		/// <summary>
		/// Filter the contents of the control.
		/// </summary>
		public abstract String Filter
		{ 
			get;
			set;
		}

		/// <summary>
		/// Clear the data being displayed.
		/// </summary>
		public virtual void ClearData()
		{
			if( mList != null)
			{
				// EndUpdate in finally keeps the list repainting even if Clear throws.
				try
				{
					mList.BeginUpdate();
					mList.Items.Clear();
				}
				finally
				{
					mList.EndUpdate ();
				}
			}

			// A null location and object set blank the detail pane.
			if( mObjectDisplay != null ) mObjectDisplay.Update( null, null );
		}
	}
}
