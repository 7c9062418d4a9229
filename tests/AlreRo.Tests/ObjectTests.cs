/*
 * Tests routes, marks, zones, annotations and tracks through their managers, the map's
 * ObjectManager, the trash bin and the named actions. One set of managers and views is built once
 * in the static constructor over a temporary database. Before each test the instance constructor
 * registers that set again, rebuilds the manager actions for it, and loads each manager from
 * program state into the ObjectManager; it then clears the selection and any active route. Helpers
 * run an action only when it is enabled, simulate left clicks on the 400x300 primary view, build
 * routes and sample drawn pixels.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Database;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Interactive.Mapping;
using AlreRo.Common.Interactive.Mapping.View;
using AlreRo.Common.Interactive.Navigation;
using AlreRo.Common.Interactive.Objects;
using AlreRo.Common.Interactive.Objects.TrashBin;
using AlreRo.Common.Interactive.Viewable;
using AlreRo.Common.Modeling.Orienteering;
using Xunit;
using FormatterBinder = AlreRo.Common.Fundamental.Database.Formatter.Binder;

namespace AlreRo.Tests
{
	/// <summary>
	/// The navigation objects, their managers and actions, set up in StartupManager's order (one
	/// set for the class: the Binder keeps one instance of each action) and loaded as Operative
	/// loads them.
	/// </summary>
	public class ObjectTests
	{
		private static readonly string sDir = Path.Combine(Path.GetTempPath(), "AlreRo-ObjectTests");
		private static readonly ViewManager sViews;
		private static readonly MapView sPrimary;
		private static readonly MapManager sMapManager = new MapManager();
		private static readonly NavigationControllerManager sNavigation = new NavigationControllerManager();
		private static readonly TrashBin sTrash;
		private static readonly NumberServer sNumbers;
		private static readonly RouteManager sRoutes;
		private static readonly MarkerManager sMarkers;
		private static readonly ZoneManager sZones;
		private static readonly TextAnnotationManager sTexts;
		private static readonly CircleAnnotationManager sCircles;
		private static readonly LineAnnotationManager sLines;

		static ObjectTests()
		{
			// The directory is cleared so every database file in it starts empty.
			if (Directory.Exists(sDir))
				Directory.Delete(sDir, true);
			// The formatter binder gets its product, version and assembly before the first
			// Database is opened.
			FormatterBinder.Product = "Argus";
			FormatterBinder.Version = new Version(3, 3, 0, 758);
			FormatterBinder.AddAssembly(typeof(ProgramState).Assembly);
			IDatabase db = new Database(Path.Combine(sDir, "Argus.nsd"), Database.SerializationMode.Binary, false);
			// The navigation manager gets its own real-time controller plus a second, new
			// controller.
			sNavigation.Initialize(sNavigation.RealTimeNavigationController, new NavigationController());
			sViews = new ViewManager(sMapManager);
			sPrimary = new MapView(true, sViews) { Size = new Size(400, 300) };
			// The views and the view manager come first because the trash bin is built over the
			// view manager; the number server comes before the managers, which all share it.
			sTrash = new TrashBin(sViews);
			sNumbers = new NumberServer(db);
			sRoutes = new RouteManager(db, sNumbers);
			sMarkers = new MarkerManager(db, sNumbers);
			sZones = new ZoneManager(db, sNumbers);
			sTexts = new TextAnnotationManager(db, sNumbers);
			sCircles = new CircleAnnotationManager(db, sNumbers);
			sLines = new LineAnnotationManager(db, sNumbers);
			// The secondary view stays reachable through sViews once SetMapViews has both views;
			// the ObjectManager is built from both.
			MapView secondary = new MapView(false, sViews);
			sViews.SetMapViews(sPrimary, secondary);
			sViews.ObjectManager = new ObjectManager(sViews, sPrimary, secondary);
			// A known centre fixes how pixels map to coordinates in the click and drawing tests.
			sPrimary.ViewState.CenterCoordinate = new Coordinate(47.6, -122.3);
		}

		/// <summary>
		/// xUnit builds a new instance for each test, so this runs before every test.
		/// </summary>
		public ObjectTests()
		{
			// Other test classes register their own; this class's set is registered again.
			ComponentToolbox.RegisterComponent("ViewManager", sViews);
			ComponentToolbox.RegisterComponent("MapManager", sMapManager);
			ComponentToolbox.RegisterComponent("NavigationControllerManager", sNavigation);
			ComponentToolbox.RegisterComponent("TrashBin", sTrash);
			ComponentToolbox.RegisterComponent("NumberServer", sNumbers);
			ComponentToolbox.RegisterComponent("RouteManager", sRoutes);
			ComponentToolbox.RegisterComponent("MarkerManager", sMarkers);
			ComponentToolbox.RegisterComponent("ZoneManager", sZones);
			ComponentToolbox.RegisterComponent("TextAnnotationManager", sTexts);
			ComponentToolbox.RegisterComponent("CircleAnnotationManager", sCircles);
			ComponentToolbox.RegisterComponent("LineAnnotationManager", sLines);
			// An action made before (a toolbar built while another test's managers were registered)
			// keeps that test's manager: the manager actions are made afresh, bound to this set.
			StartFixture.ForgetManagerActions();
			// The binders are added after the manager actions are forgotten, so the actions are
			// rebuilt over the managers registered just above.
			Binder.AddBinders(new[] { typeof(ViewManager).Assembly });
			// Each test gets a new ProgramState over the same state file.
			ProgramState ps = ProgramState.Initialize(new Database(Path.Combine(sDir, "State.nsd"), Database.SerializationMode.Binary, false));
			// Each manager is loaded from the state before it is added to the ObjectManager.
			foreach (ProjectedShapeManager manager in new ProjectedShapeManager[] { sLines, sTexts, sCircles, sZones, sRoutes, sMarkers })
			{
				manager.OnLoad(ps);
				sViews.ObjectManager.Add(manager);
			}
			// Selection and active route left by an earlier test are cleared, so ActivateRoute and
			// Delete see only this test's selection.
			sViews.ObjectManager.DeselectAll();
			sNavigation.DeactivateRoute();
		}

		private static bool Run(string name)
		{
			IAction action = Binder.GetAction(name);
			// A disabled action is not executed and gives false, through the short-circuit &&.
			return action.Enabled && action.Execute(null, new ActionEventArgs());
		}

		/// <summary>A left click on the primary view, handed to the ObjectManager as Operative does.</summary>
		private static bool Click(int x, int y)
		{
			// The event is one left click at x, y with no wheel delta; MouseDown's result is
			// returned.
			return sViews.ObjectManager.MouseDown(sPrimary, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
		}

		private static Route AddRoute(params Coordinate[] points)
		{
			Route route = (Route)sRoutes.CreateAndAddProjectedShape();
			foreach (Coordinate point in points)
				route.Add(point);
			return route;
		}

		[Fact]
		public void AddMark_DropsAMarkAtTheVesselsPosition()
		{
			// The mark is dropped at the position set here; the newest mark is the manager's last.
			sNavigation.RealTimeNavigationController.SetPosition(new Coordinate(47.5, -122.4));
			Assert.True(Run("Action.AddMark"));
			Marker mark = sMarkers[sMarkers.Count - 1];
			Assert.Equal(47.5, mark.Coordinate.LatitudeD, 9);
			Assert.Equal(-122.4, mark.Coordinate.LongitudeD, 9);
			Assert.StartsWith("Mark ", mark.Name);
			// AddMark leaves the marker manager out of create mode.
			Assert.False(sMarkers.IsCreateMode);
			Assert.True(sViews.ObjectManager.Objects.Contains(mark));
		}

		[Fact]
		public void CreateActions_PlaceObjectsWithClicks_AndDropUnfinishedOnes()
		{
			int routes = sRoutes.Count;
			// The first run turns create mode on; each left click adds a point, and a right click
			// is not taken. The second run ends creation with a two-point route.
			Assert.True(Run("Action.Route.Create"));
			Assert.True(Binder.GetAction("Action.Route.Create").On);
			Assert.True(Click(100, 100));
			Assert.True(Click(200, 150));
			Assert.False(sViews.ObjectManager.MouseDown(sPrimary, new MouseEventArgs(MouseButtons.Right, 1, 300, 150, 0)));
			Assert.True(Run("Action.Route.Create"));
			Assert.False(sRoutes.IsCreateMode);
			Assert.Equal(routes + 1, sRoutes.Count);
			Assert.Equal(2, sRoutes[routes].Count);
			// (200, 150) is the middle pixel of the 400x300 primary view, converted through the
			// view state as the click was.
			Assert.Equal(new Coordinate(200, 150, sPrimary.ViewState).LatitudeD, sRoutes[routes][1].LatitudeD, 9);

			// A zone needs three points; starting a mark ends the zone's creation and drops it.
			int zones = sZones.Count;
			Assert.True(Run("Action.Zone.Create"));
			// Only two clicks, while a zone needs three.
			Click(10, 10);
			Click(50, 10);
			Assert.True(Run("Action.Marker.Create"));
			Assert.False(sZones.IsCreateMode);
			Assert.Equal(zones, sZones.Count);

			// A mark is done after one click; a text takes the text last entered.
			Click(20, 30);
			Assert.False(sMarkers.IsCreateMode);
			Assert.False(sMarkers.MouseDown(sPrimary, new Point(40, 30)));
			// A circle is done after its centre and a point on its rim.
			Assert.True(Run("Action.CircleAnnotation.Create"));
			Click(20, 30);
			Click(40, 30);
			// Once the circle has its two points, no manager is left active.
			Assert.Null(ProjectedShapeManager.Active);
			Assert.Equal(2, sCircles[sCircles.Count - 1].Count);
			// LastNameEntered is static, so it is set here and reset after use.
			TextAnnotationManager.LastNameEntered = "Shoal!";
			Assert.True(Run("Action.TextAnnotation.Create"));
			Click(20, 30);
			Assert.Equal("Shoal!", sTexts[sTexts.Count - 1].Name);
			TextAnnotationManager.LastNameEntered = "";
		}

		[Fact]
		public void ActivateRoute_NeedsOneSelectedRoute_AdvancesOnArrival_AndAbandonRouteEndsIt()
		{
			Route first = AddRoute(new Coordinate(47.6, -122.3), new Coordinate(47.7, -122.4));
			// This waypoint has its own arrival radius of 20 m.
			Waypoint tight = new Waypoint(new Coordinate(47.6, -122.3)) { ArrivalRadius = new Length.Meter(20) };
			Route second = AddRoute(tight, new Coordinate(47.5, -122.2));
			Assert.Equal(0, second.IndexOf(tight));
			Assert.Same(second, tight.ParentShape);
			Assert.False(Binder.GetAction("Action.ActivateRoute").Enabled);
			second.IsSelected = true;
			// The vessel starts far from waypoint 0, so activating the route does not arrive there
			// at once.
			sNavigation.RealTimeNavigationController.SetPosition(new Coordinate(47.0, -122.0));
			Assert.True(Run("Action.ActivateRoute"));
			Assert.Same(second, sNavigation.ActiveRoute);
			Assert.Equal(0, sNavigation.ActiveLeg);
			// Arriving at a waypoint (within its own radius) steers for the next; arriving at the
			// last ends the route.
			sNavigation.RealTimeNavigationController.SetPosition(new Coordinate(47.6003, -122.3));
			Assert.Equal(0, sNavigation.ActiveLeg);
			sNavigation.RealTimeNavigationController.SetPosition(new Coordinate(47.6001, -122.3));
			Assert.Equal(1, sNavigation.ActiveLeg);
			// Reaching the last waypoint, 47.5, -122.2, ends the route.
			sNavigation.RealTimeNavigationController.SetPosition(new Coordinate(47.5, -122.2));
			Assert.False(sNavigation.IsConnected);
			// The second route is still selected, so it can be activated again and then abandoned.
			Assert.True(Run("Action.ActivateRoute"));
			Assert.True(Run("Action.AbandonRoute"));
			Assert.False(sNavigation.IsConnected);

			// With two routes selected, ActivateRoute does not run.
			first.IsSelected = true;
			Assert.False(Run("Action.ActivateRoute"));
			Assert.False(sNavigation.IsConnected);
		}

		[Fact]
		public void NextLeg_AdvancesWithinTheArrivalRadius_AndEndsAfterTheLastWaypoint()
		{
			Route route = new Route();
			route.Add(new Coordinate(47.0, -122.0));
			route.Add(new Coordinate(47.1, -122.0));
			Coordinate near0 = new Coordinate(47.0005, -122.0);   // about 56 m from the first
			Coordinate far = new Coordinate(47.05, -122.0);

			// NextLeg keeps the leg while the target waypoint is far, and moves on within its
			// arrival radius. near0, about 56 m from waypoint 0, already counts as arrived, so the
			// radius of a waypoint made from a plain coordinate is more than that.
			Assert.Equal(0, route.NextLeg(0, far));
			Assert.Equal(1, route.NextLeg(0, near0));
			Assert.Equal(1, route.NextLeg(1, near0));
			Assert.Equal(-1, route.NextLeg(1, new Coordinate(47.1, -122.0)));
			// Leg 2 lies past a two-point route and gives -1 wherever the vessel is.
			Assert.Equal(-1, route.NextLeg(2, far));
		}

		[Fact]
		public void Delete_MovesUnlockedSelectedObjectsToTheTrashBin_AndRestoreGivesThemBack()
		{
			Zone open = (Zone)sZones.CreateAndAddProjectedShape();
			Zone locked = (Zone)sZones.CreateAndAddProjectedShape();
			locked.IsLocked = true;
			// Both zones are selected; only the unlocked one should go.
			open.IsSelected = locked.IsSelected = true;

			Assert.True(Run("Action.Delete"));
			Assert.Equal(-1, IndexOf(sZones, open));
			Assert.False(sViews.ObjectManager.Objects.Contains(open));
			Assert.NotEqual(-1, IndexOf(sZones, locked));
			// The newest bin item records the object, its manager and its name.
			ObjectBinItem item = (ObjectBinItem)sTrash.ItemList[sTrash.ItemList.Count - 1];
			Assert.Same(open, item.ViewableObject);
			Assert.Same(sZones, item.Manager);
			Assert.Equal(open.Name, item.ViewableName);

			// Restore works once; after that the item has left the bin, so a second Restore gives
			// false.
			Assert.True(sTrash.Restore(item));
			Assert.NotEqual(-1, IndexOf(sZones, open));
			Assert.True(sViews.ObjectManager.Objects.Contains(open));
			Assert.False(sTrash.ItemList.Contains(item));
			Assert.False(sTrash.Restore(item));

			// Deleted from the bin, an object is gone for good.
			int count = sTrash.ItemList.Count;
			// A manager's own Delete also sends the object to the bin, as the item at index count.
			sZones.Delete(open);
			ObjectBinItem again = (ObjectBinItem)sTrash.ItemList[count];
			sTrash.Delete(new[] { again });
			Assert.Equal(count, sTrash.ItemList.Count);
			Assert.False(sTrash.Restore(again));
		}

		/// <summary>
		/// Finds the shape by reference, -1 if the manager no longer holds it.
		/// </summary>
		private static int IndexOf(ProjectedShapeManager manager, ProjectedShape shape)
		{
			for (int i = 0; i < manager.Count; i++)
				if (manager[i] == shape)
					return i;
			return -1;
		}

		[Fact]
		public void ViewAnnotations_SetsAllThreeLayers_ByTheTextLayer()
		{
			// With the text layer hidden and lines shown, one run shows all three layers: the
			// opposite of the text layer's state goes to every layer. A second run hides them all.
			sTexts.IsVisible = false;
			sLines.IsVisible = true;
			Assert.True(Binder.GetAction("Action.ViewAnnotations").On);
			Assert.True(Run("Action.ViewAnnotations"));
			Assert.True(sTexts.IsVisible && sLines.IsVisible && sCircles.IsVisible);
			Assert.True(Run("Action.ViewAnnotations"));
			Assert.False(sTexts.IsVisible || sLines.IsVisible || sCircles.IsVisible);
			Assert.False(Binder.GetAction("Action.ViewAnnotations").On);
		}

		[Fact]
		public void Objects_AreKeptInTheDatabase_AndNumbersGoOnAtTheNextStart()
		{
			string file = Path.Combine(sDir, "Saved.nsd");
			// A packed binary database that is closed and opened again below.
			Database db = new Database(file, Database.SerializationMode.BinaryPacked, false);
			RouteManager routes = new RouteManager(db, new NumberServer(db));
			Route route = (Route)routes.CreateAndAddProjectedShape();
			route.Add(new Coordinate(47.6, -122.3));
			// The second route takes a number and is deleted, so after reopening, the next name is
			// "Route 003", not a reused 002.
			routes.CreateAndAddProjectedShape();
			routes.Delete(routes[1]);
			db.Close();

			db = new Database(file, Database.SerializationMode.BinaryPacked, true);
			routes = new RouteManager(db, new NumberServer(db));
			Assert.Equal(1, routes.Count);
			Assert.Equal(route.Name, routes[0].Name);
			Assert.Equal(47.6, routes[0][0].LatitudeD, 9);
			Assert.Equal("Route 003", routes.CreateAndAddProjectedShape().Name);
		}

		[Fact]
		public void ExportOldTracks_MovesTracksPastTheAgeToAFile_KeepsRecentAndLockedOnes()
		{
			Database db = new Database(Path.Combine(sDir, "Tracks.nsd"), Database.SerializationMode.Binary, false);
			TrackManager tracks = new TrackManager(db, sNumbers);
			// Tracks more than 10 days old are exported.
			tracks.DaysOldForAutoExport = 10;
			tracks.AutoExportPath = Path.Combine(sDir, "Exported");
			// old's latest point is 11 days back, so it goes. lockedOld is 20 days back but
			// locked, so it stays. recent has a point 1 day back, so it stays despite its
			// 12-day-old first point.
			Trajectory old = (Trajectory)tracks.CreateAndAddProjectedShape();
			old.Add(new Coordinate(47.0, -122.0), DateTime.UtcNow.AddDays(-12));
			old.Add(new Coordinate(47.1, -122.0), DateTime.UtcNow.AddDays(-11));
			Trajectory lockedOld = (Trajectory)tracks.CreateAndAddProjectedShape();
			lockedOld.Add(new Coordinate(47.0, -122.0), DateTime.UtcNow.AddDays(-20));
			lockedOld.IsLocked = true;
			Trajectory recent = (Trajectory)tracks.CreateAndAddProjectedShape();
			recent.Add(new Coordinate(47.0, -122.0), DateTime.UtcNow.AddDays(-12));
			recent.Add(new Coordinate(47.0, -122.1), DateTime.UtcNow.AddDays(-1));
			// MostRecent gives index 1 for now, and -1 for 13 days back, when neither point
			// existed yet.
			Assert.Equal(1, recent.MostRecent(DateTime.UtcNow));
			Assert.Equal(-1, recent.MostRecent(DateTime.UtcNow.AddDays(-13)));

			// One track is exported; the remaining tracks keep their order.
			Assert.Equal(1, tracks.ExportOldTracks());
			Assert.Equal(2, tracks.Count);
			Assert.Same(lockedOld, tracks[0]);
			Assert.Same(recent, tracks[1]);
			// The export is a "Tracks *.nso" file in the export folder, opened here as a packed
			// database.
			string file = Directory.GetFiles(tracks.AutoExportPath, "Tracks *.nso")[0];
			TrackManager exported = new TrackManager(new Database(file, Database.SerializationMode.BinaryPacked, true), sNumbers);
			Assert.Equal(old.Name, exported[0].Name);
			Assert.Equal(2, exported[0].Count);
			// A second run finds nothing left to export.
			Assert.Equal(0, tracks.ExportOldTracks());
		}

		[Fact]
		public void HiddenLayer_IsNeitherDrawnNorFoundInTheView()
		{
			sTexts.IsVisible = true;
			TextAnnotation text = (TextAnnotation)sTexts.CreateAndAddProjectedShape();
			// The text is placed at view pixel (333, 77), so drawing can be sampled there.
			text.Add(new Coordinate(333, 77, sPrimary.ViewState));
			// A new bitmap starts with every pixel at ARGB 0, so a non-zero value means something
			// was drawn there.
			Assert.NotEqual(0, DrawnAt(333, 77));
			Assert.True(sViews.ObjectManager.GetObjectsInView(sPrimary.ViewState).Contains(text));

			Assert.True(Run("Action.ViewAnnotations"));
			Assert.Equal(0, DrawnAt(333, 77));
			// A hidden layer's objects are left out of the view unless the second argument asks
			// for them.
			Assert.False(sViews.ObjectManager.GetObjectsInView(sPrimary.ViewState).Contains(text));
			Assert.True(sViews.ObjectManager.GetObjectsInView(sPrimary.ViewState, true).Contains(text));
			// Running the action again shows the annotation layers for later tests.
			Assert.True(Run("Action.ViewAnnotations"));
		}

		/// <summary>The colour the ObjectManager draws at the pixel of the primary view.</summary>
		private static int DrawnAt(int x, int y)
		{
			// The bitmap matches the 400x300 primary view.
			using (Bitmap bitmap = new Bitmap(400, 300))
			{
				using (Graphics graphics = Graphics.FromImage(bitmap))
					sViews.ObjectManager.Draw(graphics, sPrimary.ViewState);
				return bitmap.GetPixel(x, y).ToArgb();
			}
		}

		[Fact]
		public void Home_IsTheMarkNamedHome_AndItsChangesAreTold()
		{
			int changes = 0;
			EventHandler counter = delegate { changes++; };
			sMarkers.HomeChanged += counter;
			Marker mark = (Marker)sMarkers.CreateAndAddProjectedShape();
			mark.Coordinate = new Coordinate(48.0, -123.0);
			// An unnamed mark is not home, so JumpToHome stays disabled.
			Assert.Null(sMarkers.Home);
			Assert.False(Binder.GetAction("Action.JumpToHome").Enabled);
			// The lowercase name "home" is enough to make this mark Home.
			mark.Name = "home";
			Assert.Same(mark, sMarkers.Home);
			Assert.True(Run("Action.JumpToHome"));
			Assert.Equal(48.0, sPrimary.ViewState.CenterCoordinate.LatitudeD, 9);
			// The centre is restored so later pixel mappings stay the same.
			sPrimary.ViewState.CenterCoordinate = new Coordinate(47.6, -122.3);
			sMarkers.Delete(mark);
			Assert.Null(sMarkers.Home);
			sMarkers.HomeChanged -= counter;
			// Two changes: the naming and the delete; creating the mark and setting its coordinate
			// were not reported.
			Assert.Equal(2, changes);
		}
	}
}
