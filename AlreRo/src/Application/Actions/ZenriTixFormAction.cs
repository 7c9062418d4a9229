using System;

using System.Windows.Forms;

using AlreRo.AlreRoWpfControls.WPFControls.CellWPFs;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Application.Dialogs.Search;

using AlreRo.Components.AutoDisplay.Properties;
using AlreRo.Common.Interactive.Mapping.View;
using AlreRo.Common.Modeling.Orienteering;


namespace AlreRo.Application.Actions
{
	/// <summary>
	/// This class is derived by classes that display windows on the MFD, such as the PointsOfInterestDialog, Place Name search dialog,
	/// Port services search dialog, and nearest Map Object search dialog.
	/// </summary>
	public abstract class ZenriTixFormAction : AlreRo.Common.Fundamental.Actions.Action
	{
		PropertyDisplayWindow mPropertyWindow ;

		public ZenriTixFormAction( string name )
			: base( name )
		{
		}

		protected abstract Form CreateNewForm();
		protected abstract Form CurrentForm
		{
			get;
			set;
		}

		public override bool Execute( object sender, AlreRo.Common.Fundamental.Actions.ActionEventArgs e )
		{
			// A fresh host window is built on every run, while the form inside is reused.
			mPropertyWindow = new PropertyDisplayWindow();

			EnsureFormCreated();

			Form current = this.CurrentForm;
			if( current != null )
			{
				PropertyDisplayWindow m_Window = new PropertyDisplayWindow();

				mPropertyWindow.UpdateTitleName( current.Text );

				mPropertyWindow.Load(current);
				// The minimum size is the form size plus 50 in each direction, e.g. a 320 by 300
				// form gives 370 by 350.
				mPropertyWindow.Width = Convert.ToDouble(current.Width);
				mPropertyWindow.MinWidth = Convert.ToDouble(current.Width + 50);
				mPropertyWindow.MinHeight = Convert.ToDouble(current.Height + 50);

				Coordinate location = null;
				MapView view = null;
				if( e.Parameters != null )
				{
					// Any parameters are read as a location at index 0 and a map view at index 1,
					// each only when present.
					if( e.Parameters.Length > 0 )
					{
						location = e.Parameters[ 0 ] as Coordinate;
						if( e.Parameters.Length > 1 ) view = e.Parameters[ 1 ] as MapView;
					}
				}

				ISearchByLocation searchByLocation = current as ISearchByLocation;
				if( searchByLocation != null )
				{
					if( location != null ) searchByLocation.SearchLocation = location;
					if( view != null ) searchByLocation.CurrentView = view;
					// The location and view are set before the search starts so it runs against
					// them.
					searchByLocation.StartSearch();
				}

                ((System.Windows.Window)mPropertyWindow).ShowDialog();
			}

			return true;
		}

		private void current_FormClosing( object sender, FormClosingEventArgs e )
		{    
           ((System.Windows.Window)mPropertyWindow).Hide();
		}

		protected void EnsureFormCreated()
		{
			Form current = this.CurrentForm;
			// A form that was closed and disposed is created again on the next run.
			if( current == null || current.IsDisposed )
			{
				current = this.CreateNewForm();
				this.CurrentForm = current;
			}
		}
	}
}
