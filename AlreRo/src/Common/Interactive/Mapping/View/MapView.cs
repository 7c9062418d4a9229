using System;
using System.Drawing;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Interactive.Mapping.Distance;
using AlreRo.Common.Modeling.Mapping.View;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Mapping.View
{
	/// <summary>
	/// The primary or secondary chart view. Its data source is the program's primary or secondary
	/// one: on the ZenriTix sources the chart engine draws it (ZenriTixViewState), on the others
	/// the program's own view state does; a change of source swaps the state, keeping what the view
	/// shows.
	/// </summary>
	public partial class MapView : UserControl, IMapView
	{
		#region Fields
		public const string ZenriTixDataSource = "ZenriTixMax";
		public const string ZenriTixMaxProDataSource = "ZenriTixMaxPro";

		private bool mPrimary;
		private ViewManager mViewManager;
		private ViewState mViewState;
		private Point mCursor;
		private bool mCursorInView;
		private bool mInMultipleChartMode;
		private BorderPanController mBPC;
		private bool mPanning;
		private Point mPanPoint;
		#endregion

		/// <summary>Raised after the view's mode changed (create mode began or ended, a drag began or ended).</summary>
		public event EventHandler ModeChanged;

		public MapView(bool primary, ViewManager viewManager)
		{
			mPrimary = primary;
			mViewManager = viewManager;
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint, true);
			if (primary)
				ApplicationManager.PrimaryDataSourceChanged += DataSourceChanged;
			else
				ApplicationManager.SecondaryDataSourceChanged += DataSourceChanged;
			DistanceManager.CountChanged += ViewState_RedrawRequested;
			ProjectedShapeManager.ActiveChanged += Manager_ActiveChanged;
			CreateViewState();
		}

		#region Properties
		public ViewManager ViewManager
		{
			get { return mViewManager; }
		}

		/// <summary>The name of the view's data source.</summary>
		public string DataSource
		{
			get { return mPrimary ? ApplicationManager.PrimaryDataSource : ApplicationManager.SecondaryDataSource; }
		}

		public bool InZenriTixDataSource
		{
			get { return DataSource == ZenriTixDataSource; }
		}

		public bool InZenriTixMaxProDataSource
		{
			get { return DataSource == ZenriTixMaxProDataSource; }
		}

		public bool InOtherDataSource
		{
			get { return !InZenriTixDataSource && !InZenriTixMaxProDataSource; }
		}

		public IViewState ViewState
		{
			get { return mViewState; }
		}

		/// <summary>True while the view shows every chart at once rather than one chosen chart.</summary>
		public bool InMultipleChartMode
		{
			get { return mInMultipleChartMode; }
			set { mInMultipleChartMode = value; }
		}

		/// <summary>The position under the mouse, or null while the mouse is off the view.</summary>
		public object CursorPosition
		{
			get { return mCursorInView ? new Coordinate(mCursor.X, mCursor.Y, mViewState) : null; }
		}
		#endregion

		#region Methods
		/// <summary>The view's border pan controller (Operative pairs them).</summary>
		public BorderPanController BPC
		{
			get { return mBPC; }
			set { mBPC = value; }
		}

		/// <summary>Whether the chart follows the pointer (a drag started by StartPanning).</summary>
		public bool Panning
		{
			get { return mPanning; }
		}

		public bool IsPanning
		{
			get { return mPanning; }
		}

		/// <summary>Create while a manager or drag tool is creating, Pan while the chart is dragged.</summary>
		public Modes Mode
		{
			get
			{
				if (ProjectedShapeManager.Active != null)
					return Modes.Create;
				return mPanning ? Modes.Pan : Modes.Idle;
			}
		}

		/// <summary>The cursor while the chart is dragged.</summary>
		public Cursor PanningCursor
		{
			get { return Cursors.SizeAll; }
		}

		/// <summary>From now on the chart follows the pointer until StopPanning.</summary>
		public void StartPanning()
		{
			mPanning = true;
			mPanPoint = mCursor;
			OnModeChanged();
		}

		public void StopPanning()
		{
			mPanning = false;
			OnModeChanged();
		}

		/// <summary>Back to idle: the creation in progress (of any manager or drag tool) and a drag end.</summary>
		public void BeginIdle()
		{
			if (ProjectedShapeManager.Active != null)
				ProjectedShapeManager.Active.EndCreate();
			if (mPanning)
				StopPanning();
			Cursor = Cursors.Default;
		}

		/// <summary>The charts are read again from the repository at the next draw.</summary>
		public void OpenRepository()
		{
			mViewState.BufferStatus = BufferMode.Update;
			mViewState.Redraw(true);
		}

		public Control ToControl()
		{
			return this;
		}

		/// <summary>Moves the chart by the pixel offset.</summary>
		public void Pan(int dx, int dy)
		{
			mViewState.Pan(dx, dy);
		}

		public void Redraw()
		{
			mViewState.Redraw(true);
		}

		private void CreateViewState()
		{
			ViewState state = InOtherDataSource ? new DefaultViewState() : new ZenriTixViewState();
			state.IsPrimary = mPrimary;
			state.IsSecondary = !mPrimary;
			state.MapView = this;
			if (mViewState != null)
			{
				state.CopyFrom(mViewState);
				mViewState.Modified -= ViewState_Modified;
				mViewState.RedrawRequested -= ViewState_RedrawRequested;
				mViewState.Dispose();
			}
			else if (ClientSize.Width > 0 && ClientSize.Height > 0)
				state.Size = ClientSize;
			mViewState = state;
			mViewState.Modified += ViewState_Modified;
			mViewState.RedrawRequested += ViewState_RedrawRequested;
		}

		private void DataSourceChanged(string source)
		{
			if ((mViewState is ZenriTixViewState) == InOtherDataSource)
				CreateViewState();
			mViewState.Redraw(true);
		}

		private void Manager_ActiveChanged(object sender, EventArgs e)
		{
			OnModeChanged();
		}

		private void OnModeChanged()
		{
			if (ModeChanged != null)
				ModeChanged(this, EventArgs.Empty);
		}

		private void ViewState_Modified(object sender, EventArgs e)
		{
			mViewState.Redraw(false);
		}

		private void ViewState_RedrawRequested(object sender, EventArgs e)
		{
			Invalidate();
		}
		#endregion

		#region Overrides
		protected override void OnPaint(PaintEventArgs e)
		{
			mViewState.Draw(e.Graphics);
			if (mViewManager.ObjectManager != null)
				mViewManager.ObjectManager.Draw(e.Graphics, mViewState);
			base.OnPaint(e);
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			if (ClientSize.Width > 0 && ClientSize.Height > 0)
				mViewState.Size = ClientSize;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (mPanning)
			{
				Pan(mPanPoint.X - e.X, mPanPoint.Y - e.Y);
				mPanPoint = e.Location;
			}
			mCursor = e.Location;
			mCursorInView = true;
			base.OnMouseMove(e);
		}

		/// <summary>A drag mode in create mode (zoom box, distance tools …) gets the mouse.</summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (MouseDragManager.Active != null && e.Button == MouseButtons.Left)
				MouseDragManager.Active.MouseDown(this, e.Location);
			base.OnMouseDown(e);
		}

		/// <summary>The release reaches the objects while the drag tool still has it, then ends the drag.</summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (MouseDragManager.Active != null && e.Button == MouseButtons.Left)
				MouseDragManager.Active.MouseUp(this, e.Location);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			mCursorInView = false;
			base.OnMouseLeave(e);
		}

		protected override void OnEnter(EventArgs e)
		{
			mViewManager.FocusedView = this;
			base.OnEnter(e);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				ApplicationManager.PrimaryDataSourceChanged -= DataSourceChanged;
				ApplicationManager.SecondaryDataSourceChanged -= DataSourceChanged;
				DistanceManager.CountChanged -= ViewState_RedrawRequested;
				ProjectedShapeManager.ActiveChanged -= Manager_ActiveChanged;
				mViewState.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion
	}
}
