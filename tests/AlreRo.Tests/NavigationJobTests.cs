/*
 * Drives navigation features on the shared StartFixture state: it looks up components by type in
 * ComponentToolbox and runs actions by name through Binder. Tests feed positions into the
 * real-time navigation controller and then check the simulation dialog, the recorded tracks, the
 * speed alarm, the chooser of the active positioning manager, the device table file, the imported
 * shoal zones and the trip logs. Some tests change shared settings, files under the data path or
 * the shoal set, and put them back at the end so later tests start from the same state.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using AlreRo.Application.Dialogs;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Interactive.Navigation;
using AlreRo.Common.Interactive.Objects;
using AlreRo.Common.Interactive.Options;
using AlreRo.Common.Interactive.Shoals;
using AlreRo.Common.Modeling.Orienteering;
using Xunit;

namespace AlreRo.Tests
{
	/// <summary>The navigation jobs: simulation, speed alarm, positioning-device chooser, device table, shoals, trip logs.</summary>
	public class NavigationJobTests : StartFixture
	{
		/// <summary>
		/// Both properties look the component up on every use, so they follow whichever instance is
		/// registered when the test runs.
		/// </summary>
		private NavigationControllerManager Navigation { get { return ComponentToolbox.Lookup<NavigationControllerManager>(); } }
		private PlaybackManager Playback { get { return ComponentToolbox.Lookup<PlaybackManager>(); } }

		/// <summary>
		/// Unlike ObjectTests' Run, this one does not check Enabled; it returns whatever Execute
		/// returns.
		/// </summary>
		private static bool Run(string action)
		{
			return Binder.GetAction(action).Execute(null, new ActionEventArgs(new object[0]));
		}

		/// <summary>
		/// The simulation dialog (shown without its modal loop) sails the active route from the waypoint
		/// before the active leg with the playback's vessel, ends at the last waypoint, closes and keeps the track.
		/// </summary>
		[Fact]
		public void Simulation_SailsTheActiveRouteAndKeepsItsTrack()
		{
			Route route = (Route)ComponentToolbox.Lookup<RouteManager>().CreateAndAddProjectedShape();
			foreach (Coordinate point in new[] { new Coordinate(47.6, -122.4), new Coordinate(47.6, -122.395), new Coordinate(47.603, -122.395), new Coordinate(47.606, -122.395) })
				route.Add(point);
			// Leg 2 is active, so the simulation starts from the waypoint before it, route[1] at
			// 47.6, -122.395, which is the first track point checked below.
			Navigation.ActivateRoute(route, 2);
			SimulationOptions options = ComponentToolbox.Lookup<SimulationManager>().Options;
			options.SwitchCurrentSimulator(SimulatorVessels.Osaka);
			TrackManager tracks = ComponentToolbox.Lookup<TrackManager>();
			bool wasActive = false;
			// The flag is or-ed, so a single change seen while playback was active keeps it true
			// after playback turns off.
			Playback.IsActiveChanged += delegate { wasActive |= Playback.IsActive; };

			SimulationDialog dialog = SimulationDialog.Create;
			// Show, not ShowDialog, so the test pumps messages itself with DoEvents until the
			// dialog disposes or 30 seconds pass.
			dialog.Show();
			for (Stopwatch clock = Stopwatch.StartNew(); !dialog.IsDisposed && clock.Elapsed.TotalSeconds < 30; )
				System.Windows.Forms.Application.DoEvents();

			Assert.True(dialog.IsDisposed);
			Assert.True(wasActive);
			Assert.False(Playback.IsActive);
			Assert.Equal(47.606, Playback.Position.LatitudeD, 9);
			Trajectory track = options.CurrentSimulator.SimulatedTrack;
			Assert.Same(track, tracks[tracks.Count - 1]);
			Assert.Equal(new[] { 47.6, -122.395 }, new[] { track[0].LatitudeD, track[0].LongitudeD });
			Assert.Equal(47.606, track[track.Count - 1].LatitudeD, 9);
			// The expected duration is the length of legs 1 to 2 and 2 to 3 divided by the vessel
			// speed's base value. Each leg is 0.003 degrees of latitude, about 334 m, so the two
			// legs give about 667 m; the result is compared to 2 decimal places.
			double meters = route[1].TrueDistanceTo(route[2]).ToMeter() + route[2].TrueDistanceTo(route[3]).ToMeter();
			Assert.Equal(meters / options.CurrentSimulator.Speed.BaseValue, (track.EndTime - track.StartTime).TotalSeconds, 2);
		}

		/// <summary>A track recorded (Action.GPSTracking on, positions, off) converts to a route from its first to its last point.</summary>
		[Fact]
		public void TrackToRoute_ConvertsARecordedTrack()
		{
			NavigationController gps = Navigation.RealTimeNavigationController;
			DateTime now = DateTime.UtcNow;
			// The action toggles: the first run starts recording and the second stops it.
			Assert.True(Run("Action.GPSTracking"));
			gps.SetPosition(new Coordinate(47.6, -122.3), now);
			gps.SetPosition(new Coordinate(47.601, -122.3), now.AddSeconds(30));
			gps.SetPosition(new Coordinate(47.601, -122.298), now.AddSeconds(60));
			Trajectory track = Navigation.Recorder.Track;
			track.Name = "Harbour";
			Assert.True(Run("Action.GPSTracking"));

			AlreRo.Common.Fundamental.Actions.Action toRoute = (AlreRo.Common.Fundamental.Actions.Action)Binder.GetAction("Actions.TrackToRoute");
			toRoute.Parameter = track;
			Assert.True(toRoute.Execute(null, ActionEventArgs.Empty));
			Route route = (Route)toRoute.ReturnValue;
			// The route's name is the track's name after the prefix "Route - ".
			Assert.Equal("Route - Harbour", route.Name);
			// Only the first and last points are compared.
			Assert.Equal(new[] { 47.6, -122.3, 47.601, -122.298 }, new[] { route[0].LatitudeD, route[0].LongitudeD, route[route.Count - 1].LatitudeD, route[route.Count - 1].LongitudeD });

			// A track of one point converts to a route of that point.
			Assert.True(Run("Action.GPSTracking"));
			// Turning recording on again starts a new track, which the recorder then returns.
			gps.SetPosition(new Coordinate(47.7, -122.4), now.AddSeconds(90));
			Trajectory single = Navigation.Recorder.Track;
			Assert.True(Run("Action.GPSTracking"));
			toRoute.Parameter = single;
			Assert.True(toRoute.Execute(null, ActionEventArgs.Empty));
			Assert.Equal(1, ((Route)toRoute.ReturnValue).Count);
		}

		/// <summary>The speed alarm goes on once the speed stayed over the limit for the alert interval, off when back under.</summary>
		[Fact]
		public void SpeedAlarm_OnAfterTheAlertIntervalOver_OffWhenBackUnder()
		{
			RangeAlarmOptions alarms = RangeAlarmOptions.Load(mState);
			alarms.SpeedAlarmEnabled = true;
			// The limit is 5 knots, and the alert interval is 2 in Time's default unit.
			alarms.DirectSpeedLimit = new Speed.Knot(5);
			alarms.AlertInterval = Time.CreateDefault(2);
			NavigationController gps = Navigation.RealTimeNavigationController;
			DateTime now = DateTime.UtcNow;
			gps.SetPosition(new Coordinate(47.6, -122.3), now.AddSeconds(-60));
			// 0.01 degrees of latitude is about 1112 m; over 60 seconds that is about 18.5 m/s.
			gps.SetPosition(new Coordinate(47.61, -122.3), now); // 36 kn
			SpeedManager speed = new SpeedManager();
			// Each WaitOne uses a timeout, and the event resets after each wait, so the second
			// wait needs a new change of the alarm.
			AutoResetEvent changed = new AutoResetEvent(false);
			speed.SpeedAlarmChanged += delegate { changed.Set(); };
			Stopwatch clock = Stopwatch.StartNew();
			speed.OnLoad(mState);

			Assert.True(changed.WaitOne(8000));
			// The alarm took at least 2 seconds, which shows it waited out the alert interval and
			// did not fire at once.
			Assert.True(clock.Elapsed.TotalSeconds >= 2);
			Assert.True(speed.SpeedAlarm);
			Assert.NotNull(ComponentToolbox.Lookup<AlreRo.Common.Modeling.Orienteering.Alarms.AlarmManager>().Find(AlreRo.Common.Modeling.Orienteering.Alarms.AlarmKind.Speed, speed));
			// The same coordinate 60 seconds later gives zero speed.
			gps.SetPosition(new Coordinate(47.61, -122.3), now.AddSeconds(60)); // stopped
			Assert.True(changed.WaitOne(4000));
			Assert.False(speed.SpeedAlarm);
			Assert.Null(ComponentToolbox.Lookup<AlreRo.Common.Modeling.Orienteering.Alarms.AlarmManager>().Find(AlreRo.Common.Modeling.Orienteering.Alarms.AlarmKind.Speed, speed));
			// The alarm setting is shared state, so it is turned off again for later tests.
			alarms.SpeedAlarmEnabled = false;
		}

		/// <summary>
		/// The position comes from the playback while it is on, else dead reckoning while enabled, else the primary
		/// device's manager; each change is told once.
		/// </summary>
		[Fact]
		public void PositioningDeviceChooser_PlaybackThenDeadReckoningThenPrimaryDevice()
		{
			// The default table is written and loaded so the chooser starts on the GPS manager.
			Navigation.WriteDefaultXML();
			Navigation.OnLoad(mState);
			Navigation.RealTimeNavigationController.OnLoad(mState);
			PositioningDeviceChooser chooser = ((RealTimeNavigationController)Navigation.RealTimeNavigationController).PositioningDeviceChooser;
			object gps = ComponentToolbox.GetComponent("GPSManager"), ais = ComponentToolbox.GetComponent("AISManager"), dr = ComponentToolbox.GetComponent("DeadReckoningManager");
			Assert.Same(gps, chooser.ActiveManager);
			List<NavigationManager> seen = new List<NavigationManager>();
			Navigation.ActiveManagerChanged += delegate(NavigationManager active) { seen.Add(active); };

			Assert.True(Run("Action.PrimaryAIS"));
			Assert.True(Run("Action.ToggleDeadReckoning"));
			Playback.IsActive = true;
			Playback.IsActive = false;
			Assert.True(Run("Action.ToggleDeadReckoning"));
			Assert.True(Run("Action.PrimaryGPS"));
			chooser.Update();
			// In order: AIS made primary gives ais; dead reckoning on gives dr; playback on gives
			// Playback, and off returns to dr; dead reckoning off gives ais; GPS made primary
			// gives gps. The final Update changes nothing, so it adds no seventh entry.
			Assert.Equal(new object[] { ais, dr, Playback, dr, ais, gps }, seen.ToArray());
		}

		/// <summary>The default device table is written when there is none, kept when there is one, and read back.</summary>
		[Fact]
		public void DeviceTable_WrittenOnceAndReadBack()
		{
			// Deleting the file makes WriteDefaultXML write the default table afresh.
			string path = Path.Combine(ProductInfo.DataPath, "NavigationControllers.xml");
			try
			{
				File.Delete(path);
				Navigation.WriteDefaultXML();
				Navigation.OnLoad(mState);
				Assert.Equal("GPSManager", Navigation.GetPositioningManagerName("GPS"));
				Assert.Equal("AISManager", Navigation.GetPositioningManagerName("AIS"));
				Assert.Null(Navigation.GetPositioningManagerName("Radar"));

				// A Radar entry is added before the closing tag; the next WriteDefaultXML must
				// keep the edited file, and the reload reads the entry.
				File.WriteAllText(path, File.ReadAllText(path).Replace("</NavigationControllers>", "<PositioningDevice Name=\"Radar\" Manager=\"RadarManager\" /></NavigationControllers>"));
				Navigation.WriteDefaultXML();
				Navigation.OnLoad(mState);
				Assert.Equal("RadarManager", Navigation.GetPositioningManagerName("Radar"));
			}
			finally
			{
				// The default file is rewritten for the tests that follow.
				File.Delete(path);
				Navigation.WriteDefaultXML();
			}
		}

		/// <summary>
		/// A GML file's polygons (gml:coordinates lon,lat; gml:posList lat lon; under 3 points skipped) become shoal
		/// zones; a file of the same name replaces them; a failed download (nothing on 127.0.0.1) keeps them.
		/// </summary>
		[Fact]
		public void Shoals_ImportedFromGml_ReplacedByReimport_KeptWhenDownloadFails()
		{
			const string head = "<gml:FeatureCollection xmlns:gml='http://www.opengis.net/gml'>", tail = "</gml:FeatureCollection>";
			string file = Path.Combine(mDir, "NavigationJobTests.gml"), kept = Path.Combine(ProductInfo.DataPath, "Shoals", "NavigationJobTests.gml");
			ShoalManager shoals = ShoalManager.Instance;
			int before = shoals.Count;
			try
			{
				// Three polygons: three lon,lat pairs, four lat lon pairs, and two points, which
				// is too few, so only two zones are added.
				File.WriteAllText(file, head + "<gml:Polygon><gml:coordinates>-71.2,46.8 -71.1,46.8 -71.1,46.9</gml:coordinates></gml:Polygon>"
					+ "<gml:Polygon><gml:posList>46.5 -72.5 46.6 -72.5 46.6 -72.4 46.5 -72.4</gml:posList></gml:Polygon>"
					+ "<gml:Polygon><gml:posList>46.5 -72.5 46.6 -72.5</gml:posList></gml:Polygon>" + tail);
				shoals.ImportShoalFile(file);
				Assert.Equal(before + 2, shoals.Count);
				// "-71.2,46.8" reads as latitude 46.8, longitude -71.2, while posList "46.5 -72.5"
				// reads as latitude 46.5, longitude -72.5.
				Assert.Equal(new[] { 46.8, -71.2 }, new[] { shoals[before][0].LatitudeD, shoals[before][0].LongitudeD });
				Assert.Equal(new[] { 46.5, -72.5 }, new[] { shoals[before + 1][0].LatitudeD, shoals[before + 1][0].LongitudeD });
				// The import keeps a copy under the Shoals folder of the data path.
				Assert.True(File.Exists(kept));

				File.WriteAllText(file, head + "<gml:Polygon><gml:coordinates>-70,47 -70.1,47 -70.1,47.1</gml:coordinates></gml:Polygon>" + tail);
				shoals.ImportShoalFile(file);
				Assert.Equal(before + 1, shoals.Count);
				Assert.Equal(47.0, shoals[before][0].LatitudeD, 9);

				// The action still reports success, and the imported zone stays.
				Assert.True(Run("Action.UpdateShoals"));
				Assert.Equal(before + 1, shoals.Count);
			}
			finally
			{
				// Importing an empty collection under the same file name removes this file's
				// zones; the kept copy is deleted after that.
				File.WriteAllText(file, head + tail);
				shoals.ImportShoalFile(file);
				File.Delete(kept);
			}
			Assert.Equal(before, shoals.Count);
		}

		/// <summary>Both trip logs add up the active vessel's way; each resets alone.</summary>
		[Fact]
		public void TripLogs_AddUpTheWay_AndResetApart()
		{
			NavigationController gps = Navigation.RealTimeNavigationController;
			// a to b is 0.01 degrees north and b to c is 0.01 degrees east.
			Coordinate a = new Coordinate(47.6, -122.3), b = new Coordinate(47.61, -122.3), c = new Coordinate(47.61, -122.29);
			double ab = a.TrueDistanceTo(b).ToMeter(), bc = b.TrueDistanceTo(c).ToMeter();
			gps.SetPosition(a);
			gps.SetPosition(b);
			// If this counted, trip A would include a jump to 10, 10 and the check below would
			// fail.
			Playback.SetPosition(new Coordinate(10, 10)); // not the active vessel
			Assert.Equal(ab, Navigation.TripLengthA.ToMeter(), 3);
			// Only trip A resets, so trip B still holds ab when c is added, giving ab + bc.
			Assert.True(Run("Action.ResetTripA"));
			gps.SetPosition(c);
			Assert.Equal(bc, Navigation.TripLengthA.ToMeter(), 3);
			Assert.Equal(ab + bc, Navigation.Tripometer.TripLengthB.ToMeter(), 3);
			Assert.True(Run("Action.ResetTripB"));
			Assert.Equal(0, Navigation.Tripometer.TripLengthB.ToMeter(), 3);
		}
	}
}
