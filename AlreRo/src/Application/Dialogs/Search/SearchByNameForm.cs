/*
 * Base form for searching by typed text. Pressing Return or the Search button calls StartSearch,
 * which starts a thread only if no search is running. That thread's Search at once re-enters
 * itself on the UI thread through Invoke and calls the subclass's Search override. It loads the
 * results into the list control with no search location and reports the count in the status bar.
 * mLoadThread doubles as the busy flag and is cleared when Search finishes.
 */
using System;
using System.Drawing ;
using System.Windows.Forms;
using System.Threading;
using System.Globalization;

using GlacialComponents.Controls.GlacialListView;
using AlreRo.Common;

namespace AlreRo.Application.Dialogs.Search
{
	public abstract class SearchByNameForm : BaseForm
	{
		protected abstract object [] Search( string text );

		private delegate void SearchCallback();
		private delegate void SetStatusCallback( string status );

		TextBox mSearchText;
		Button mSearch;
		SearchObjectCollectionCtrl mObjectList;
		StatusBar mStatusBar;
		StatusBarPanel mStatus;
		/// <summary>
		/// Non-null while a search is in progress; StartSearch ignores requests until Search sets
		/// it back to null.
		/// </summary>
		Thread mLoadThread;

		/// <summary>
		/// constructor.
		/// </summary>
		public SearchByNameForm( string caption, SearchObjectCollectionCtrl searchObjCtrl )
			:	base( caption )
		{
			this.KeyPreview = true;
			
			// The form starts at 320 by 300 and can shrink to no less than 320 by 235.
			int minWidth = 320;
			int minHeight = 235;
			int width = 320;
			int height = 300;

			this.Height = height;
			this.Width = width;
			this.MinimumSize = new Size(minWidth,minHeight);

			this.Closing += new System.ComponentModel.CancelEventHandler( SearchByNameForm_Closing );
			
			mSearchText = new TextBox();
			mSearchText.Dock = DockStyle.Fill;
			mSearchText.KeyDown += new KeyEventHandler( mSearchText_KeyDown );

			mSearch = new Button();
			mSearch.Dock = DockStyle.Left;
			mSearch.Height = mSearchText.Height;
			mSearch.Text = "Search";
			mSearch.Click += new EventHandler( mSearch_Click );

			mStatusBar = new StatusBar();
			mStatusBar.ShowPanels = true;
			mStatus = new StatusBarPanel();
			mStatus.AutoSize = StatusBarPanelAutoSize.Spring;
			
			int x = mStatusBar.Panels.Add( mStatus );
			mStatusBar.Dock = DockStyle.Bottom;

			Panel searchPanel = new Panel();
			searchPanel.Dock = DockStyle.Top;
			searchPanel.Height = mSearchText.Height;

			searchPanel.Controls.AddRange( new Control [] { mSearchText, mSearch } );

			
			mObjectList = searchObjCtrl;
			mObjectList.Dock = DockStyle.Fill;

			// The fill-docked list is listed first, so it takes the room left by the top search
			// panel and the bottom status bar.
			this.Controls.AddRange( new Control[] { mObjectList, searchPanel, mStatusBar } );
		}

		private void mSearch_Click( object sender, EventArgs e )
		{
			StartSearch();
		}

		private void Search()
		{
			if( this.InvokeRequired )
			{
				SearchCallback search = new SearchCallback( Search );
				this.Invoke ( search );
				return;
			}

			SetStatus( "Searching..." );

			Cursor cursor = this.Cursor;
			this.Cursor = Cursors.WaitCursor;

			// Old rows are cleared first, because ZenriTixObjectCollectionCtrl.SetData adds rows
			// without removing any.
			mObjectList.ClearData();
			object [] objects = Search( mSearchText.Text );
			int count = 0;
			// A null result counts as zero items.
			if( objects != null ) count = objects.Length;

			mObjectList.SetData( objects, null );

			this.Cursor = cursor;

			string status = null;
			// Example: 1 gives "1 Item Found", while 0 and 3 give "0 Items Found" and "3 Items
			// Found".
			if( count == 1 )
				status = count.ToString() + " Item Found";
			else
                status = count.ToString() + " Items Found";
			
			SetStatus( status );
			mLoadThread = null;
		}

		/// <summary>
		/// A second request while mLoadThread is set is dropped, not queued.
		/// </summary>
		private void StartSearch()
		{
			if( mLoadThread == null )
			{
				ThreadStart ts = new ThreadStart( Search );
				mLoadThread = new Thread( ts );
				mLoadThread.CurrentCulture = CultureInfo.InvariantCulture;
				mLoadThread.Name = "C-Map Search By Name Thread";
				mLoadThread.Start();
			}
		}

		private void StopSearch()
		{
			if( mLoadThread != null )
			{
				mLoadThread.Abort();
				mLoadThread = null;
			}
		}

		private void mSearchText_KeyDown( object sender, KeyEventArgs e )
		{
			if( e.KeyCode == Keys.Return )
				StartSearch();
		}

		/// <summary>
		/// Callable from any thread; off the UI thread it re-invokes itself there with the same
		/// text.
		/// </summary>
		protected void SetStatus( string status )
		{
			if( this.InvokeRequired )
			{
				SetStatusCallback set = new SetStatusCallback( SetStatus );
				object o = this.Invoke( set, new object [] { status } );
				return ;
			}

			mStatus.Text = status;
		}

		private void SearchByNameForm_Closing( object sender, System.ComponentModel.CancelEventArgs e )
		{
		
		}

	}
}
