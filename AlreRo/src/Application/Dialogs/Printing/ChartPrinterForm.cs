/*
 * Shows a print dialog where the user picks which map content to print, how to scale it over
 * pages, which pages to include and which footer items to add, then prints, previews or saves the
 * pages as image files. The constructor copies the caller's view state into a private preview
 * state and, when a raster chart is available, loads it from ChartCache; Dispose releases both.
 * SplitViewState cuts the source (view pixels or whole chart pixels) into a grid of pages and
 * fills three parallel arrays of source, page and preview rectangles, which painting, printing and
 * file export then read. mDontPrint holds the one-based numbers of excluded pages; the range
 * controls, clicks on the preview and the invert button rewrite it. PrintPageEventHandler keeps
 * its page cursor in fields between calls and resets it when a run ends or fails.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using System.Text;
using System.IO;

using AlreRo.Common.Fundamental;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Resources;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Fundamental.Utility.IO;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Interactive;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Interactive.Mapping;
using AlreRo.Common.Interactive.Mapping.Chart;
using AlreRo.Common.Interactive.Mapping.Distance;
using AlreRo.Common.Interactive.Mapping.View;
using AlreRo.Common.Interactive.Objects;
using AlreRo.Common.Modeling.Mapping;
using AlreRo.Common.Modeling.Mapping.Chart;
using AlreRo.Common.Modeling.Mapping.View;
using AlreRo.Common.Modeling.Orienteering;
using AlreRo.Common.Modeling.Orienteering.MapProjections;

namespace AlreRo.Application.Dialogs.Printing
{
	public class ChartPrinterForm : Form, IPrintHandler
	{
		#region Constructor

		/// <summary>
		/// Printer helper used by the Print, Print Preview and Page Setup buttons; each passes this
		/// form and the current print document to it.
		/// </summary>
		Printer             mPrinter;

		public ChartPrinterForm(IMapView view, Printer printer)
		{
			mPrinter = printer;
              
			// Get the current current view state.
			IViewState viewState = view.ViewState;
			// Must run before the lines below, because the check box fields referenced in the two
			// arrays are null until the designer code creates them.
			InitializeComponent();

			// Make this dialog show in the form element's saved position.
			StartPosition = FormStartPosition.Manual;
			AlreRo.AlreRoWpfControls.UtilityClasses.WPFGlobals.LoadDimensions(this);
			
			// Lay out the check boxes once the form loads.
			Load += new EventHandler(FormatCheckBoxes);

			Closing += new System.ComponentModel.CancelEventHandler(ChartPrinterForm_Closing);

            // Hidden before the Load-time layout, so FormatCheckBoxes skips it; it stays in
            // mScreenObjects, so ToggleScreenObjects still saves and restores its checked state.
            mPrintWeather.Hide();

			// Sets up the screen object controls.
			mScreenObjects = new CheckBox[] {mPrintTraj,
												mPrintZone,
												mPrintRoute,
												mPrintMarker,
												mPrintDistance, 
												mPrintTides, 
												mPrintCurrent, 
												mPrintAnnotations,
												mPrintMarinas,
                                                mPrintWeather,
                                                mPrintPhoto,
                                                mPrintGeoLoc};

			// Same order as mScreenObjects; ToggleScreenObjects indexes both arrays with the same
			// index.
			mPreviousScreenObjects = new bool[] {mPrintTraj.Checked, 
													mPrintZone.Checked, 
													mPrintRoute.Checked, 
													mPrintMarker.Checked, 
													mPrintDistance.Checked, 
													mPrintTides.Checked, 
													mPrintCurrent.Checked, 
													mPrintAnnotations.Checked,
													mPrintMarinas.Checked,
                                                    mPrintWeather.Checked,
                                                    mPrintPhoto.Checked,
                                                    mPrintGeoLoc.Checked};

			// Stays null unless a raster chart is found; only a non-null value enables the Current
			// Map option and loads the chart below.
			IRasterChartInfo info = null;

			// Initialize the preview view state to be the same as the main canvas view state.
			mChartPreviewState = viewState.Copy();

            //if Entire Map was requested
            if (viewState is DefaultViewState)
            {
                // In raster chart mode the chart's info is taken from the view and Current Map is
                // preselected.
                if (((DefaultViewState)viewState).RasterChartMode)
                {
                    IRasterChart chart = ((DefaultViewState)viewState).Chart as IRasterChart;
                    info = chart.RasterChartInfo;
                    mCurrentMap.Checked = true;
                }

                else if (!((DefaultViewState)viewState).SingleChartMode)
                    info = view.CurrentChartInfo as IRasterChartInfo;
            }

			// Here we make certain viewstate to print is not GeoReferencedViewState and therefore 
			// should not printout entire chart at this time
			if (!viewState.IsGeoReferenced)
			{
				// A view that is not georeferenced cannot be reprinted as a view, so only the map
				// option is left selectable.
				mCurrentView.Enabled = false;
				mCurrentMap.Checked = true;
            }
			else if (this.mChartPreviewState.SingleChartMode)
			{
				// Center is the middle of the original view in its own pixels, e.g. an 800x600
				// view gives (400, 300); it is applied to the preview copy together with the
				// view's resolution and rotation.
				Coordinate center                = new Coordinate(viewState.Width / 2f, viewState.Height / 2f,  (IMapProjection) viewState); 
				double     mapResolution         = viewState.MetersPerPixel;
				Angle      rotationAngle = viewState.RotationAngle;

				((DefaultViewState) this.mChartPreviewState).OpenRepository();
				// The repository is opened before the buffer mode and geometry are set on the
				// copied state.
				this.mChartPreviewState.BufferStatus   = BufferMode.Update;

				this.mChartPreviewState.RotationAngle  = (Angle) rotationAngle;
				this.mChartPreviewState.MetersPerPixel = mapResolution;
				this.mChartPreviewState.CenterCoordinate = center;
			}

		    ProjectAppearance.FormatForm(this);
		    mPreviewPanel.BackColor = ProjectAppearance.AdjustColor(Color.LightGray, false);
            // An empty list means every page prints.
            mDontPrint = new ArrayList();

            OperatingSystem os = System.Environment.OSVersion;
            // On platforms other than Win32NT, a one-shot timer triggers the first full preview
            // refresh after one second; ButtonTimer_Tick disables it after its first tick.
            if (os.Platform != System.PlatformID.Win32NT) // this checks if it is not windows 2000 or XP
            {
                //This code reduces the button flicker that occurs only when not on windows 2000 or higher
                mTimer = new Timer();
                mTimer.Interval = 1000; //1 second
                mTimer.Tick += new EventHandler(ButtonTimer_Tick);
                mTimer.Enabled = true;
            }

			ChartCache.Status status;
			if (info != null)
			{
				mCurrentMap.Enabled = true;
				// Loaded with this form as owner; Dispose releases it with the same owner. When
				// the result is not an IRasterChart, mSingleChart stays null and every map-mode
				// branch falls back to drawing the view state.
				mSingleChart = ChartCache.Load(this, info,out status, true) as IRasterChart;
			}
		}

		#endregion

		#region Destructor

		~ChartPrinterForm()  
		{
			// The finalizer releases no managed state; the form's dimensions are saved and the
			// cached chart is released when the form is disposed.
			Dispose(false);
		}

		/// <summary>
		/// Dimensions are saved before base disposal while the form still has its bounds; the
		/// preview state and cached chart are only released when disposing is true, so the
		/// finalizer path skips them.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
				AlreRo.AlreRoWpfControls.UtilityClasses.WPFGlobals.SaveDimensions(this);
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);

			if (disposing && mChartPreviewState != null)
			{
				mChartPreviewState.Dispose();
			}
			if (disposing && mSingleChart != null)
			{
				ChartCache.Release(this,mSingleChart.SingleChartInfo);
			}
		}

		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Builds and wires the controls. Content check boxes call Refresh, which drops the cached
		/// preview bitmap; scale and page-count controls repaint. The preview panel's MouseDown
		/// goes to the mouse overload of mPreviewPanel_Paint, which toggles pages. mQualitySlider
		/// runs 0 to 2 and indexes the 100/200/300 dpi tables; mScalePercent (5 to 200, step 5)
		/// starts disabled because Fit To is checked; page counts run 1 to 10.
		/// </summary>
		private void InitializeComponent()
		{
			this.mContentGrp = new System.Windows.Forms.GroupBox();
			this.mPrintGeoLoc = new System.Windows.Forms.CheckBox();
			this.mPrintVessel = new System.Windows.Forms.CheckBox();
			this.mPrintWeather = new System.Windows.Forms.CheckBox();
			this.mPrintPhoto = new System.Windows.Forms.CheckBox();
			this.mPrintMarinas = new System.Windows.Forms.CheckBox();
			this.mPrintAnnotations = new System.Windows.Forms.CheckBox();
			this.mPrintCurrent = new System.Windows.Forms.CheckBox();
			this.mPrintTides = new System.Windows.Forms.CheckBox();
			this.mPrintDistance = new System.Windows.Forms.CheckBox();
			this.mPrintMarker = new System.Windows.Forms.CheckBox();
			this.mPrintRoute = new System.Windows.Forms.CheckBox();
			this.mPrintZone = new System.Windows.Forms.CheckBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.mSliderLabel = new System.Windows.Forms.Label();
			this.mQualitySlider = new System.Windows.Forms.TrackBar();
			this.mPrintTraj = new System.Windows.Forms.CheckBox();
			this.mCurrentMap = new System.Windows.Forms.RadioButton();
			this.mCurrentView = new System.Windows.Forms.RadioButton();
			this.mScalingGrp = new System.Windows.Forms.GroupBox();
			this.mFitToFiller2 = new System.Windows.Forms.Label();
			this.mPagesHigh = new System.Windows.Forms.NumericUpDown();
			this.mFitToFiller1 = new System.Windows.Forms.Label();
			this.mPagesWide = new System.Windows.Forms.NumericUpDown();
			this.mFitTo = new System.Windows.Forms.RadioButton();
			this.mAdjustText = new System.Windows.Forms.Label();
			this.mScalePercent = new System.Windows.Forms.NumericUpDown();
			this.mAdjustScale = new System.Windows.Forms.RadioButton();
			this.mFooterGrp = new System.Windows.Forms.GroupBox();
			this.mPageNumbers = new System.Windows.Forms.CheckBox();
			this.mCurrentDate = new System.Windows.Forms.CheckBox();
			this.mPrintPreview = new System.Windows.Forms.Button();
			this.mPrint = new System.Windows.Forms.Button();
			this.mPageSetup = new System.Windows.Forms.Button();
			this.mPreviewGrp = new System.Windows.Forms.GroupBox();
			this.mInvertSelection = new System.Windows.Forms.Button();
			this.mPreviewPanel = new ChartPrinterForm.PreviewPanel();
			this.mRangeGrp = new System.Windows.Forms.GroupBox();
			this.label4 = new System.Windows.Forms.Label();
			this.mPageRangeFiller = new System.Windows.Forms.Label();
			this.mRangeText = new System.Windows.Forms.TextBox();
			this.mToPage = new System.Windows.Forms.NumericUpDown();
			this.mFromPage = new System.Windows.Forms.NumericUpDown();
			this.mPageText = new System.Windows.Forms.RadioButton();
			this.mPageRange = new System.Windows.Forms.RadioButton();
			this.mAllPages = new System.Windows.Forms.RadioButton();
			this.mPrintToFile = new System.Windows.Forms.Button();
			this.mFullPanel = new System.Windows.Forms.Panel();
			this.mContentGrp.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.mQualitySlider)).BeginInit();
			this.mScalingGrp.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.mPagesHigh)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.mPagesWide)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.mScalePercent)).BeginInit();
			this.mFooterGrp.SuspendLayout();
			this.mPreviewGrp.SuspendLayout();
			this.mRangeGrp.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.mToPage)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.mFromPage)).BeginInit();
			this.mFullPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// mContentGrp
			// 
			this.mContentGrp.Controls.Add(this.mPrintGeoLoc);
			this.mContentGrp.Controls.Add(this.mPrintVessel);
			this.mContentGrp.Controls.Add(this.mPrintWeather);
			this.mContentGrp.Controls.Add(this.mPrintPhoto);
			this.mContentGrp.Controls.Add(this.mPrintMarinas);
			this.mContentGrp.Controls.Add(this.mPrintAnnotations);
			this.mContentGrp.Controls.Add(this.mPrintCurrent);
			this.mContentGrp.Controls.Add(this.mPrintTides);
			this.mContentGrp.Controls.Add(this.mPrintDistance);
			this.mContentGrp.Controls.Add(this.mPrintMarker);
			this.mContentGrp.Controls.Add(this.mPrintRoute);
			this.mContentGrp.Controls.Add(this.mPrintZone);
			this.mContentGrp.Controls.Add(this.label2);
			this.mContentGrp.Controls.Add(this.label1);
			this.mContentGrp.Controls.Add(this.mSliderLabel);
			this.mContentGrp.Controls.Add(this.mQualitySlider);
			this.mContentGrp.Controls.Add(this.mPrintTraj);
			this.mContentGrp.Controls.Add(this.mCurrentMap);
			this.mContentGrp.Controls.Add(this.mCurrentView);
			this.mContentGrp.ForeColor = System.Drawing.Color.MidnightBlue;
			this.mContentGrp.Location = new System.Drawing.Point(8, 8);
			this.mContentGrp.Name = "mContentGrp";
			this.mContentGrp.Size = new System.Drawing.Size(320, 240);
			this.mContentGrp.TabIndex = 2;
			this.mContentGrp.TabStop = false;
			this.mContentGrp.Text = "Content";
			// 
			// mPrintGeoLoc
			// 
			this.mPrintGeoLoc.Checked = true;
			this.mPrintGeoLoc.CheckState = System.Windows.Forms.CheckState.Checked;
			this.mPrintGeoLoc.Location = new System.Drawing.Point(208, 128);
			this.mPrintGeoLoc.Name = "mPrintGeoLoc";
			this.mPrintGeoLoc.TabIndex = 17;
			this.mPrintGeoLoc.Text = "Geo Locations";
			this.mPrintGeoLoc.Click += new System.EventHandler(this.Refresh);
			//
			//mPrintVessel
			//
			this.mPrintVessel.Checked = true;
			this.mPrintVessel.CheckState = System.Windows.Forms.CheckState.Checked;
			this.mPrintVessel.Location = new System.Drawing.Point(234, 147);
			this.mPrintVessel.Size = new System.Drawing.Size(75, 24);
			this.mPrintVessel.Name = "mPrintVessel";
			this.mPrintVessel.TabIndex = 17;
			this.mPrintVessel.Text = "Vessel";
			this.mPrintVessel.Click += new System.EventHandler(this.Refresh);
			// 
			// mPrintWeather
			// 
			this.mPrintWeather.Checked = true;
			this.mPrintWeather.CheckState = System.Windows.Forms.CheckState.Checked;
			this.mPrintWeather.Location = new System.Drawing.Point(208, 104);
			this.mPrintWeather.Name = "mPrintWeather";
			this.mPrintWeather.TabIndex = 16;
			this.mPrintWeather.Text = "Weather";
			this.mPrintWeather.Click += new System.EventHandler(this.Refresh);
			// 
			// mPrintPhoto
			// 
			this.mPrintPhoto.Checked = true;
			this.mPrintPhoto.CheckState = System.Windows.Forms.CheckState.Checked;
			this.mPrintPhoto.Location = new System.Drawing.Point(208, 80);
			this.mPrintPhoto.Name = "mPrintPhoto";
			this.mPrintPhoto.TabIndex = 15;
			this.mPrintPhoto.Text = "Photo Locations";
			this.mPrintPhoto.Click += new System.EventHandler(this.Refresh);
			// 
			// mPrintMarinas
			// 
			this.mPrintMarinas.Checked = true;
			this.mPrintMarinas.CheckState = System.Windows.Forms.CheckState.Checked;
			this.mPrintMarinas.Location = new System.Drawing.Point(208, 56);
			this.mPrintMarinas.Size = new System.Drawing.Size(75, 24);
			this.mPrintMarinas.Name = "mPrintMarinas";
			this.mPrintMarinas.TabIndex = 14;
			this.mPrintMarinas.Text = "Marinas";
			this.mPrintMarinas.Click += new System.EventHandler(this.Refresh);
			// 
			// mPrintAnnotations
			// 
			this.mPrintAnnotations.Checked = true;
			this.mPrintAnnotations.CheckState = System.Windows.Forms.CheckState.Checked;
			this.mPrintAnnotations.Location = new System.Drawing.Point(96, 104);
			this.mPrintAnnotations.Name = "mPrintAnnotations";
			this.mPrintAnnotations.Size = new System.Drawing.Size(112, 24);
			this.mPrintAnnotations.TabIndex = 13;
			this.mPrintAnnotations.Text = "Annotations";
			this.mPrintAnnotations.Click += new System.EventHandler(this.Refresh);
			// 
			// mPrintCurrent
			// 
			this.mPrintCurrent.Checked = true;
			this.mPrintCurrent.CheckState = System.Windows.Forms.CheckState.Checked;
			this.mPrintCurrent.Location = new System.Drawing.Point(96, 80);
			this.mPrintCurrent.Name = "mPrintCurrent";
			this.mPrintCurrent.Size = new System.Drawing.Size(112, 24);
			this.mPrintCurrent.TabIndex = 12;
			this.mPrintCurrent.Text = "Current Stations";
			this.mPrintCurrent.Click += new System.EventHandler(this.Refresh);
			// 
			// mPrintTides
			// 
			this.mPrintTides.Checked = true;
			this.mPrintTides.CheckState = System.Windows.Forms.CheckState.Checked;
			this.mPrintTides.Location = new System.Drawing.Point(96, 56);
			this.mPrintTides.Size = new System.Drawing.Size(84,24);
			this.mPrintTides.Name = "mPrintTides";
			this.mPrintTides.TabIndex = 11;
			this.mPrintTides.Text = "Tide Stations";
			this.mPrintTides.Click += new System.EventHandler(this.Refresh);
			// 
			// mPrintDistance
			// 
			this.mPrintDistance.Checked = true;
			this.mPrintDistance.CheckState = System.Windows.Forms.CheckState.Checked;
			this.mPrintDistance.Location = new System.Drawing.Point(96, 128);
			this.mPrintDistance.Name = "mPrintDistance";
			this.mPrintDistance.Size = new System.Drawing.Size(112, 24);
			this.mPrintDistance.TabIndex = 10;
			this.mPrintDistance.Text = "Distance Tools";
			this.mPrintDistance.Click += new System.EventHandler(this.Refresh);
			// 
			// mPrintMarker
			// 
			this.mPrintMarker.Checked = true;
			this.mPrintMarker.CheckState = System.Windows.Forms.CheckState.Checked;
			this.mPrintMarker.Location = new System.Drawing.Point(8, 128);
			this.mPrintMarker.Name = "mPrintMarker";
			this.mPrintMarker.Size = new System.Drawing.Size(88, 24);
			this.mPrintMarker.TabIndex = 9;
			this.mPrintMarker.Text = "Markers";
			this.mPrintMarker.Click += new System.EventHandler(this.Refresh);
			// 
			// mPrintRoute
			// 
			this.mPrintRoute.Checked = true;
			this.mPrintRoute.CheckState = System.Windows.Forms.CheckState.Checked;
			this.mPrintRoute.Location = new System.Drawing.Point(8, 104);
			this.mPrintRoute.Name = "mPrintRoute";
			this.mPrintRoute.Size = new System.Drawing.Size(75, 24);
			this.mPrintRoute.TabIndex = 8;
			this.mPrintRoute.Text = "Routes";
			this.mPrintRoute.Click += new System.EventHandler(this.Refresh);
			// 
			// mPrintZone
			// 
			this.mPrintZone.Checked = true;
			this.mPrintZone.CheckState = System.Windows.Forms.CheckState.Checked;
			this.mPrintZone.Location = new System.Drawing.Point(8, 80);
			this.mPrintZone.Name = "mPrintZone";
			this.mPrintZone.Size = new System.Drawing.Size(88, 24);
			this.mPrintZone.TabIndex = 7;
			this.mPrintZone.Text = "Zones";
			this.mPrintZone.Click += new System.EventHandler(this.Refresh);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(48, 200);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(56, 32);
			this.label2.TabIndex = 6;
			this.label2.Text = "Low    (Faster)";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(208, 200);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(56, 32);
			this.label1.TabIndex = 5;
			this.label1.Text = "High   (Slower)";
			// 
			// mSliderLabel
			// 
			this.mSliderLabel.Location = new System.Drawing.Point(8, 180);
			this.mSliderLabel.Name = "mSliderLabel";
			this.mSliderLabel.Size = new System.Drawing.Size(80, 23);
			this.mSliderLabel.TabIndex = 4;
			this.mSliderLabel.Text = "Image Detail:";
			// 
			// mQualitySlider
			// 
			this.mQualitySlider.LargeChange = 1;
			this.mQualitySlider.Location = new System.Drawing.Point(104, 184);
			this.mQualitySlider.Maximum = 2;
			this.mQualitySlider.Name = "mQualitySlider";
			this.mQualitySlider.Size = new System.Drawing.Size(104, 45);
			this.mQualitySlider.TabIndex = 3;
			// 
			// mPrintTraj
			// 
			this.mPrintTraj.Checked = true;
			this.mPrintTraj.CheckState = System.Windows.Forms.CheckState.Checked;
			this.mPrintTraj.Location = new System.Drawing.Point(8, 56);
			this.mPrintTraj.Name = "mPrintTraj";
			this.mPrintTraj.Size = new System.Drawing.Size(88, 24);
			this.mPrintTraj.TabIndex = 2;
			this.mPrintTraj.Text = "Trajectories";
			this.mPrintTraj.Click += new System.EventHandler(this.Refresh);
			// 
			// mCurrentMap
			// 
			this.mCurrentMap.Enabled = false;
			this.mCurrentMap.ForeColor = System.Drawing.Color.MidnightBlue;
			this.mCurrentMap.Location = new System.Drawing.Point(120, 24);
			this.mCurrentMap.Name = "mCurrentMap";
			this.mCurrentMap.Size = new System.Drawing.Size(88, 24);
			this.mCurrentMap.TabIndex = 1;
			this.mCurrentMap.Text = "Current Map";
			this.mCurrentMap.CheckedChanged += new System.EventHandler(this.Refresh);
			// 
			// mCurrentView
			// 
			this.mCurrentView.Checked = true;
			this.mCurrentView.ForeColor = System.Drawing.Color.MidnightBlue;
			this.mCurrentView.Location = new System.Drawing.Point(8, 24);
			this.mCurrentView.Name = "mCurrentView";
			this.mCurrentView.Size = new System.Drawing.Size(88, 24);
			this.mCurrentView.TabIndex = 0;
			this.mCurrentView.TabStop = true;
			this.mCurrentView.Text = "Current View";
			this.mCurrentView.CheckedChanged += new System.EventHandler(this.mCurrentView_CheckedChanged);
			// 
			// mScalingGrp
			// 
			this.mScalingGrp.Controls.Add(this.mFitToFiller2);
			this.mScalingGrp.Controls.Add(this.mPagesHigh);
			this.mScalingGrp.Controls.Add(this.mFitToFiller1);
			this.mScalingGrp.Controls.Add(this.mPagesWide);
			this.mScalingGrp.Controls.Add(this.mFitTo);
			this.mScalingGrp.Controls.Add(this.mAdjustText);
			this.mScalingGrp.Controls.Add(this.mScalePercent);
			this.mScalingGrp.Controls.Add(this.mAdjustScale);
			this.mScalingGrp.ForeColor = System.Drawing.Color.MidnightBlue;
			this.mScalingGrp.Location = new System.Drawing.Point(8, 256);
			this.mScalingGrp.Name = "mScalingGrp";
			this.mScalingGrp.Size = new System.Drawing.Size(320, 100);
			this.mScalingGrp.TabIndex = 3;
			this.mScalingGrp.TabStop = false;
			this.mScalingGrp.Text = "Scaling";
			// 
			// mFitToFiller2
			// 
			this.mFitToFiller2.ForeColor = System.Drawing.Color.MidnightBlue;
			this.mFitToFiller2.Location = new System.Drawing.Point(256, 64);
			this.mFitToFiller2.Name = "mFitToFiller2";
			this.mFitToFiller2.Size = new System.Drawing.Size(24, 24);
			this.mFitToFiller2.TabIndex = 7;
			this.mFitToFiller2.Text = "tall";
			this.mFitToFiller2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// mPagesHigh
			// 
			this.mPagesHigh.Location = new System.Drawing.Point(216, 64);
			this.mPagesHigh.Maximum = new System.Decimal(new int[] {
																	   10,
																	   0,
																	   0,
																	   0});
			this.mPagesHigh.Minimum = new System.Decimal(new int[] {
																	   1,
																	   0,
																	   0,
																	   0});
			this.mPagesHigh.Name = "mPagesHigh";
			this.mPagesHigh.Size = new System.Drawing.Size(40, 20);
			this.mPagesHigh.TabIndex = 8;
			this.mPagesHigh.Value = new System.Decimal(new int[] {
																	 1,
																	 0,
																	 0,
																	 0});
			this.mPagesHigh.ValueChanged += new System.EventHandler(this.mPagesHigh_ValueChanged);
			// 
			// mFitToFiller1
			// 
			this.mFitToFiller1.ForeColor = System.Drawing.Color.MidnightBlue;
			this.mFitToFiller1.Location = new System.Drawing.Point(128, 64);
			this.mFitToFiller1.Name = "mFitToFiller1";
			this.mFitToFiller1.Size = new System.Drawing.Size(88, 24);
			this.mFitToFiller1.TabIndex = 5;
			this.mFitToFiller1.Text = "page(s) wide by";
			this.mFitToFiller1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// mPagesWide
			// 
			this.mPagesWide.Location = new System.Drawing.Point(88, 64);
			this.mPagesWide.Maximum = new System.Decimal(new int[] {
																	   10,
																	   0,
																	   0,
																	   0});
			this.mPagesWide.Minimum = new System.Decimal(new int[] {
																	   1,
																	   0,
																	   0,
																	   0});
			this.mPagesWide.Name = "mPagesWide";
			this.mPagesWide.Size = new System.Drawing.Size(40, 20);
			this.mPagesWide.TabIndex = 7;
			this.mPagesWide.Value = new System.Decimal(new int[] {
																	 1,
																	 0,
																	 0,
																	 0});
			this.mPagesWide.ValueChanged += new System.EventHandler(this.mPagesWide_ValueChanged);
			// 
			// mFitTo
			// 
			this.mFitTo.Checked = true;
			this.mFitTo.ForeColor = System.Drawing.Color.MidnightBlue;
			this.mFitTo.Location = new System.Drawing.Point(8, 64);
			this.mFitTo.Name = "mFitTo";
			this.mFitTo.Size = new System.Drawing.Size(80, 24);
			this.mFitTo.TabIndex = 6;
			this.mFitTo.TabStop = true;
			this.mFitTo.Text = "Fit To:";
			this.mFitTo.CheckedChanged += new System.EventHandler(this.mFitTo_CheckedChanged);
			// 
			// mAdjustText
			// 
			this.mAdjustText.ForeColor = System.Drawing.Color.MidnightBlue;
			this.mAdjustText.Location = new System.Drawing.Point(136, 32);
			this.mAdjustText.Name = "mAdjustText";
			this.mAdjustText.Size = new System.Drawing.Size(80, 24);
			this.mAdjustText.TabIndex = 2;
			this.mAdjustText.Text = "% normal size";
			this.mAdjustText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// mScalePercent
			// 
			this.mScalePercent.Enabled = false;
			this.mScalePercent.Increment = new System.Decimal(new int[] {
																			5,
																			0,
																			0,
																			0});
			this.mScalePercent.Location = new System.Drawing.Point(88, 32);
			this.mScalePercent.Maximum = new System.Decimal(new int[] {
																		  200,
																		  0,
																		  0,
																		  0});
			this.mScalePercent.Minimum = new System.Decimal(new int[] {
																		  5,
																		  0,
																		  0,
																		  0});
			this.mScalePercent.Name = "mScalePercent";
			this.mScalePercent.Size = new System.Drawing.Size(48, 20);
			this.mScalePercent.TabIndex = 5;
			this.mScalePercent.Value = new System.Decimal(new int[] {
																		100,
																		0,
																		0,
																		0});
			this.mScalePercent.ValueChanged += new System.EventHandler(this.mScalePercent_ValueChanged);
			// 
			// mAdjustScale
			// 
			this.mAdjustScale.ForeColor = System.Drawing.Color.MidnightBlue;
			this.mAdjustScale.Location = new System.Drawing.Point(8, 32);
			this.mAdjustScale.Name = "mAdjustScale";
			this.mAdjustScale.Size = new System.Drawing.Size(80, 24);
			this.mAdjustScale.TabIndex = 4;
			this.mAdjustScale.Text = "Adjust To:";
			this.mAdjustScale.CheckedChanged += new System.EventHandler(this.mAdjustScale_CheckedChanged);
			// 
			// mFooterGrp
			// 
			this.mFooterGrp.Controls.Add(this.mPageNumbers);
			this.mFooterGrp.Controls.Add(this.mCurrentDate);
			this.mFooterGrp.ForeColor = System.Drawing.Color.MidnightBlue;
			this.mFooterGrp.Location = new System.Drawing.Point(336, 256);
			this.mFooterGrp.Name = "mFooterGrp";
			this.mFooterGrp.Size = new System.Drawing.Size(360, 100);
			this.mFooterGrp.TabIndex = 4;
			this.mFooterGrp.TabStop = false;
			this.mFooterGrp.Text = "Footer";
			// 
			// mPageNumbers
			// 
			this.mPageNumbers.Checked = true;
			this.mPageNumbers.CheckState = System.Windows.Forms.CheckState.Checked;
			this.mPageNumbers.ForeColor = System.Drawing.Color.MidnightBlue;
			this.mPageNumbers.Location = new System.Drawing.Point(8, 64);
			this.mPageNumbers.Name = "mPageNumbers";
			this.mPageNumbers.TabIndex = 10;
			this.mPageNumbers.Text = "Page Numbers";
			// 
			// mCurrentDate
			// 
			this.mCurrentDate.Checked = true;
			this.mCurrentDate.CheckState = System.Windows.Forms.CheckState.Checked;
			this.mCurrentDate.ForeColor = System.Drawing.Color.MidnightBlue;
			this.mCurrentDate.Location = new System.Drawing.Point(8, 24);
			this.mCurrentDate.Name = "mCurrentDate";
			this.mCurrentDate.TabIndex = 9;
			this.mCurrentDate.Text = "Current Date";
			// 
			// mPrintPreview
			// 
			this.mPrintPreview.BackColor = System.Drawing.SystemColors.Control;
			this.mPrintPreview.ForeColor = System.Drawing.Color.MidnightBlue;
			this.mPrintPreview.Location = new System.Drawing.Point(256, 496);
			this.mPrintPreview.Name = "mPrintPreview";
			this.mPrintPreview.Size = new System.Drawing.Size(104, 23);
			this.mPrintPreview.Text = "Print Preview...";
			this.mPrintPreview.TabIndex = 11;
			this.mPrintPreview.Click += new System.EventHandler(this.mPrintPreview_Click);
			// 
			// mPrint
			// 
			this.mPrint.BackColor = System.Drawing.SystemColors.Control;
			this.mPrint.ForeColor = System.Drawing.Color.MidnightBlue;
			this.mPrint.Location = new System.Drawing.Point(373, 496);
			this.mPrint.Name = "mPrint";
			this.mPrint.Size = new System.Drawing.Size(88, 23);
			this.mPrint.TabIndex = 12;
			this.mPrint.Click += new System.EventHandler(this.mPrint_Click);
			this.mPrint.Text = "Print...";
			// 
			// mPageSetup
			// 
			this.mPageSetup.Text = "Page Setup...";
			this.mPageSetup.BackColor = System.Drawing.SystemColors.Control;
			this.mPageSetup.ForeColor = System.Drawing.Color.MidnightBlue;
			this.mPageSetup.Location = new System.Drawing.Point(575, 496);
			this.mPageSetup.Name = "mPageSetup";
			this.mPageSetup.Size = new System.Drawing.Size(96, 23);
			this.mPageSetup.TabIndex = 13;
			this.mPageSetup.Click += new System.EventHandler(this.mPageSetup_Click);
			// 
			// mPreviewGrp
			// 
			this.mPreviewGrp.Controls.Add(this.mInvertSelection);
			this.mPreviewGrp.Controls.Add(this.mPreviewPanel);
			this.mPreviewGrp.ForeColor = System.Drawing.Color.MidnightBlue;
			this.mPreviewGrp.Location = new System.Drawing.Point(336, 8);
			this.mPreviewGrp.Name = "mPreviewGrp";
			this.mPreviewGrp.Size = new System.Drawing.Size(360, 240);
			this.mPreviewGrp.TabIndex = 14;
			this.mPreviewGrp.TabStop = false;
			this.mPreviewGrp.Text = "Preview Pane";
			// 
			// mInvertSelection
			// 
			this.mInvertSelection.Text = "Invert Selected Pages";
			this.mInvertSelection.BackColor = System.Drawing.SystemColors.Control;
			this.mInvertSelection.Location = new System.Drawing.Point(224, 208);
			this.mInvertSelection.Name = "mInvertSelection";
			this.mInvertSelection.Size = new System.Drawing.Size(128, 23);
			this.mInvertSelection.TabIndex = 1;
			this.mInvertSelection.Click += new System.EventHandler(this.mInvertSelection_Click);
			// 
			// mPreviewPanel
			// 
			this.mPreviewPanel.BackColor = System.Drawing.SystemColors.ActiveBorder;
			this.mPreviewPanel.Location = new System.Drawing.Point(8, 24);
			this.mPreviewPanel.Name = "mPreviewPanel";
			this.mPreviewPanel.Size = new System.Drawing.Size(344, 176);
			this.mPreviewPanel.TabIndex = 0;
			this.mPreviewPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.mPreviewPanel_Paint);
			this.mPreviewPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.mPreviewPanel_Paint);
			// 
			// mRangeGrp
			// 
			this.mRangeGrp.Controls.Add(this.label4);
			this.mRangeGrp.Controls.Add(this.mPageRangeFiller);
			this.mRangeGrp.Controls.Add(this.mRangeText);
			this.mRangeGrp.Controls.Add(this.mToPage);
			this.mRangeGrp.Controls.Add(this.mFromPage);
			this.mRangeGrp.Controls.Add(this.mPageText);
			this.mRangeGrp.Controls.Add(this.mPageRange);
			this.mRangeGrp.Controls.Add(this.mAllPages);
			this.mRangeGrp.ForeColor = System.Drawing.Color.MidnightBlue;
			this.mRangeGrp.Location = new System.Drawing.Point(8, 368);
			this.mRangeGrp.Name = "mRangeGrp";
			this.mRangeGrp.Size = new System.Drawing.Size(688, 120);
			this.mRangeGrp.TabIndex = 15;
			this.mRangeGrp.TabStop = false;
			this.mRangeGrp.Text = "Print Range";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(256, 88);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(248, 23);
			this.label4.TabIndex = 7;
			this.label4.Text = "Print specific pages or ranges. (eg: 1-4, 7, 9-11)";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// mPageRangeFiller
			// 
			this.mPageRangeFiller.Location = new System.Drawing.Point(144, 56);
			this.mPageRangeFiller.Name = "mPageRangeFiller";
			this.mPageRangeFiller.Size = new System.Drawing.Size(56, 23);
			this.mPageRangeFiller.TabIndex = 6;
			this.mPageRangeFiller.Text = "To Page:";
			this.mPageRangeFiller.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// mRangeText
			// 
			this.mRangeText.Location = new System.Drawing.Point(120, 88);
			this.mRangeText.Name = "mRangeText";
			this.mRangeText.Size = new System.Drawing.Size(128, 20);
			this.mRangeText.TabIndex = 5;
			this.mRangeText.Text = "";
			this.mRangeText.KeyDown += new System.Windows.Forms.KeyEventHandler(this.mRangeText_KeyDown);
			this.mRangeText.TextChanged += new System.EventHandler(this.mRangetext_Changed);
			this.mRangeText.Leave += new System.EventHandler(this.mRangeText_Leave);
			// 
			// mToPage
			// 
			this.mToPage.Location = new System.Drawing.Point(200, 56);
			this.mToPage.Minimum = new System.Decimal(new int[] {
																	1,
																	0,
																	0,
																	0});
			this.mToPage.Name = "mToPage";
			this.mToPage.Size = new System.Drawing.Size(40, 20);
			this.mToPage.TabIndex = 4;
			this.mToPage.Value = new System.Decimal(new int[] {
																  1,
																  0,
																  0,
																  0});
			this.mToPage.ValueChanged += new System.EventHandler(this.mFromTo_Change);
			this.mToPage.Click += new System.EventHandler(this.mFromTo_Change);
			// 
			// mFromPage
			// 
			this.mFromPage.Location = new System.Drawing.Point(96, 56);
			this.mFromPage.Minimum = new System.Decimal(new int[] {
																	  1,
																	  0,
																	  0,
																	  0});
			this.mFromPage.Name = "mFromPage";
			this.mFromPage.Size = new System.Drawing.Size(40, 20);
			this.mFromPage.TabIndex = 3;
			this.mFromPage.Value = new System.Decimal(new int[] {
																	1,
																	0,
																	0,
																	0});
			this.mFromPage.ValueChanged += new System.EventHandler(this.mFromTo_Change);
			this.mFromPage.Click += new System.EventHandler(this.mFromTo_Change);
			// 
			// mPageText
			// 
			this.mPageText.Location = new System.Drawing.Point(8, 88);
			this.mPageText.Name = "mPageText";
			this.mPageText.TabIndex = 2;
			this.mPageText.Text = "Specific Pages:";
			this.mPageText.Click += new System.EventHandler(this.mPageText_Click);
			// 
			// mPageRange
			// 
			this.mPageRange.Location = new System.Drawing.Point(8, 56);
			this.mPageRange.Name = "mPageRange";
			this.mPageRange.Size = new System.Drawing.Size(88, 24);
			this.mPageRange.TabIndex = 1;
			this.mPageRange.Text = "From Page:";
			this.mPageRange.CheckedChanged += new System.EventHandler(this.mPageRange_Changed);
			// 
			// mAllPages
			// 
			this.mAllPages.Checked = true;
			this.mAllPages.Location = new System.Drawing.Point(8, 24);
			this.mAllPages.Name = "mAllPages";
			this.mAllPages.Size = new System.Drawing.Size(40, 24);
			this.mAllPages.TabIndex = 0;
			this.mAllPages.TabStop = true;
			this.mAllPages.Text = "All";
			this.mAllPages.CheckedChanged += new System.EventHandler(this.mAllPages_Changed);
			// 
			// mPrintToFile
			// 
			this.mPrintToFile.Text = "Print to file...";
			this.mPrintToFile.BackColor = System.Drawing.SystemColors.Control;
			this.mPrintToFile.Location = new System.Drawing.Point(474, 496);
			this.mPrintToFile.Name = "mPrintToFile";
			this.mPrintToFile.Size = new System.Drawing.Size(88, 23);
			this.mPrintToFile.TabIndex = 16;
			this.mPrintToFile.Click += new System.EventHandler(this.PrintToFile_Click);
			// 
			// mFullPanel
			// 
			this.mFullPanel.AutoScroll = true;
			this.mFullPanel.Controls.Add(this.mScalingGrp);
			this.mFullPanel.Controls.Add(this.mContentGrp);
			this.mFullPanel.Controls.Add(this.mFooterGrp);
			this.mFullPanel.Controls.Add(this.mPrintPreview);
			this.mFullPanel.Controls.Add(this.mPrint);
			this.mFullPanel.Controls.Add(this.mPageSetup);
			this.mFullPanel.Controls.Add(this.mPreviewGrp);
			this.mFullPanel.Controls.Add(this.mRangeGrp);
			this.mFullPanel.Controls.Add(this.mPrintToFile);
			this.mFullPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mFullPanel.Location = new System.Drawing.Point(0, 0);
			this.mFullPanel.Name = "mFullPanel";
			this.mFullPanel.Size = new System.Drawing.Size(705, 535);
			this.mFullPanel.TabIndex = 17;
			//
			// ChartPrinterForm
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(138, 169, 203);
			this.ClientSize = new System.Drawing.Size(705, 535);
			this.Controls.Add(this.mFullPanel);
			this.Name = "ChartPrinterForm";
			this.Text = "Print Options";
			this.mContentGrp.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.mQualitySlider)).EndInit();
			this.mScalingGrp.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.mPagesHigh)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.mPagesWide)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.mScalePercent)).EndInit();
			this.mFooterGrp.ResumeLayout(false);
			this.mPreviewGrp.ResumeLayout(false);
			this.mRangeGrp.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.mToPage)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.mFromPage)).EndInit();
			this.mFullPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#region Printer Control related.

		#region Locals 

         /// <summary>
         /// Private copy of the caller's view state; this form owns it and disposes it.
         /// </summary>
         private IViewState   mChartPreviewState     = null;
         /// <summary>
         /// Chart loaded from ChartCache; non-null only when a raster chart info was found in the
         /// constructor.
         /// </summary>
         private IRasterChart mSingleChart           = null;
		/// <summary>
		/// Captured once at the start of a print or export run, so every page of that run shows the
		/// same time in its footer.
		/// </summary>
		private DateTime     mPrintTime;
		
		/// <summary>
		/// Source rectangles in map pixels, indexed row * ncols + col by SplitViewState.
		/// </summary>
		private Rectangle[]  mSourceArray           = null;
		/// <summary>
		/// Page rectangles in hundredths of an inch, parallel to mSourceArray.
		/// </summary>
		private Rectangle[]  mPageArray             = null;
		/// <summary>
		/// Preview rectangles in preview panel pixels, parallel to mSourceArray.
		/// </summary>
		private Rectangle[]  mPreviewArray          = null;

		private CheckBox[]   mScreenObjects         = null;
		private bool[]       mPreviousScreenObjects = null;
		/// <summary>
		/// Width divided by height of the last source measured by paint or SplitViewState.
		/// </summary>
		private double       mAspectRatio           = 1.0;

		/// <summary>
		/// One-based excluded page numbers stored as boxed ints; Contains and Remove compare by
		/// value.
		/// </summary>
		private ArrayList    mDontPrint             = null;
		

		/// <summary>
		/// Set when the selection changes by clicking or by a page count change, so the next paint
		/// rewrites mRangeText from mDontPrint; typing in the box clears it.
		/// </summary>
		private bool         previewClicked         = false;

		/// <summary>
		/// Page cursor shared across PrintPage calls; reset to true, 0 when a run finishes or
		/// fails.
		/// </summary>
		private bool         mFirstPage             = true;
		private int          mNextPage              = 0;
		private int          mTotalPages            = 0;

		/// <summary>
		/// Static, so shared by every instance of this form; nulled at the end of each print run so
		/// the next DefaultPrintDocument access builds a new one.
		/// </summary>
		private static PrintDocument mPrintDocument = null;
		/// <summary>
		/// Document last passed through page setup; its settings seed each rebuilt document.
		/// </summary>
		private PrintDocument mModifiedDocument     = null;

		private System.ComponentModel.Container components;

		// Printer control contents.
		private GroupBox     mContentGrp;
		private CheckBox     mPrintGeoLoc;
		private CheckBox     mPrintVessel;
		private CheckBox     mPrintWeather;
		private CheckBox     mPrintPhoto;
		private CheckBox     mPrintMarinas;
		private CheckBox     mPrintAnnotations;
		private CheckBox     mPrintCurrent;
		private CheckBox     mPrintTides;
		private CheckBox     mPrintDistance;
		private CheckBox     mPrintMarker;
		private CheckBox     mPrintRoute;
		private CheckBox     mPrintZone;

		private GroupBox	 mScalingGrp;
        private Label        mFitToFiller2;
        private NumericUpDown mPagesHigh;
        private Label        mFitToFiller1;
        private NumericUpDown mPagesWide;
        private RadioButton  mFitTo;
        private Label        mAdjustText;
        private NumericUpDown mScalePercent;
        private RadioButton  mAdjustScale;
		
		private GroupBox     mFooterGrp;
		private CheckBox     mPageNumbers;
		private CheckBox     mCurrentDate;
       
		private Label        label2;
		private Label        label1;
		private Label        mSliderLabel;
		private TrackBar     mQualitySlider;
		private CheckBox     mPrintTraj;
		private RadioButton  mCurrentMap;
		private RadioButton  mCurrentView;
		
		private Button       mPrintPreview;
		private Button       mPrint;
		private Button       mPageSetup;

		private GroupBox     mPreviewGrp;
		private PreviewPanel mPreviewPanel;
		private Button       mInvertSelection;
		
		private GroupBox     mRangeGrp;
		private RadioButton  mAllPages;
		private RadioButton  mPageRange;
		private RadioButton  mPageText;
		private TextBox      mRangeText;
		private Label        mPageRangeFiller;
		private Label        label4;
		private NumericUpDown mFromPage;
		private NumericUpDown mToPage;

		private Button       mPrintToFile;
		private Panel        mFullPanel;
		/// <summary>
		/// Cached, scaled rendering of the view state; null forces a full re-render on the next
		/// paint.
		/// </summary>
		Bitmap               mPreviewBitmap = null;

		/// <summary>
		/// Only created on non-NT platforms.
		/// </summary>
		private Timer        mTimer;
		#endregion

		#region Drawing setup functions
		/// <summary>
		/// Collects the drawing managers matching the checked content boxes; called on every
		/// printed page and every preview rebuild, so box changes apply to the next draw. Tide and
		/// current managers need the associated module.
		/// </summary>
		object[] GetManagersToDraw()
		{
			ArrayList al = new ArrayList();

			if(ProductInfo.TidesCurrentModuleAssociated)
			{
				if (mPrintTides.Checked)
					al.Add((TideObjectManager)ComponentToolbox.GetComponent("TideObjectManager"));
				if (mPrintCurrent.Checked)
					al.Add((CurrentObjectManager)ComponentToolbox.GetComponent("CurrentObjectManager"));
			}


			if (mPrintPhoto.Checked)
			{
				PhotoLocationManager photoManager = ComponentToolbox.GetComponent("PhotoLocationManager") as PhotoLocationManager;
				al.Add(photoManager);
			}


			if (mPrintGeoLoc.Checked)
			{
				GeoLocationManager geoLocManager = ComponentToolbox.GetComponent("GeoLocationManager") as GeoLocationManager;
				al.Add(geoLocManager);
			}


			if (mPrintMarinas.Checked)
			{
				MarinaLocationManager marinaLocationManager = ComponentToolbox.GetComponent("MarinaLocationManager") as MarinaLocationManager;
				al.Add(marinaLocationManager);
			}
			if (mPrintDistance.Checked)
			{
				// Distance tools add three managers: range circles, straight-line distances and
				// parallel index lines.
				al.Add(RangeCircleManager.Instance);
				StraightLineDistanceManager sldManager = StraightLineDistanceManager.Instance;
				ParallelIndexLineManager pMan = ParallelIndexLineManager.Instance;
				al.Add(sldManager);
				al.Add(pMan);
			}
			
			if(mPrintAnnotations.Checked)
			{
				TextAnnotationManager textManager = ComponentToolbox.GetComponent("TextAnnotationManager") as TextAnnotationManager;
				al.Add(textManager);

				LineAnnotationManager lineManager = ComponentToolbox.GetComponent("LineAnnotationManager") as LineAnnotationManager;
				al.Add(lineManager);
				CircleAnnotationManager cirManager = ComponentToolbox.GetComponent("CircleAnnotationManager") as CircleAnnotationManager;
				al.Add(cirManager);

			}
			if (mPrintTraj.Checked)
				al.Add((TrackManager)ComponentToolbox.GetComponent("TrackManager"));

            if (mPrintZone.Checked)
            { 
                al.Add((ZoneManager)ComponentToolbox.GetComponent("ZoneManager"));
            }
			if (mPrintRoute.Checked)
			{
				al.Add((RouteManager)ComponentToolbox.GetComponent("RouteManager"));
			}
			if (mPrintMarker.Checked)
			{
				al.Add((MarkerManager)ComponentToolbox.GetComponent("MarkerManager"));
			}
			// mPrintVessel is not in mScreenObjects, so switching to Current Map does not uncheck
			// it; the navigation manager is only added when the lookup succeeds.
			if (mPrintVessel.Checked)
			{
				AlreRo.Common.Interactive.Navigation.NavigationControllerManager navControlMgr = ComponentToolbox.GetComponent("NavigationControllerManager") as AlreRo.Common.Interactive.Navigation.NavigationControllerManager;
				if (navControlMgr != null)
				{
					al.Add(navControlMgr);
				}
			}
			return al.ToArray();
		}

		/// <summary>
		/// Called by the print document once per page. The first call builds the page grid against
		/// the margin bounds; each call skips excluded pages, draws one tile, adds footer items and
		/// sets HasMorePages.
		/// </summary>
		public void PrintPageEventHandler(Object sender, PrintPageEventArgs e)
		{
			try
			{
				int[] dpi = new int[]{100, 200, 300};
				int quality = dpi[mQualitySlider.Value];

				if(mFirstPage)
				{                                                   
					mFirstPage = false;
					mPrintTime = ((TimeManager) ComponentToolbox.GetComponent("TimeManager")).LocalCurrentTime;

					Size mapSize = mChartPreviewState.Size;
					if (mCurrentMap.Checked && mSingleChart != null)
					{
						mapSize = mSingleChart.RasterChartInfo.Size;
					
					}
				
					// Margin bounds are in hundredths of an inch, so page rectangles are anchored
					// at MarginBounds.X and Y.
					SplitViewState(mapSize, e.MarginBounds);
				}

				// mNextPage is zero-based and mDontPrint one-based, hence the + 1; with {1, 2}
				// excluded the cursor moves from 0 to 2 and page 3 prints.
				while (mDontPrint.Contains(mNextPage + 1))
					mNextPage ++;

				// Reached when every remaining page is excluded; the run ends and the cursor
				// resets as at the normal end.
				if (mNextPage >= mTotalPages) 
				{
					e.HasMorePages = false;
					mFirstPage = true;
					mNextPage = 0;
					mPrintDocument = null;
					return;
				}
            Rectangle portFolio = mSourceArray[mNextPage];
            Rectangle printLocation = mPageArray[mNextPage];

            // The widths and heights below reduce to those of the two rectangles, so sourceRect
            // equals portFolio (map pixels) and destinationRect equals printLocation (hundredths
            // of an inch); e.g. portFolio (500, 0, 500, 400) gives sourceRect (500, 0, 500, 400).
            float sourceLeft = (float) printLocation.X;
            float sourceTop = (float) printLocation.Y;
            float destinationLeft = (float) portFolio.X;
            float destinationTop = (float) portFolio.Y;

            // Create source rectangle in local pixel.
            RectangleF sourceRect = new RectangleF(destinationLeft, destinationTop,
                portFolio.Width - destinationLeft + portFolio.X, portFolio.Height - destinationTop + portFolio.Y); 

            // Calculate the rect in the real world size (1/100 inch)
            RectangleF destinationRect = new RectangleF(sourceLeft, sourceTop,
                printLocation.Width - sourceLeft + printLocation.X, printLocation.Height - sourceTop + printLocation.Y);   

            // Figure out the size of the Bitmap in total pixels.
            RectangleF realBitmapRect = new RectangleF(0,0,                          
                ConvertDisplayUnitsToPixels(destinationRect.Width, e.Graphics.DpiX),                                  
                ConvertDisplayUnitsToPixels(destinationRect.Height, e.Graphics.DpiY));

            // Full size of the margin on the page.
            float xMargin = ConvertDisplayUnitsToPixels(e.MarginBounds.Width, e.Graphics.DpiX);
            float yMargin = ConvertDisplayUnitsToPixels(e.MarginBounds.Height, e.Graphics.DpiY);

            // Device pixel size of the page tile, e.g. 900 hundredths at 600 dpi is 5400; a tile
            // that truncates to zero is not drawn.
            int width   =(int)(realBitmapRect.Width);
            int height  =(int)(realBitmapRect.Height);
            
            // Margin origin in device pixels, passed to the view state as its drawing offset.
            float xMarginZero = (float)ConvertDisplayUnitsToPixels(e.MarginBounds.X,e.Graphics.DpiX);
            float yMarginZero = (float)ConvertDisplayUnitsToPixels(e.MarginBounds.Y,e.Graphics.DpiY);
            // Map mode renders the chart's source area into a bitmap at device resolution and
            // scales it into the page rectangle; the bitmap is disposed after each page.
            if(width !=0 && height != 0 && mCurrentMap.Checked && mSingleChart != null)
            {
                using (Bitmap chartBitmap = new Bitmap(width, height))
                {
                    mSingleChart.Draw(chartBitmap, portFolio, new Rectangle(new Point(0, 0), new Size(width, height)));
                    e.Graphics.DrawImage(chartBitmap, destinationRect);
                }
            }
            else if(width !=0 && height != 0)
            {
                // The view state draws the source area at device size; the last two arguments
                // scale line work by ceil(dpi / 100), e.g. 600 dpi gives 6 and 150 dpi gives 2.
                object[]                objectsToDraw = GetManagersToDraw();
                mChartPreviewState.Draw(sourceRect,
                    e.Graphics,
                    new Size(width, height),
                    new Point((int) xMarginZero, (int) yMarginZero), 
                    objectsToDraw,
                    (int)Math.Ceiling(e.Graphics.DpiX/100),
                    (int)Math.Ceiling(e.Graphics.DpiY/100));
            } 
                
				// Print "DEMO" when not promo
				if (ProductInfo.IsDemo || ProductInfo.IsTrial)
				{
					// Set demo mode message depending on Demo or Trial
					string ddemoString = string.Empty;
					if (ProductInfo.IsDemo)
					{
						ddemoString = "DEMO";
					}
					else
					{
						ddemoString = "TRIAL";
					}

					// The watermark word is centered in the margin bounds and the caption line
					// placed 5 units below it; e.g. margin width 1000 and text width 400 put the
					// word at X + 300.
					RectangleF drc = e.MarginBounds;
					Brush dbrush  = new SolidBrush(Color.Black);
					StringFormat dstrFormat = new StringFormat();
					dstrFormat.LineAlignment = StringAlignment.Center;
					dstrFormat.Alignment = StringAlignment.Center;
					Font dFont = new Font("Arial", 64f, FontStyle.Bold);
					Font dCaptionFont = new Font("Arial", 24f, FontStyle.Bold);
					string dNSIwebsite = @"www.marinecharts.example";
					SizeF dSize = e.Graphics.MeasureString(ddemoString, dFont, drc.Size);
					PointF dp = new PointF(drc.X + ((drc.Width - dSize.Width) / 2), drc.Y + ((drc.Height - dSize.Height) / 2));
					RectangleF drect = new RectangleF(dp, dSize);
					SizeF dSize2 = e.Graphics.MeasureString(dNSIwebsite, dCaptionFont, drc.Size);
					PointF dp2 = new PointF(drc.X + ((drc.Width - dSize2.Width) / 2), drect.Bottom + 5);
					RectangleF drect2 = new RectangleF(dp2, dSize2);
					e.Graphics.DrawString(ddemoString, dFont, dbrush, drect, dstrFormat);
					e.Graphics.DrawString(dNSIwebsite, dCaptionFont, dbrush, drect2, dstrFormat);
					if (dbrush != null) dbrush.Dispose();
				}					

				// Footer items are drawn at MarginBounds.Bottom, i.e. in the bottom margin just
				// below the map.
				Font printFont = new Font(FontFamily.GenericSansSerif, 10, FontStyle.Bold);
				bool pageOrDateSelected = false;

				//If page number is checked, draw the page numbers
				if (mPageNumbers.Checked)
				{
					
					pageOrDateSelected = true;
					// The total counts excluded pages too, so printing only page 3 of a 4-page
					// grid shows "Page 3 of 4".
					string s = "Page " + (mNextPage + 1) + " of " + mTotalPages;
					SizeF sf = e.Graphics.MeasureString(s, printFont);
					PointF pf = new PointF(e.MarginBounds.Right - sf.Width, e.MarginBounds.Bottom);

					e.Graphics.DrawString(s, printFont, Brushes.Black, pf);
				}

				//If Current date is checked, draw the date stamp.
				if(mCurrentDate.Checked)
				{
					pageOrDateSelected = true;
					string dateTime = mPrintTime.ToString();
					PointF dateTimeLoc = new PointF(e.MarginBounds.Left, e.MarginBounds.Bottom);

					e.Graphics.DrawString(dateTime, printFont, Brushes.Black, dateTimeLoc);
				}

				//If page or date is checked, draw the static textual image.
				if(pageOrDateSelected)
				{
					// Each logo is drawn only if it fits in the left or bottom margin with 10
					// units to spare; the first is vertically centered at half of
					// MarginBounds.Bottom.
					int padding = 10;
					int distanceFromLeftSide = e.MarginBounds.Left - e.PageBounds.Left;
					int distanceFromBottomSide = e.PageBounds.Bottom - e.MarginBounds.Bottom;
					Point bLogoLoc = new Point(e.MarginBounds.Left / 2, e.MarginBounds.Bottom / 2);
					ResourceManager rm = (ResourceManager) ComponentToolbox.GetComponent("ResourceManager");
					string bLogo = "logos.product_printing_text_blank.jpg";
					Image beldeViaLogo = rm.LoadBitmap(bLogo);
					if(beldeViaLogo != null)
					{
						if((distanceFromLeftSide - padding) >= beldeViaLogo.Width)
						{
                            e.Graphics.DrawImage(beldeViaLogo, e.MarginBounds.Left - beldeViaLogo.Width, bLogoLoc.Y - (beldeViaLogo.Height / 2), beldeViaLogo.Width, beldeViaLogo.Height);
						}
					}

					beldeViaLogo = rm.LoadBitmap("logos.alrero_printing_logo.jpg");
					if((distanceFromBottomSide - padding) >= beldeViaLogo.Height)
					{
						// Horizontally centered on the page and drawn at a fixed 184 by 54 size,
						// while the fit test uses the image's own height.
						e.Graphics.DrawImage(beldeViaLogo, (e.PageBounds.Right - e.PageBounds.Left) / 2 - beldeViaLogo.Width / 2, e.MarginBounds.Bottom, 184, 54);
					}
				}

				// Advances past the printed page and any excluded ones before deciding whether
				// another page follows.
				mNextPage ++;
				while (mDontPrint.Contains(mNextPage + 1))
					mNextPage ++;

				// Check if there are more pages to draw.
				if (mNextPage >= mTotalPages) 
				{
					e.HasMorePages = false;

					//reset next page location for next call to print preview
					mFirstPage = true;
					mNextPage = 0;
					mPrintDocument = null;
					return;
				}

				e.HasMorePages = true;			
			}
			catch
			{
				// Any failure on a page ends the run and resets the cursor so the next print or
				// preview starts at page one.
				MessageBox.Show("Your Operating System is not capable of printing at this high quality. If your Image Detail setting is set to 'High', try decreasing it and printing again.", "Print Error");

				//reset next page location for next call to print preview
				mFirstPage = true;
				mNextPage = 0;
				mPrintDocument = null;

				e.HasMorePages = false; 
			}
		}

		public void BeginPrinting(Object sender, PrintEventArgs e) 
		{
			// Forces the next page call to rebuild the grid for the current settings.
			mFirstPage = true;
		}

		public void EndPrinting(object sender, PrintEventArgs e) {}

		private void ChartPrinterForm_Closing (object sender, System.ComponentModel.CancelEventArgs e) 
		{
		}
		#endregion

		#region Properties
		/// <summary>
		/// Built lazily in landscape with margins of 75 left, 50 right, 50 top and 100 bottom
		/// (hundredths of an inch); after page setup it takes its settings from mModifiedDocument.
		/// Each access installs a StandardPrintController, which shows no printing status dialog.
		/// </summary>
		public PrintDocument DefaultPrintDocument
		{
			get
			{
				// creates a doucment with a landscape orientation
				if (mPrintDocument == null)
				{
					if (mModifiedDocument == null)
					{
						mPrintDocument = new PrintDocument();
						Margins mDmargin = new Margins(75, 50, 50, 100);
						mPrintDocument.DefaultPageSettings.Margins = mDmargin;
						mPrintDocument.DefaultPageSettings.Landscape = true;
						mPrintDocument.DocumentName = "Argus Document";
					}
					else
					{
						// Set PageSettings if modified by the user.
						mPrintDocument = new PrintDocument();
						mPrintDocument.DefaultPageSettings = mModifiedDocument.DefaultPageSettings;
						mPrintDocument.PrinterSettings = mModifiedDocument.PrinterSettings;
						
					}
				}
				if (mPrintDocument.DocumentName == null)
				{
					mPrintDocument.DocumentName = "Argus Document";
				}
				mPrintDocument.PrintController = new StandardPrintController();
				return mPrintDocument;
			}
		}
		#endregion
        #region Local GUI setup and event handling to support the print dialog.

        // lays out the visible check boxes in three columns
        private void FormatCheckBoxes(Object sender, EventArgs e)
		{
			// Lays boxes from (10, 65); the column follows the array index: indexes 0, 3, 6, 9 and
			// 1, 4, 7, 10 advance x by one box width, and 2, 5, 8, 11 wrap to the left edge one
			// box height plus 3 lower. A hidden box leaves the position unchanged but still uses
			// up its index.
			Point leftMargin = new Point(10, 65);
			Point fillerPoint = leftMargin;
			int width = mPrintDistance.Width;
			int widthFromBottom = mPrintDistance.Width;

			// For each checkbox you have, lay it out based on the which column it goes in.
			for (int i = 0; i < mScreenObjects.Length; i ++)
			{
				// If the checkbox is to be visible.
				if (mScreenObjects[i].Visible)
				{
					int fillerX = fillerPoint.X;
					int fillerY = fillerPoint.Y;
				
					// Set checkbox location.  
					mScreenObjects[i].Location = fillerPoint;

					if((i + 1) % 3 == 1)
						fillerX += width;
					else if ((i + 1) % 3 == 2)
						fillerX += widthFromBottom;
					else 
					{
						fillerY += mScreenObjects[i].Height + 3;
						fillerX = leftMargin.X;
					}
					fillerPoint = new Point(fillerX, fillerY);
				}
			}
		}  
        #endregion
		#region Conversion functions
		/// <summary>
		/// Hundredths of an inch to pixels, e.g. 850 at 300 dpi gives 2550.
		/// </summary>
		private float ConvertDisplayUnitsToPixels(float hundredthsOfInch, float dpi)
		{
			float inches = (float) hundredthsOfInch / 100;
			return inches * dpi;
		}

		/// <summary>
		/// Pixels to hundredths of an inch, e.g. 2550 at 300 dpi gives 850.
		/// </summary>
		private float ConvertPixelsToDisplayUnits(float pixels, float dpi)
		{
			return pixels * 100 / dpi;
		}
		#endregion

		#region Preview Window Painting

		/// <summary>
		/// Paint handler: builds a preview image, rebuilds the page grid against the page minus
		/// margins, enables or disables the output buttons, may rewrite the range text, then
		/// overlays numbered page outlines.
		/// </summary>
		private void mPreviewPanel_Paint(object sender, PaintEventArgs e)
		{
			try
			{
				// Create a graphics object to paint to.
				Graphics g = null;

				// Save size for future use.
				Size size = mPreviewPanel.Size;
				Size viewSize = mChartPreviewState.Size; 


				// Draw the ViewState
				Bitmap previewBitmap = null;
				// Map mode redraws the whole chart, scaled to best fit, on every paint; nothing is
				// cached.
				if (mCurrentMap.Checked && mSingleChart != null)
				{
					viewSize = mSingleChart.RasterChartInfo.Size;
					mAspectRatio = (double) viewSize.Width / (double) viewSize.Height;
					size = GetBestFit(mPreviewPanel.Size, mAspectRatio);
					previewBitmap = new Bitmap(size.Width, size.Height);
					Rectangle srcRect = new Rectangle(new Point(0, 0), viewSize);
					Rectangle destRect = new Rectangle(new Point(0, 0), size);
					bool ret = mSingleChart.Draw(previewBitmap, srcRect, destRect);
				}
				else
				{
					//Here we draw at 100% scaling.
					mAspectRatio = (double) this.mChartPreviewState.Width / (double) this.mChartPreviewState.Height;
					size = GetBestFit(mPreviewPanel.Size, mAspectRatio);
					
						previewBitmap = new Bitmap(size.Width, size.Height);

					// View mode renders the view once at full size and scales it with bicubic
					// interpolation into mPreviewBitmap; the point array gives the upper-left,
					// upper-right and lower-left corners. It is rebuilt only after
					// RefreshPreviewPanel clears it.
					if (mPreviewBitmap == null)
					{
						// This is a lot faster than drawing to the screen directly
						Bitmap tempBitmap = new Bitmap(this.mChartPreviewState.Size.Width, this.mChartPreviewState.Size.Height);

						GetManagersToDraw();
						mChartPreviewState.Draw(new Rectangle(new Point(0,0),this.mChartPreviewState.Size), tempBitmap,GetManagersToDraw(),1, 1);
						mPreviewBitmap = new Bitmap(size.Width,size.Height);
						Graphics gg = Graphics.FromImage(mPreviewBitmap);
						gg.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
						gg.DrawImage(tempBitmap, new Point[] {new Point(0,0),new Point(size.Width,0),new Point(0,size.Height)});
						tempBitmap.Dispose();
						gg.Dispose();
					}
				}
				

				g = Graphics.FromImage(previewBitmap);
				Rectangle rect = new Rectangle(new Point(0,0), size);
				// The cached image is copied into a fresh bitmap, so page outlines never draw onto
				// the cache.
				if (!mCurrentMap.Checked || mSingleChart == null)
					g.DrawImage(mPreviewBitmap, rect);

				PrintDocument pd = DefaultPrintDocument;

				PageSettings pSettings = pd.DefaultPageSettings;
				// Printable area is page bounds minus margins in hundredths of an inch; a
				// landscape 1100 by 850 page with the default margins gives 975 by 700.
				Rectangle printableArea = pSettings.Bounds;
				printableArea.Width -= DefaultPrintDocument.DefaultPageSettings.Margins.Left;
				printableArea.Width -= DefaultPrintDocument.DefaultPageSettings.Margins.Right;
				printableArea.Height -= DefaultPrintDocument.DefaultPageSettings.Margins.Top;
				printableArea.Height -= DefaultPrintDocument.DefaultPageSettings.Margins.Bottom;
				// The grid and mTotalPages are rebuilt on each paint, so mDontPrint may hold
				// numbers above the new total.
				SplitViewState(viewSize, printableArea);
				
				// Every page excluded leaves nothing to output, so the three output buttons are
				// disabled.
				if (mDontPrint.Count == mTotalPages)
				{
					mPrintPreview.Enabled = false;
					mPrint.Enabled = false;
					mPrintToFile.Enabled = false;
				}
				else
				{
					mPrintPreview.Enabled = true;
					mPrint.Enabled = true;
					mPrintToFile.Enabled = true;
				}

				// Rewrites the Specific Pages text from mDontPrint, compressing runs into ranges.
				// With 6 pages and {3, 4} excluded: 1 appends "1", page 3 closes the run with
				// "-2,", 5 appends "5", and 6, being last, appends "-6", giving "1-2,5-6".
				if(mPageText.Checked)
				{
					char[] range = new char[]{','};

					if(previewClicked)
					{
						StringBuilder text = new StringBuilder();
						bool leftBracket = false;
						bool trueBracket = false;
						for(int i = 1; i <= mPreviewArray.Length; i ++)
						{
							if(!mDontPrint.Contains(i))
							{
								leftBracket = trueBracket;
								if(!leftBracket)
									text.Append(i);
								else if(i == mPreviewArray.Length)
									text.Append("-").Append(i);

								trueBracket = true;
							}
							else
							{
								if(leftBracket)
								{
									text.Append("-").Append(i - 1).Append(",");
									leftBracket = false;
								}
								else if(trueBracket)
									text.Append(",");

								trueBracket = false;
							}
						}

						string sentence = text.ToString();
						// A trailing comma appears when the last pages are excluded, e.g. 6 pages
						// with {6} excluded builds "1-5," and trims it to "1-5".
						if(sentence.EndsWith(","))
							sentence = sentence.TrimEnd(range);
					
						mRangeText.Text = sentence;
						previewClicked = false;
					}
				}

				// Color used for the page outlines and numbers.
                Color penColor = Color.Magenta;
                Pen boxPen = new Pen(penColor, 3);
				boxPen.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDotDot;
				
				Brush printBrush = null;
				Font numberFont = null;

				// This occasionally won't work without a try-catch block.
				Brush definitelyWontPrintBrush = null;
				
				try
				{
					// Translucent gray (alpha 200) shades excluded pages.
					definitelyWontPrintBrush = new SolidBrush(Color.FromArgb(200, Color.DarkGray));
					
					ControlFP.controlFP();
					printBrush = new SolidBrush(penColor);
					numberFont = new Font("Arial", 14, FontStyle.Bold);
				}
				catch
				{
				}

				// Draws all of the rectangle on the preview, with numbers on them.
				for(int i = 0; i < mPreviewArray.Length; i ++)
				{
					// Excluded pages are shaded and crossed by two red diagonals.
					if(mDontPrint.Contains(i + 1))
					{
						g.FillRectangle(definitelyWontPrintBrush, mPreviewArray[i]);

						Point start = new Point(mPreviewArray[i].Left + mPreviewArray[i].Width, mPreviewArray[i].Top + mPreviewArray[i].Height);
						Point end = new Point(mPreviewArray[i].Left, mPreviewArray[i].Top + mPreviewArray[i].Height);
						Point start2 = new Point(mPreviewArray[i].Left + mPreviewArray[i].Width, mPreviewArray[i].Top);
						g.DrawLine(Pens.Red, mPreviewArray[i].Location, start);
						g.DrawLine(Pens.Red, start2, end);
					}

					g.DrawRectangle(boxPen, mPreviewArray[i]);
					RectangleF rectangle = new RectangleF(mPreviewArray[i].X, mPreviewArray[i].Y, mPreviewArray[i].Width, mPreviewArray[i].Height);
					
					try
					{
						// Page numbers are one-based and drawn at the tile's top-left corner.
						g.DrawString((i + 1).ToString(), numberFont, printBrush, rectangle);
					}
					catch{}
				}
				e.Graphics.DrawImage(previewBitmap, rect); 
				g.Dispose();
				if(definitelyWontPrintBrush != null) definitelyWontPrintBrush.Dispose();
				if(printBrush != null) printBrush.Dispose();
				
			}
			catch(Exception x)
			{
				// On failure the panel is hidden, so later paints do not raise the message again.
				ErrorLog.Add(x, "ChartPrinterForm.mPreviewPanel_Paint");
				MessageBox.Show("Argus experienced an error in drawing to the preview pane. This, however, should not affect Printing or Print Preview", "Error Drawing Preview");
				mPreviewPanel.Hide();
			}
		}
		#endregion

		#region Setup of view to get the printed view desired.
		/// <summary>
		/// Chooses how many source pixels fit on one page and fills the three rectangle arrays.
		/// Adjust To treats a hundredth of an inch as one source pixel at 100%: width 975 at 50%
		/// gives 1950 by 1400 pixels per page, scale 0.5, and a 4000 by 3000 source needs 3 by 3 =
		/// 9 pages.
		/// </summary>
		private void SplitViewState(Size srcSize, Rectangle pageRect)
		{
			Rectangle printableAreaLocation = pageRect;
			mAspectRatio = (double) srcSize.Width / (double) srcSize.Height;
			double printableRatio = (double) printableAreaLocation.Width / (double) printableAreaLocation.Height;

			int nrows;
			int ncols;
			int chosenWidth, chosenHeight;
			double scale;
			if(this.mAdjustScale.Checked)
			{
				chosenWidth = (int) (ConvertDisplayUnitsToPixels(printableAreaLocation.Width, 100.0f) /
                    (float)((double)this.mScalePercent.Value / 100.0));
				chosenHeight = (int) Math.Round(chosenWidth / printableRatio);
				scale = (double) printableAreaLocation.Width / (double) chosenWidth;
				ncols = (int) Math.Ceiling((double) srcSize.Width / (double) chosenWidth);
				nrows = (int) Math.Ceiling((double) srcSize.Height / (double) chosenHeight);
				mTotalPages = ncols * nrows;
			}
			else
			{
				// Fit To: e.g. 2 pages wide by 1 high on 975 by 700 gives 1950 by 700; a 4000 by
				// 3000 source best-fits to 933 by 700, so one page. Width did not bind, so
				// chosenHeight is 3000, chosenWidth round(3000 x 975 / 700) = 4179 and scale is
				// about 0.233.
				Size size = new Size((int) this.mPagesWide.Value * printableAreaLocation.Width,
					(int) this.mPagesHigh.Value * printableAreaLocation.Height);

				Size bestFitSize = GetBestFit(size, mAspectRatio);

				ncols = (int) Math.Ceiling((double) bestFitSize.Width / (double) printableAreaLocation.Width);
				nrows = (int) Math.Ceiling((double) bestFitSize.Height / (double) printableAreaLocation.Height);
				mTotalPages = ncols * nrows;

				if(size.Width == bestFitSize.Width)
				{
					chosenWidth = (int) Math.Ceiling((double) ( (float) srcSize.Width / (float) ncols));
					chosenHeight = (int) Math.Round(chosenWidth / printableRatio);
				}
				else
				{
					chosenHeight = (int) Math.Ceiling((double) ( (float) srcSize.Height / (float) nrows));
					chosenWidth = (int) Math.Round(chosenHeight * printableRatio);
				}

				scale = (double) printableAreaLocation.Width / (double) chosenWidth;
			}

			// Same ratio as fitting the source into the panel, e.g. a 344 by 176 panel and 4000 by
			// 3000 source gives min(0.086, 0.0587).
			double previewScale = Math.Min((double) mPreviewPanel.Width / (double) srcSize.Width, (double) mPreviewPanel.Height / (double) srcSize.Height);

			mSourceArray = new Rectangle[mTotalPages];
			mPageArray = new Rectangle[mTotalPages];
			mPreviewArray = new Rectangle[mTotalPages];

			Size previewSize = mPreviewPanel.Size;
			for(int irow = 0; irow < nrows; irow++)
			{
				for(int icol = 0; icol < ncols; icol++)
				{
					int srcx = icol * chosenWidth;
					int	srcy = irow * chosenHeight;

					int maxx = chosenWidth * (icol + 1);
					int maxy = chosenHeight * (irow + 1);
					
					// Shrinks the last column or row to what remains: chosenWidth 1950 on a
					// 4000-wide source gives 1950, 1950, then 1950 - 5850 % 4000 = 100.
					int width = Math.Min(chosenWidth - maxx % Math.Min(srcSize.Width, maxx), srcSize.Width);
					int height = Math.Min(chosenHeight - maxy % Math.Min(srcSize.Height, maxy), srcSize.Height);
					
					mSourceArray[irow * ncols + icol] = new Rectangle(srcx, srcy, width, height);
					// Every page rectangle starts at the page origin; only its size varies, e.g. a
					// 100-pixel tile at scale 0.5 is 50 wide.
					mPageArray[irow * ncols + icol] = new Rectangle(pageRect.X, pageRect.Y , (int) Math.Round(width * scale), (int) Math.Round(height * scale));
					mPreviewArray[irow * ncols + icol] = new Rectangle((int) Math.Round(srcx * previewScale), (int) Math.Round(srcy * previewScale), (int) Math.Round(width * previewScale), (int) Math.Round(height * previewScale));
				}
			}
		}
		#endregion

		#region Size computations.
		/// <summary>
		/// Largest size with the given width/height ratio that fits in the bound; 344 by 176 at
		/// ratio 1.333 gives height 258, too tall, so 235 by 176.
		/// </summary>
		Size GetBestFit(Size bound, double aspectRatio)
		{
			// Check if aspect ratio suggests that a different width should be used.
			double suggestedHeight = (double) bound.Width / aspectRatio;
			double suggestedWidth = (double) bound.Width;
			if(suggestedHeight > bound.Height)
			{
				suggestedHeight = bound.Height;
				suggestedWidth = suggestedHeight * aspectRatio;
			}

			// Round each size.
			int intRoundHeight = (int) Math.Round(suggestedHeight);
			int intRoundWidth = (int) Math.Round(suggestedWidth);

			// Make a size out of it.
			Size size = new Size(intRoundWidth, intRoundHeight);
			return size;
		}
		#endregion

		#region Event handlers for print to file(s)

		private void mCurrentView_CheckedChanged(object sender, System.EventArgs e)
		{
			// Leaving Current View saves and clears the content boxes; returning restores them.
			// The full refresh redraws the preview for the new mode.
			this.ToggleScreenObjects(this.mCurrentView.Checked);
			RefreshPreviewPanel();
		}

		// Saves each page selected for printing as an image file at the chosen dpi.
		private void PrintToFile_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog sfd       = new SaveFileDialog();
			sfd.OverwritePrompt      = true;
			sfd.Title                = "Print To File";
			sfd.AddExtension         = true;
			sfd.DefaultExt           = ".jpg";
			sfd.Filter               = "JPEG Images (*.jpg)|*.jpg|Bitmap Images (*.bmp)|*.bmp|TIFF Images (*.tiff)|*.tif|PNG Images (*.png)|*.png";
			sfd.FilterIndex          = 1;
			sfd.ValidateNames        = true;
			DialogResult dlgRes      = sfd.ShowDialog();

			if (dlgRes != DialogResult.OK) 
			{
				return;
			}
			
			this.Cursor          = Cursors.WaitCursor;

			// The name is split at its last period, e.g. "chart.jpg" gives "chart" and ".jpg"; the
			// page suffix goes between them.
			int periodLocation   = sfd.FileName.LastIndexOf(".");
			string extension     = sfd.FileName.Substring(periodLocation, sfd.FileName.Length - periodLocation);
			string mainName      = sfd.FileName.Substring(0, periodLocation);

			ImageFormat[] formatArray = new ImageFormat[]{ImageFormat.Jpeg, ImageFormat.Bmp, ImageFormat.Tiff, ImageFormat.Png};
			// Filter indexes 1 to 4 match the order of formatArray.
			ImageFormat format        = formatArray[sfd.FilterIndex - 1];
			try
			{
				int[] dpi      = new int[]{100, 200, 300};
				int quality    = dpi[mQualitySlider.Value];

				// Shares the first-page flag with printing and leaves it false, so later exports
				// reuse this grid until BeginPrinting or a completed print resets it.
				if(mFirstPage)
				{
					mFirstPage   = false;
					mPrintTime   = ((TimeManager) ComponentToolbox.GetComponent("TimeManager")).LocalCurrentTime;
					Size mapSize = mChartPreviewState.Size;

					if (mCurrentMap.Checked && mSingleChart != null)
					{
						mapSize = mSingleChart.RasterChartInfo.Size;
					}
					
					Rectangle pageArea = DefaultPrintDocument.DefaultPageSettings.Bounds;
					pageArea.Width    -= DefaultPrintDocument.DefaultPageSettings.Margins.Left;
					pageArea.Width    -= DefaultPrintDocument.DefaultPageSettings.Margins.Right;
					pageArea.Height   -= DefaultPrintDocument.DefaultPageSettings.Margins.Top;
					pageArea.Height   -= DefaultPrintDocument.DefaultPageSettings.Margins.Bottom;

					SplitViewState(mapSize, pageArea);
				}

				// Files are named by zero-based grid index and the count of included pages: 4
				// pages with page 2 excluded give _p0of3, _p2of3 and _p3of3.
				int totalPages       = this.mTotalPages - this.mDontPrint.Count;
				Bitmap bitmap        = null;

				for(int i = 0; i < mTotalPages; i ++)
				{
					if(!mDontPrint.Contains(i + 1))
					{
						Rectangle sourceArea = mSourceArray[i];
						Rectangle destArea = mPageArray[i];
						Size destSize = destArea.Size;
						// Page size in pixels at the chosen dpi, e.g. 975 hundredths at 200 dpi is
						// 1950.
						destSize.Width = (int) ConvertDisplayUnitsToPixels(destArea.Width, quality);
						destSize.Height = (int) ConvertDisplayUnitsToPixels(destArea.Height, quality);
						
						if (bitmap != null)
							bitmap.Dispose();
						bitmap = new Bitmap(destSize.Width, destSize.Height);
						// Map mode draws the chart area; otherwise the view state draws with line
						// scale quality / 100, i.e. 1, 2 or 3.
						if (mCurrentMap.Checked && mSingleChart != null)
						{
							// Draw map as image if in Map mode
							Rectangle destRect = new Rectangle(new Point(0, 0), destSize);
							bool ret = mSingleChart.Draw(bitmap, sourceArea, destRect);
						}
						else
						{
							// Draw view state if NOT in Map mode
							mChartPreviewState.Draw(sourceArea, bitmap, GetManagersToDraw(), quality / 100, quality / 100);
						}
						bitmap.Save(mainName + "_p" + i + "of" + totalPages + extension, format);	
					}
				}
				bitmap.Dispose();
			}
			catch
			{
				this.Cursor = Cursors.Default;
				MessageBox.Show("To perform this printer-related task, you need to install a printer first.", "Printer Error");
			}
			
			this.Cursor = Cursors.Default;
		}
		#endregion

		#region Private functions for dealing with printing
		/// <summary>
		/// Adds the page to the exclusions or, if already there, removes it.
		/// </summary>
		private void TogglePage(int pageNumber)
		{
			if(!mDontPrint.Contains(pageNumber))
				mDontPrint.Add(pageNumber);
			else
				mDontPrint.Remove(pageNumber);
		}

		/// <summary>
		/// Disabling saves each box's state before clearing it; enabling restores the saved states.
		/// Setting Checked here raises no Click, so the caller refreshes the preview itself.
		/// </summary>
		private void ToggleScreenObjects(bool enabled)
		{
			for(int i = 0; i < mScreenObjects.Length; i ++)
			{
				if(enabled)
				{
					mScreenObjects[i].Enabled = enabled;
					mScreenObjects[i].Checked = mPreviousScreenObjects[i];
				}
				else
				{
					mPreviousScreenObjects[i] = mScreenObjects[i].Checked;
					mScreenObjects[i].Checked = false;
					mScreenObjects[i].Enabled = enabled;
				}
			}

			this.Invalidate();
		}

		/// <summary>
		/// Turns off shared antialiasing during printing and restores it in finally; the form's
		/// DialogResult is set only when the printer reports OK, which closes the form if it was
		/// shown with ShowDialog.
		/// </summary>
		public void Print(Printer printer)
		{
         bool antialiasingSetting = AlreRo.Common.Fundamental.Drawing.Graphics.Antialiasing;
          DialogResult result = DialogResult.None;
         try
			{
                AlreRo.Common.Fundamental.Drawing.Graphics.Antialiasing = false;
				PrintDocument pd = DefaultPrintDocument;
				
				// Print on it
                result = printer.Print(this, pd);
			}
			catch(Exception except)
			{
                DialogResult res = MessageBox.Show("Printer not properly configured, please verify your settings are correct." +
                    "Error:\n" + except.Message, "Printer Error");
			}
            finally
            {
                AlreRo.Common.Fundamental.Drawing.Graphics.Antialiasing = antialiasingSetting;
                if (result == DialogResult.OK)
                    this.DialogResult = result;

            }
		}

		/// <summary>
		/// Same antialiasing save and restore as Print, around the preview.
		/// </summary>
		public void PrintPreview(Printer printer)
		{
              bool antialiasingSetting = AlreRo.Common.Fundamental.Drawing.Graphics.Antialiasing;
                try
                {
             AlreRo.Common.Fundamental.Drawing.Graphics.Antialiasing = false;
			PrintDocument pd = DefaultPrintDocument;
			printer.PrintPreview(this, pd);
		}
			catch(Exception except)
			{
				DialogResult res = MessageBox.Show("Printer not properly configured, please verify your settings are correct." +
                    "Error:\n" + except.Message, "Print Preview Error");
			}
            finally
            {
                AlreRo.Common.Fundamental.Drawing.Graphics.Antialiasing = antialiasingSetting;
			}
		}

		public void PageSetup(Printer printer)
		{
			// The settings chosen are kept in mModifiedDocument so documents rebuilt after a print
			// run start from them; the repaint recomputes the grid for the new page size.
			bool set = printer.PageSetup(this, DefaultPrintDocument);	
			mModifiedDocument = mPrintDocument;
			mPreviewPanel.Invalidate();
		}

		#region Button click events.
		private void mPrintPreview_Click(object sender, EventArgs e)
		{
			PrintPreview(mPrinter);
		}

		private void mPrint_Click(object sender, System.EventArgs e)
		{
			this.Print(mPrinter);
		}

		private void mPageSetup_Click(object sender, System.EventArgs e)
		{
			this.PageSetup(mPrinter);
		}
		#endregion

		#region Control event handlers.

		private void mFitTo_CheckedChanged(object sender, System.EventArgs e)
		{
			// Fit To and Adjust To are a radio pair; each handler enables the inputs that belong
			// to its option.
			this.mScalePercent.Enabled = !mFitTo.Checked;
			
			this.mPreviewPanel.Invalidate();
		}

		private void mAdjustScale_CheckedChanged(object sender, System.EventArgs e)
		{
			this.mPagesWide.Enabled = !mAdjustScale.Checked;
			this.mPagesHigh.Enabled = this.mPagesWide.Enabled;
			
			this.mPreviewPanel.Invalidate();
		}


		private void RefreshPreviewPanel()
		{
			// Clearing the cache forces a full re-render; a plain Invalidate reuses it.
			mPreviewBitmap = null;
			mPreviewPanel.Invalidate();
		}

		// When you change pages wide, you change the same thing.
		private void mPagesWide_ValueChanged(object sender, System.EventArgs e)
		{
			// Page count changes the grid, so the range text is rebuilt on the next paint if
			// Specific Pages is selected.
			previewClicked = true;
			this.mPreviewPanel.Invalidate();
		}

		// When you change pages high, you change the same thing.
		private void mPagesHigh_ValueChanged(object sender, System.EventArgs e)
		{
			previewClicked = true;
			this.mPreviewPanel.Invalidate();
		}

		// When you change the scale percent, all the data changes.
		private void mScalePercent_ValueChanged(object sender, System.EventArgs e)
		{
			previewClicked = true;
			RefreshPreviewPanel();
		}

		// Used for the check box activity.
		// All check boxes have the same effect: clears the view and updates.
		private void Refresh(object sender, System.EventArgs e)
		{
			RefreshPreviewPanel();
		}

		private void ButtonTimer_Tick(object sender, EventArgs e)
		{
			//The idea behind the timer is that in windows 95, 98, and Me, the console buttons flicker when an item's paint method is called.
			//This timer will delay the call to paint the preview window until 1 second has elapsed which will reduce the flicker greatly
			RefreshPreviewPanel();

			// Disabled after the first tick so the refresh runs only once.
			mTimer.Enabled = false;
		}
		#endregion

		#region Preview pane event handlers

		private void mPreviewPanel_Paint(object sender, MouseEventArgs e)
		{
			// Mouse overload: the preview image is drawn at the panel origin, so click coordinates
			// match mPreviewArray directly.
			previewClicked = true;

			// Toggles the page where you clicked.
			for(int i = 0; i < mPreviewArray.Length; i ++)
			{
				if(mPreviewArray[i].Contains(e.X, e.Y))
				{
					TogglePage(i + 1);
					// Set in code, so mPageText's Click does not fire and the text is not
					// reapplied; the other range options' handlers act only when checked.
					mPageText.Checked = true;

					// Break out since we found our page.
					break;
				}
			}

			this.mPreviewPanel.Invalidate();
		}

		// Ensures the text box has only numbers, spaces, hyphens and commas
		private void mRangetext_Changed(object sender, System.EventArgs e)
		{
			// Typing takes over from clicks, so the next paint does not overwrite the text.
			previewClicked = false;

			mPageText.Checked = true;
			char[] range = mRangeText.Text.ToCharArray();
			StringBuilder final = new StringBuilder();

			bool OkSoFar = false;
			foreach(char c in range)
			{
				// The flag is reset after every character, so each one is judged alone; each
				// rejected character is dropped with its own message.
				OkSoFar |= (c == ',' || c == '-' || c == ' ' || char.IsNumber(c));
				// Ok characters are these only: a space, digits, a '-' or a ','.

				if(OkSoFar)
					final.Append(c);
				else
				{
					DialogResult dlgRes = MessageBox.Show("Invalid character in printing range. Must only contain numbers, commas and hyphens", "Invalid Character");
				}

				OkSoFar = false;
			}

			mRangeText.Text = final.ToString();
		}

		// Applies the typed page list when the option is clicked.
		private void mPageText_Click(object sender, System.EventArgs e)
		{
			mRangeText_Leave(sender, e);
		}

		// Binds the Enter key to calling the Leave event this function makes, in the TextBox.
		private void mRangeText_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Return)
			{
				this.mRangeText_Leave(sender, e);
			}
		}

		// Grabs the text box data set in and grabs it output as pages set to print.
		private void mRangeText_Leave(object sender, System.EventArgs e)
		{
			char[] commaSep = new char[]{','};
			char[] hyphenSep = new char[]{'-'};
			// Spaces are removed first; an empty result excludes every page.
			string text = mRangeText.Text.Replace(" ", "");

			// Excludes all pages if empty.
			if(text == "")
			{
				mDontPrint = new ArrayList();
				for(int i = 1; i <= mTotalPages; i ++)
					mDontPrint.Add(i);

				mPreviewPanel.Invalidate();
				return;
			}

			// First tokenizes at commas like this: "1, 2-6, 7, 8-10" -> {1}, {2-6}, {7}, {8-10}
			string[] me = text.Split(commaSep);
			
			// Then we want to rip apart the "2-6" and "8-10" type expressions into their own things.

			string[] subs;                     // Now tokenized at hypens like this: {2,6}
			int pageNum;				       // The page number we're parsing.
			int pageNum2;                      // The second page number.

			ArrayList somePages = new ArrayList(); // We're going to use these pages.
			mDontPrint = new ArrayList();      // Recreate the don't print arraylist anew.
			// "1-3,7" with 8 pages includes 1, 2, 3 and 7 and excludes {4, 5, 6, 8}. A reversed
			// range like "5-2" is swapped to 2..5, and "1-2-3" uses only its first two numbers.
			foreach(string now in me)
			{
				if(now.IndexOfAny(hyphenSep, 0) > -1)
				{
					subs = now.Split(hyphenSep);

					try
					{
						pageNum = int.Parse(subs[0]);
						pageNum2 = int.Parse(subs[1]);
					}
					catch(Exception)
					{
						DialogResult myDlgRes = MessageBox.Show("Invalid format in printing range.", "Invalid Format");
						// Stops at the first bad range; pages gathered so far still apply and
						// later tokens are ignored.
						break;
					}

					if(pageNum > pageNum2)
					{
						int temp = pageNum;
						pageNum = pageNum2;
						pageNum2 = temp;
					}

					for(; pageNum <= pageNum2;)
						somePages.Add(pageNum++);

				}
				else
				{
					int singlePage;
					// Single tokens that do not parse are skipped silently.
					if (int.TryParse(now, out singlePage))
						somePages.Add(singlePage);
				}
			}

			// Now we have an arraylist of all the pages we want to use, and a blank sheet of all
			// of them in mDontPrint. So for every page that we don't want to print, we remove it from the won't print page.
			for(int i = 1; i <= mTotalPages; i ++)
			{
				// Numbers above mTotalPages in the text are ignored here.
				if(!somePages.Contains(i))
					mDontPrint.Add(i);
			}

			// Invalidates the panel, to show our wonderous work.
			RefreshPreviewPanel();
		}

		private void mAllPages_Changed(object sender, System.EventArgs e)
		{
			if(mAllPages.Checked)
			{
				// Clears exclusions for pages 1 to N; numbers above N, left from an older grid,
				// stay.
				for(int i = 1; i <= mTotalPages; i ++)
					mDontPrint.Remove(i);
		
				this.RefreshPreviewPanel();
			}
		}

		private void mPageRange_Changed(object sender, System.EventArgs e)
		{
			if(mPageRange.Checked)
			{
				// Inclusive range: from 2 to 4 of 6 pages excludes {1, 5, 6}.
				this.mDontPrint = new ArrayList();

				for(int i = 1; i <= mTotalPages; i ++)
				{
					if((decimal) i < mFromPage.Value || (decimal) i > mToPage.Value)
						mDontPrint.Add(i);
				}

				RefreshPreviewPanel();
			}
		}

		private void mFromTo_Change(object sender, System.EventArgs e)
		{
			bool checkd = mPageRange.Checked;
			// Each bound limits the other so From never exceeds To, and To never exceeds the page
			// count.
			mFromPage.Maximum = mToPage.Value;
			mToPage.Minimum = mFromPage.Value;
			mToPage.Maximum = (decimal) mTotalPages;

			if(!checkd)
			{
				// Checking the option fires mPageRange_Changed, which rebuilds the exclusions, so
				// this handler returns.
				mPageRange.Checked = true;
				return;
			}

			mDontPrint = new ArrayList();
			for(int i = 1; i <= mTotalPages; i ++)
			{
				if((decimal) i < mFromPage.Value || (decimal) i > mToPage.Value)
					mDontPrint.Add(i);
			}

			RefreshPreviewPanel();
		}

		private void mInvertSelection_Click(object sender, System.EventArgs e)
		{
			this.mPageText.Checked = true;
			
			// Flips pages 1 to N; previewClicked makes the next paint rewrite the range text to
			// match.
			for(int i = 1; i <= mTotalPages; i ++)
			{
				if(mDontPrint.Contains(i))
					mDontPrint.Remove(i);
				else
					mDontPrint.Add(i);
			}

			previewClicked = true;
			mPreviewPanel.Invalidate();
		}
		#endregion

		/// <summary>
		/// Panel with double buffering and full user painting, which reduces flicker while pages
		/// are toggled and redrawn.
		/// </summary>
		private class PreviewPanel : Panel
		{
			public PreviewPanel() : base()
			{
				this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
				this.SetStyle(ControlStyles.DoubleBuffer, true);
				this.SetStyle(ControlStyles.UserPaint, true);
			}
		}
		#endregion
		#endregion


	}
}
