/*
 * Drives the chart views through their bound actions. The constructor builds a primary and a
 * secondary view of 400 by 300 pixels, opens the three databases in a temp folder, registers the
 * view, map, marker, navigation, dead-reckoning and playback managers in ComponentToolbox, loads
 * the action binders and centres the primary view on 47.6, -122.3. Tests run actions by name
 * through Run, which honours Enabled, then check the view state, marks or navigation that changed.
 * Dialog subclasses reach protected controls to type text and press buttons. Further cases check
 * Coordinate's parsing, formatting, bearing, distance and its pixel conversion in a rotated view.
 */
using System;
using System.Drawing;
using System.IO;
using AlreRo.Common.Fundamental.Database;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Interactive.Dialogs;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Interactive.Mapping;
using AlreRo.Common.Interactive.Mapping.Distance;
using AlreRo.Common.Interactive.Mapping.View;
using AlreRo.Common.Interactive.Mapping.Zoom;
using AlreRo.Common.Interactive.Navigation;
using AlreRo.Common.Interactive.Objects;
using AlreRo.Common.Modeling.Mapping.View;
using AlreRo.Common.Modeling.Orienteering;
using AlreRo.Products.MapCruiser.Views.Mapping;
using Xunit;

namespace AlreRo.Tests
{
	/// <summary>
	/// The chart views and the map actions, with the managers registered as StartupManager does.
	/// </summary>
	public class MapTests : IDisposable
	{
		private readonly ViewManager mViews;
		private readonly MapView mPrimary, mSecondary;
		private readonly string mDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		private readonly DatabaseManager mDatabases;
		private readonly MarkerManager mMarkers;
		/// <summary>
		/// Created with the class; the constructor links the real-time controller to dead reckoning
		/// and playback's controller to navigation.
		/// </summary>
		private readonly NavigationControllerManager mNavigation = new NavigationControllerManager();
		private readonly DeadReckoningManager mDeadReckoning = new DeadReckoningManager();
		private readonly PlaybackManager mPlayback = new PlaybackManager();

		public MapTests()
		{
			// Both views start on the Default source, so their first view state is
			// DefaultViewState; switching the primary source later swaps in the ZenriTix chart
			// state.
			ApplicationManager.PrimaryDataSource = "Default";
			ApplicationManager.SecondaryDataSource = "Default";
			MapManager mapManager = new MapManager();
			mViews = new ViewManager(mapManager);
			// Both views are Primary instances, told apart by the flag. Their 400 by 300 size
			// fixes the pixel geometry the tests use, e.g. x 400 is the right edge and x 500 lies
			// outside.
			mPrimary = new Primary(true, mViews) { Size = new Size(400, 300) };
			mSecondary = new Primary(false, mViews) { Size = new Size(400, 300) };
			mViews.SetMapViews(mPrimary, mSecondary);
			// Registered once it has its views: other classes' toolbars ask it for the focused view.
			ComponentToolbox.RegisterComponent("ViewManager", mViews);
			ComponentToolbox.RegisterComponent("MapManager", mapManager);
			// The object manager is given both views and must be set after SetMapViews so that the
			// views exist.
			mViews.ObjectManager = new ObjectManager(mViews, mPrimary, mSecondary);
			mDatabases = new DatabaseManager(Path.Combine(mDir, "Argus.nsd"), Path.Combine(mDir, "Charts.nsd"), Path.Combine(mDir, "Tracks.nsd"));
			mDatabases.Open();
			mMarkers = new MarkerManager(mDatabases.Primary, new NumberServer(mDatabases.Primary));
			ComponentToolbox.RegisterComponent("MarkerManager", mMarkers);
			// The marker manager and the four tool managers (range circles, straight lines, select
			// box, zoom box) join the object manager, so that the view actions reach their
			// objects.
			foreach (ProjectedShapeManager manager in new ProjectedShapeManager[] { mMarkers, RangeCircleManager.Instance,
				StraightLineDistanceManager.Instance, SelectBoxManager.Instance, ZoomBoxManager.Instance })
				mViews.ObjectManager.Add(manager);
			ComponentToolbox.RegisterComponent("NavigationControllerManager", mNavigation);
			// Dead reckoning drives the real-time controller, which MoveBoatCenterScreen moves
			// while dead reckoning is active.
			mDeadReckoning.NavigationController = mNavigation.RealTimeNavigationController;
			ComponentToolbox.RegisterComponent("DeadReckoningManager", mDeadReckoning);
			ComponentToolbox.RegisterComponent("PlaybackManager", mPlayback);
			mNavigation.Initialize(mNavigation.RealTimeNavigationController, mPlayback.NavigationController);
			mViews.Initialize();
			// Loads the binders of the view manager's assembly, which hold the Action.* names that
			// Run looks up.
			Binder.AddBinders(new[] { typeof(ViewManager).Assembly });
			// Every test starts from this centre; the select, move-boat and distance tests rely on
			// it.
			mPrimary.ViewState.CenterCoordinate = new Coordinate(47.6, -122.3);
		}

		public void Dispose()
		{
			// PrimaryDataSource is static and some tests change it, so it is reset for the next
			// test class.
			ApplicationManager.PrimaryDataSource = "Default";
			mPrimary.Dispose();
			mSecondary.Dispose();
			mDatabases.Close();
			Directory.Delete(mDir, true);
		}

		/// <summary>
		/// Runs an action only when it is enabled, so a disabled action gives false. x and y go
		/// into the event args as the mouse position, e.g. 400,150 for MoveBoatHere.
		/// </summary>
		private static bool Run(string name, int x = 0, int y = 0)
		{
			IAction action = Binder.GetAction(name);
			return action.Enabled && action.Execute(null, new ActionEventArgs(x, y, null));
		}

		private Marker AddMark(double lat, double lon)
		{
			Marker m = new Marker { Name = "m", Coordinate = new Coordinate(lat, lon) };
			mMarkers.Add(m);
			return m;
		}

		[Fact]
		public void ZoomAndPanKeys_MoveTheFocusedView_AndTheEngineDrawsIt()
		{
			IViewState state = mPrimary.ViewState;
			double mpp = state.MetersPerPixel;
			Assert.True(Run("Action.ZoomIn"));
			// ZoomIn divides metres per pixel by ZoomStep raised to the power 1.25.
			Assert.Equal(mpp / Math.Pow(ViewState.ZoomStep, 1.25), state.MetersPerPixel, 9);
			// PanRight moves east only: the latitude stays 47.6 while the longitude grows.
			Assert.True(Run("Action.Keys.PanRight"));
			Assert.Equal(47.6, state.CenterCoordinate.LatitudeD, 6);
			Assert.True(state.CenterCoordinate.LongitudeD > -122.3);

			// The toggle replaces the focused view's state with the ZenriTix chart state, which
			// keeps the centre.
			Assert.True(Run("Action.ToggleDataSource"));
			ZenriTixViewState chart = Assert.IsType<ZenriTixViewState>(mPrimary.ViewState);
			Assert.Equal("ZenriTixMax", ApplicationManager.PrimaryDataSource);
			Assert.Equal(state.CenterCoordinate.LongitudeD, chart.CenterCoordinate.LongitudeD, 9);
			Assert.True(Binder.GetAction("Action.ActivateZenriTixDataSource").On);
			// The chart control counts its redraws. ZoomOut10 must redraw exactly once, leaving
			// the engine's scale and latitude equal to the view state's.
			ChartEngine.GeoControl engine = (ChartEngine.GeoControl)chart.Control;
			int redraws = engine.Redraws;
			Assert.True(Run("Action.Keys.ZoomOut10"));
			Assert.Equal(redraws + 1, engine.Redraws);
			Assert.Equal(chart.Scale, engine.Scale, 6);
			Assert.Equal(47.6, engine.Latitude, 6);
			// A position fix is drawn as the vessel, whose first value holds the latitude.
			mNavigation.RealTimeNavigationController.SetPosition(new Coordinate(47.5, -122.4));
			Assert.Equal(47.5, engine.Vessel[0], 9);

			Assert.True(Run("Action.ActivateOtherDataSource"));
			Assert.IsType<DefaultViewState>(mPrimary.ViewState);
		}

		[Fact]
		public void FollowModes_KeepTheVesselInView()
		{
			NavigationController gps = mNavigation.RealTimeNavigationController;
			IViewState state = mPrimary.ViewState;
			// Center mode keeps the vessel in the middle: after a fix at -122.2, the view's centre
			// follows it.
			Assert.True(Run("Action.FollowMode.Center"));
			Assert.Equal("Follow mode: Center", mNavigation.MessageText);
			gps.SetPosition(new Coordinate(47.7, -122.2));
			Assert.Equal(-122.2, state.CenterCoordinate.LongitudeD, 9);

			// Next steps the mode from Center to Ellipse and then to Screen.
			Assert.True(Run("Action.FollowMode.Next"));
			Assert.Equal(FollowMode.Ellipse, state.FollowMode);
			Assert.True(Run("Action.FollowMode.Next"));
			Assert.Equal(FollowMode.Screen, state.FollowMode);
			// In Screen mode, a fix at pixel 300,150 lies inside the 400-pixel-wide view and
			// leaves the centre alone; a fix at x 500 lies beyond the right edge and recentres the
			// view on it.
			Coordinate inView = new Coordinate(300, 150, state);
			gps.SetPosition(inView);
			Assert.Equal(-122.2, state.CenterCoordinate.LongitudeD, 9);
			Coordinate outside = new Coordinate(500, 150, state);
			gps.SetPosition(outside);
			Assert.Equal(outside.LongitudeD, state.CenterCoordinate.LongitudeD, 9);
			// The move from x 300 to x 500 on the same pixel row goes east, so the speed is
			// positive and the course is 90 degrees.
			Assert.True(gps.CurrentStep.Speed.BaseValue > 0);
			Assert.Equal(90.0, gps.CurrentStep.TrueCourse.ToDegree(), 0);

			// The button switches follow mode off and then back to the mode it had before, here
			// Screen.
			Assert.True(Run("Action.FollowMode.Button"));
			Assert.Equal(FollowMode.None, state.FollowMode);
			Assert.True(Run("Action.FollowMode.Button"));
			Assert.Equal(FollowMode.Screen, state.FollowMode);

			// Point mode keeps the vessel at the pixel it had when the mode was chosen, 300,60; a
			// later fix far away at 47, -123 is still drawn there.
			gps.SetPosition(new Coordinate(300, 60, state));
			Assert.True(Run("Action.FollowMode.Point"));
			gps.SetPosition(new Coordinate(47.0, -123.0));
			PointF at = state.ToScreenPoint(gps.Position);
			Assert.Equal(300f, at.X, 1);
			Assert.Equal(60f, at.Y, 1);
			Assert.Same(mPrimary, Binder.GetCustomBinder("Custom.Views.Primary").GetCreateAccessor(typeof(Primary)).InvokeGet());
		}

		[Fact]
		public void Tilt_StepsWithinItsLimits()
		{
			ApplicationManager.PrimaryDataSource = "ZenriTixMax";
			ZenriTixViewState chart = (ZenriTixViewState)mPrimary.ViewState;
			// With no tilt, TiltUp is disabled.
			Assert.False(Binder.GetAction("Action.TiltUp").Enabled);
			// Twenty steps go past the limit: the angle stops at 80 degrees and TiltDown turns
			// disabled. A single TiltUp then gives 75, so one step is 5 degrees.
			for (int i = 0; i < 20; i++)
				Binder.GetAction("Action.TiltDown").Execute(null, ActionEventArgs.Empty);
			Assert.Equal(80.0, chart.PerspectiveAngle.ToDegree(), 9);
			Assert.False(Binder.GetAction("Action.TiltDown").Enabled);
			Assert.True(Run("Action.TiltUp"));
			Assert.Equal(75.0, chart.PerspectiveAngle.ToDegree(), 9);
			Assert.True(Run("Action.TiltReset"));
			// Once reset, TiltReset disables itself.
			Assert.False(Binder.GetAction("Action.TiltReset").Enabled);
		}

		[Fact]
		public void SelectLockHideDelete_ActOnTheObjectsInView()
		{
			// One mark sits at the view's centre and one at 10,10, far out of view; SelectAll
			// selects only the mark in view.
			Marker inView = AddMark(47.6, -122.3);
			Marker outside = AddMark(10, 10);
			ObjectManager objects = mViews.ObjectManager;
			Assert.True(Run("Action.SelectAll"));
			Assert.True(inView.IsSelected);
			Assert.False(outside.IsSelected);
			// A locked selection disables both Delete and Hide.
			Assert.True(Run("Action.LockAllSelected"));
			Assert.False(Binder.GetAction("Action.Delete").Enabled);
			Assert.False(Binder.GetAction("Action.Hide").Enabled);
			Assert.True(Run("Action.UnlockAllSelected"));
			// Hide clears the selection as well as the visibility.
			Assert.True(Run("Action.Hide"));
			Assert.False(inView.IsVisible);
			Assert.Equal(0, objects.SelectedCount);

			inView.IsVisible = true;
			inView.IsSelected = true;
			Assert.True(Run("Action.Delete"));
			Assert.False(objects.Objects.Contains(inView));
			outside.IsSelected = true;
			// SelectNone also clears a selected object that is out of view.
			Assert.True(Binder.GetAction("Action.SelectNone").Execute(null, ActionEventArgs.Empty));
			Assert.Equal(0, objects.SelectedCount);
		}

		[Fact]
		public void MoveBoat_GoesToDeadReckoningElseToPlayback()
		{
			// With neither dead reckoning nor playback active, the action is disabled.
			Assert.False(Binder.GetAction("Action.MoveBoatCenterScreen").Enabled);
			mDeadReckoning.IsActive = true;
			// With dead reckoning active, the boat goes to the screen centre, 47.6, -122.3, and
			// CurrentLocation follows it.
			Assert.True(Run("Action.MoveBoatCenterScreen"));
			Assert.Equal(47.6, mNavigation.Position.LatitudeD, 9);
			Assert.Equal(-122.3, AlreRo.Application.Actions.ActionHelpers.CurrentLocation.LongitudeD, 9);

			// With playback active instead, MoveBoatHere puts the playback position at the clicked
			// pixel, the right edge at 400,150, and switches navigation to playback.
			mDeadReckoning.IsActive = false;
			mPlayback.IsActive = true;
			Assert.True(Run("Action.MoveBoatHere", 400, 150));
			Assert.True(mNavigation.Playback);
			Coordinate edge = new Coordinate(400, 150, mPrimary.ViewState);
			Assert.Equal(edge.LongitudeD, mPlayback.Position.LongitudeD, 9);
			Assert.Equal(edge.LongitudeD, AlreRo.Application.Actions.ActionHelpers.CurrentLocation.LongitudeD, 9);
		}

		[Fact]
		public void DistanceTool_MeasuresADrag_AndIsCleared()
		{
			Assert.True(Run("Action.StraightLine.Create"));
			Assert.True(Binder.GetAction("Action.StraightLine.Create").On);
			// The drag goes 100 pixels straight up, from 200,150 to 200,50. It ends the active
			// drag and leaves one line with bearing 0.
			MouseDragManager.Active.MouseDown(mPrimary, new Point(200, 150));
			MouseDragManager.Active.MouseUp(mPrimary, new Point(200, 50));
			Assert.Null(MouseDragManager.Active);
			Assert.Equal(1, StraightLineDistanceManager.Instance.Count);
			ProjectedShape m = StraightLineDistanceManager.Instance[0];
			Assert.Equal(0.0, m[0].BearingTo(m[1]).ToDegree(), 6);
			// The expected length is 100 pixels times metres per pixel times cos 47.6°, about
			// 0.674, within 50 m.
			Assert.Equal(100 * mPrimary.ViewState.MetersPerPixel * Math.Cos(47.6 * Math.PI / 180), m[0].TrueDistanceTo(m[1]).ToMeter(), 50.0);
			Assert.True(Run("Action.DistanceTools.Clear"));
			Assert.Equal(0, StraightLineDistanceManager.Instance.Count);

			// One tool or object manager is in create mode at a time; the zoom box keeps nothing.
			double mpp = mPrimary.ViewState.MetersPerPixel;
			// The marks are put in create mode; starting the zoom box ends it.
			mMarkers.Create();
			Assert.True(Run("Action.ZoomBox.Start"));
			Assert.False(mMarkers.IsCreateMode);
			// The 100 by 50 pixel box would fit 4 times across the 400 by 300 view and 6 times
			// down. The result is metres per pixel divided by 4, the smaller factor, so the whole
			// box stays in view, and the box itself is not kept.
			MouseDragManager.Active.MouseDown(mPrimary, new Point(100, 100));
			MouseDragManager.Active.MouseUp(mPrimary, new Point(200, 150));
			Assert.Equal(mpp / 4, mPrimary.ViewState.MetersPerPixel, 9);
			Assert.Equal(0, ZoomBoxManager.Instance.Count);
		}

		[Fact]
		public void AbandonRoute_NeedsAnActiveRoute()
		{
			Assert.False(Binder.GetAction("Action.AbandonRoute").Enabled);
			// Activating a route (a bare Marker, from index 0) enables the action; abandoning it
			// disconnects navigation.
			mNavigation.ActivateRoute(new Marker(), 0);
			Assert.True(Run("Action.AbandonRoute"));
			Assert.False(mNavigation.IsConnected);
		}

		/// <summary>A left press or release on the primary view, as the window hands it on.</summary>
		private void Mouse(string handler, int x, int y)
		{
			// Calls Control's protected handler by reflection, so the view raises its mouse events
			// with the left button at x,y as it would for a real press.
			typeof(System.Windows.Forms.Control).GetMethod(handler, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.Invoke(mPrimary, new object[] { new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, x, y, 0) });
		}

		/// <summary>Action.SelectBox.Start, then a drag over a mark: the mark is selected, and the release (handed on to the objects as Operative does) leaves it so.</summary>
		[Fact]
		public void SelectBox_SelectsTheObjectsInTheDraggedBox()
		{
			Marker mark = (Marker)mMarkers.CreateAndAddProjectedShape();
			// The mark is placed at pixel 150,120, inside the box that is dragged from 100,100 to
			// 200,150.
			mark.Coordinate = new Coordinate(150, 120, mPrimary.ViewState);
			Rectangle region = new Rectangle(0, 0, 400, 300);
			// The release is handed on to the object manager, with the whole view as the region,
			// passed by ref.
			mPrimary.MouseUp += delegate(object sender, System.Windows.Forms.MouseEventArgs e) { mViews.ObjectManager.MouseUp(mPrimary, e, ref region); };
			Assert.True(Run("Action.SelectBox.Start"));
			Mouse("OnMouseDown", 100, 100);
			Mouse("OnMouseUp", 200, 150);
			Assert.Null(MouseDragManager.Active);
			Assert.True(mark.IsSelected);
		}

		/// <summary>
		/// Reaches the dialog's protected controls: selects the coordinate option, types the text
		/// and calls the click handler directly.
		/// </summary>
		private class GoTo : GoToDialog
		{
			public void Go(string text)
			{
				mRadCoord.Checked = true;
				mCoordinateUpDown.Text = text;
				button1_Click(null, EventArgs.Empty);
			}
		}

		private class GotoByEnter : AlreRo.Application.Dialogs.Inputs.GotoCoordinate
		{
			/// <summary>Ticks Place Marker and presses Enter on the focused Goto button.</summary>
			public void Go(Coordinate c)
			{
				SetCoord(c);
				mPlaceMarker.Checked = true;
				Show();
				mGotoButton.Focus();
				// Enter goes to the focused button through the protected ProcessDialogKey, called
				// by reflection as a key press would reach it.
				typeof(System.Windows.Forms.Control).GetMethod("ProcessDialogKey", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(mGotoButton, new object[] { System.Windows.Forms.Keys.Enter });
			}
		}

		private class SetCoord : SetCoordDialog
		{
			/// <summary>
			/// The index 1 makes the dialog act on the shape's second point; the tests check that
			/// shape[1] changes and shape[0] does not.
			/// </summary>
			public SetCoord(ProjectedShape shape) : base(shape, 1) { }
			public string Typed { get { return mCoordinateUpDown.Text; } }
			/// <summary>Types the text (null: types nothing) and clicks Set Coordinate.</summary>
			public void Set(string text)
			{
				mRadCoord.Checked = true;
				// Place Marker is cleared so that setting a coordinate adds no mark.
				mPlaceMarker.Checked = false;
				if (text != null)
					mCoordinateUpDown.Text = text;
				button1_Click(null, EventArgs.Empty);
			}
		}

		[Fact]
		public void GoToAndSetCoordinateDialogs_TakeTheTypedPosition()
		{
			// Go To both centres the view and adds a mark: 50° 30' N gives 50.5, and 1° 15' W
			// gives -1.25.
			new GoTo().Go("50° 30' 00\" N, 001° 15' 00\" W");
			Assert.Equal(50.5, mPrimary.ViewState.CenterCoordinate.LatitudeD, 9);
			Assert.Equal(-1.25, mMarkers[0].Coordinate.LongitudeD, 9);
			// Go To Location's dialog: Enter on its focused Goto button goes once.
			new GotoByEnter().Go(new Coordinate(10, 20));
			// Enter goes to the position once: the count rises from 1 to 2, not 3.
			Assert.Equal(2, mMarkers.Count);
			Assert.Equal(10, mPrimary.ViewState.CenterCoordinate.LatitudeD, 9);

			Marker shape = new Marker { Coordinate = new Coordinate(1, 1) };
			shape.Add(new Coordinate(2, 2));
			// Only point 1 changes, with 3° S read as -3.0; point 0 keeps 1.0.
			new SetCoord(shape).Set("03° 00' 00\" S, 004° 00' 00\" E");
			Assert.Equal(-3.0, shape[1].LatitudeD, 9);
			Assert.Equal(1.0, shape[0].LatitudeD, 9);
		}

		/// <summary>Set Coordinate leaves the point as it was when nothing is typed (the box shows whole seconds) or the text is no position, which stays as typed.</summary>
		[Fact]
		public void SetCoordinate_KeepsThePointUnrounded_AndWhatWasTyped()
		{
			Marker shape = new Marker { Coordinate = new Coordinate(1, 1) };
			shape.Add(new Coordinate(2.00001, 3.00001));
			// With nothing typed, the point keeps 2.00001 rather than taking the box's
			// whole-second value.
			new SetCoord(shape).Set(null);
			Assert.Equal(2.00001, shape[1].LatitudeD, 9);
			SetCoord bad = new SetCoord(shape);
			// Text that is no position leaves the longitude at 3.00001 and stays in the box as
			// typed.
			bad.Set("4 N, east");
			Assert.Equal(3.00001, shape[1].LongitudeD, 9);
			Assert.Equal("4 N, east", bad.Typed);
		}

		/// <summary>
		/// 47° 36' 12" is 47 + 36/60 + 12/3600 = 47.60333…, and 36.2' gives the same value. S and W
		/// make the value negative, and plain decimals are taken as they are.
		/// </summary>
		[Theory]
		[InlineData("47° 36' 12\" N, 122° 20' 27\" W", 47.60333333, -122.34083333)]
		[InlineData("47° 36.2' S, 122.5 E", -47.60333333, 122.5)]
		[InlineData("-33.5, 151", -33.5, 151)]
		public void Coordinate_ParsesItsTextForms(string text, double lat, double lon)
		{
			Coordinate c = Coordinate.Parse(text);
			Assert.Equal(lat, c.LatitudeD, 6);
			Assert.Equal(lon, c.LongitudeD, 6);
		}

		/// <summary>
		/// Each text is refused for its own reason: 91 is beyond the latitude range, 60 minutes is
		/// out of range, the E part comes before the N part, and a single value is no pair.
		/// </summary>
		[Theory]
		[InlineData("91, 0")]
		[InlineData("10° 60' N, 0")]
		[InlineData("10 E, 10 N")]
		[InlineData("10 N")]
		public void Coordinate_RefusesTextThatIsNoPosition(string text)
		{
			Assert.Throws<FormatException>(() => Coordinate.Parse(text));
		}

		[Fact]
		public void Coordinate_FormatsRoundedSecondsWithTheHemisphere()
		{
			// Seconds are rounded, so 9.9999999 shows as 10° 00' 00" N, and -0.0000001 rounds to
			// zero and shows with E.
			Assert.Equal("47° 36' 12\" N, 122° 20' 27\" W", new Coordinate(47.60333333, -122.34083333).ToString());
			Assert.Equal("10° 00' 00\" N, 000° 00' 00\" E", new Coordinate(9.9999999, -0.0000001).ToString());
		}

		/// <summary>
		/// One degree of longitude at the equator is about 111195 m and ten degrees of latitude
		/// about 1111949 m. The third row crosses ±180 eastward with bearing 90, and distances must
		/// match within 0.1 %.
		/// </summary>
		[Theory]
		[InlineData(0, 0, 0, 1, 90, 111195)]
		[InlineData(10, 0, 0, 0, 180, 1111949)]
		[InlineData(0, 179.5, 0, -179.5, 90, 111195)]
		[InlineData(50.06639, -5.71472, 58.64389, -3.07, 9.1197, 968854)]
		public void Coordinate_BearingAndDistance(double lat1, double lon1, double lat2, double lon2, double bearing, double meters)
		{
			Coordinate from = new Coordinate(lat1, lon1);
			Coordinate to = new Coordinate(lat2, lon2);
			Assert.Equal(bearing, from.BearingTo(to).ToDegree(), 1);
			Assert.Equal(meters, from.TrueDistanceTo(to).ToMeter(), 1e-3 * meters);
		}

		[Fact]
		public void RotatedView_MapsPixelsBothWays()
		{
			IViewState state = mPrimary.ViewState;
			// After a 90-degree rotation, the pixel straight above the centre lies due east, and
			// ToScreenPoint maps it back to 200,50.
			state.RotationAngle = new Angle.Degree(90);
			Coordinate above = new Coordinate(200, 50, state);
			Assert.Equal(90.0, state.CenterCoordinate.BearingTo(above).ToDegree(), 1);
			PointF back = state.ToScreenPoint(above);
			Assert.Equal(200f, back.X, 2);
			Assert.Equal(50f, back.Y, 2);
		}
	}
}
