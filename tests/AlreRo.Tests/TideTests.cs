/*
 * Builds station files and GRIB files in a temporary folder and drives the tide, current and
 * weather managers through them the way the profile and the actions do. NewDir and WriteStations
 * lay out set/year.txt files that a station manager reads once its StationsFolder points at the
 * folder. The GRIB test writes messages made by Grib1 and calls WaitForLoad after each accepted
 * add, because the load runs in the background. The tests register their managers in
 * ComponentToolbox so that lookups and actions find them, and they add binders from the weather
 * add-on's assembly before getting its actions.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Database;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Interactive.Mapping;
using AlreRo.Common.Interactive.Mapping.View;
using AlreRo.Common.Interactive.Objects;
using AlreRo.Common.Modeling.Environment.Current;
using AlreRo.Common.Modeling.Environment.Tide;
using AlreRo.Common.Modeling.Mapping.View;
using AlreRo.Common.Modeling.Orienteering;
using AlreRo.WeatherAddOn;
using Xunit;
using FormatterBinder = AlreRo.Common.Fundamental.Database.Formatter.Binder;

namespace AlreRo.Tests
{
	/// <summary>
	/// Tides, currents and weather: the station managers as the profile loads them, the GRIB
	/// weather files and the weather actions.
	/// </summary>
	public class TideTests
	{
		private static string NewDir(string name)
		{
			// Each test gets its own subfolder of the temp path, and the folder is emptied first
			// so files left by an earlier test run cannot add stations.
			string dir = Path.Combine(Path.GetTempPath(), "AlreRo-TideTests", name);
			if (Directory.Exists(dir))
				Directory.Delete(dir, true);
			Directory.CreateDirectory(dir);
			return dir;
		}

		private static void WriteStations(string folder, string set, int year, params string[] lines)
		{
			Directory.CreateDirectory(Path.Combine(folder, set));
			// For example, folder, "AtlanticCoast1" and 2025 give folder/AtlanticCoast1/2025.txt,
			// one line per station.
			File.WriteAllLines(Path.Combine(Path.Combine(folder, set), year + ".txt"), lines);
		}

		[Fact]
		public void CurrentStations_OfTheChosenVolumesAndYears_NearestToAPosition()
		{
			string folder = NewDir("Currents");
			WriteStations(folder, "AtlanticCoast1", 2025, "# NOAA current tables", "NOAA;ACT3176;The Race;41.2267;-72.0583",
				"NOAA;ACT2401;Hell Gate;40.7783;-73.9383", "not a station");
			WriteStations(folder, "AtlanticCoast1", 2026, "NOAA;ACT3176;The Race;41.2267;-72.0583", "NOAA;ACT9999;Later Station;40.0;-70.0");
			WriteStations(folder, "CHSVol1", 2025, "CHS;1234;Race Rocks;48.2983;-123.5317");
			CurrentObjectManager currents = new CurrentObjectManager();
			currents.StationsFolder = folder;
			ComponentToolbox.RegisterComponent("CurrentObjectManager", currents);
			// No volume or year is chosen yet, so nothing is loaded and the nearest-station lookup
			// answers -1.
			Assert.Equal(-1, currents.GetNearestCurrentStationIndex(new Coordinate(41, -72)));

			// as ProfileManager loads them: volumes and years, then OnProfileChanged, LoadCurrents
			currents.CurrentsAtlanticCoast1 = true;
			currents.CHSCurrentsVol1 = true;
			currents.NOAAYearsToLoadDataFor = new int[] { 2025, 2026 };
			// The settings are made first, then OnProfileChanged and LoadCurrents run in that
			// order, as the profile load does.
			currents.OnProfileChanged();
			currents.LoadCurrents();
			Assert.Equal(new int[] { 2025, 2026 }, currents.NOAAYearsWithInfo);
			// The test expects four stations: The Race once (the 2025 copy, as the Year check
			// below shows), Hell Gate, Later Station and Race Rocks. The comment line and "not a
			// station" add none.
			Assert.Equal(4, currents.Count);

			// The lookup goes through the registry as other code would, so it must return the same
			// manager that was loaded above.
			CurrentObjectManager registered = (CurrentObjectManager)ComponentToolbox.GetComponent("CurrentObjectManager");
			object race = registered[registered.GetNearestCurrentStationIndex(new Coordinate(41.3, -72.1))];
			Assert.IsType<CurrentStationInfo>(race);
			Assert.Equal("The Race", ((StationInfo)race).Name);
			Assert.Equal(2025, ((StationInfo)race).Year);
			object chs = registered[registered.GetNearestCurrentStationIndex(new Coordinate(48.4, -123.4))];
			Assert.IsType<CHSCurrentStationInfo>(chs);
			// The CHS class is not derived from the NOAA current station class, so code that tests
			// for CurrentStationInfo does not treat CHS stations as NOAA ones.
			Assert.False(chs is CurrentStationInfo);

			// a volume no longer chosen is dropped at the next load
			currents.CHSCurrentsVol1 = false;
			currents.NOAAYearsToLoadDataFor = new int[] { 2025 };
			currents.LoadCurrents();
			// Only The Race and Hell Gate of 2025 remain, so the CHS station and the 2026 station
			// are dropped on reload.
			Assert.Equal(2, currents.Count);
			// With Race Rocks gone, the nearest of the two remaining stations to its position is
			// Hell Gate.
			Assert.Equal("Hell Gate", ((StationInfo)currents[currents.GetNearestCurrentStationIndex(new Coordinate(48.4, -123.4))]).Name);
		}

		[Fact]
		public void TideStations_OfTheChosenRegions_NearestToAPosition()
		{
			string folder = NewDir("Tides");
			WriteStations(folder, "EastCoast", 2025, "NOAA;8518750;The Battery;40.7006;-74.0142");
			WriteStations(folder, "WestCoast", 2025, "NOAA;9447130;Seattle;47.6026;-122.3393", "CHS;7795;Vancouver;49.2867;-123.1117");
			TideObjectManager tides = new TideObjectManager();
			tides.StationsFolder = folder;
			// Regions are given as one comma-and-space separated string.
			tides.TideRegionsToLoad = "EastCoast, WestCoast";
			tides.NOAAYearsToLoadString = "2025";
			tides.LoadTides();
			// All three lines count, including the CHS line in a NOAA region, which becomes a
			// CHSTideStationInfo.
			Assert.Equal(3, tides.Count);
			Assert.Equal("Seattle", tides[tides.GetNearestTideStationIndex(new Coordinate(47.5, -122.5))].Name);
			Assert.IsType<CHSTideStationInfo>(tides[tides.GetNearestTideStationIndex(new Coordinate(49.3, -123.2))]);

			tides.TideRegionsToLoad = "EastCoast";
			tides.LoadTides();
			// Reloading with only EastCoast leaves The Battery as the one station, so it is
			// nearest even to a point near Seattle.
			Assert.Equal("The Battery", tides[tides.GetNearestTideStationIndex(new Coordinate(47.5, -122.5))].Name);
		}

		/// <summary>A GRIB 1 message with a lat/lon grid from (lat1, lon1) to (lat2, lon2), in thousandths of a degree.</summary>
		private static byte[] Grib1(int lat1, int lon1, int lat2, int lon2)
		{
			byte[] data = new byte[72];
			System.Text.Encoding.ASCII.GetBytes("GRIB").CopyTo(data, 0);
			data[6] = 72;
			data[7] = 1;
			data[10] = 28;
			data[15] = 0x80;
			data[38] = 32;
			Action<int, int> put = delegate (int at, int value)
			{
				// Values are written as 24-bit sign and magnitude, most significant byte first.
				// For example, -130000 gives 130000 | 0x800000 = 0x81FBD0, written as 0x81, 0xFB,
				// 0xD0.
				int magnitude = Math.Abs(value) | (value < 0 ? 0x800000 : 0);
				data[at] = (byte)(magnitude >> 16);
				data[at + 1] = (byte)(magnitude >> 8);
				data[at + 2] = (byte)magnitude;
			};
			put(36 + 10, lat1);
			put(36 + 13, lon1);
			put(36 + 17, lat2);
			put(36 + 20, lon2);
			System.Text.Encoding.ASCII.GetBytes("7777").CopyTo(data, 68);
			return data;
		}

		private static void WaitForLoad(GribWeatherManager manager)
		{
			// The test waits at most 100 × 50 ms, about five seconds, and the assertion then fails
			// if the load is still running.
			for (int i = 0; i < 100 && manager.IsLoadingGribFile; i++)
				Thread.Sleep(50);
			Assert.False(manager.IsLoadingGribFile);
		}

		[Fact]
		public void GribFiles_AreLoadedOnceAndSwitchedThrough()
		{
			string dir = NewDir("Grib");
			// The formatter binder gets its product, version and assembly before the database is
			// created.
			FormatterBinder.Product = "Argus";
			FormatterBinder.Version = new Version(3, 3, 0, 758);
			FormatterBinder.AddAssembly(typeof(ProgramState).Assembly);
			IDatabase db = new Database(Path.Combine(dir, "Argus.nsd"), Database.SerializationMode.Binary, false);
			GribWeatherManager weather = new GribWeatherManager(db, new NumberServer(db));
			ComponentToolbox.RegisterComponent("GribWeatherManager", weather);
			string pacific = Path.Combine(dir, "pacific.grb");
			File.WriteAllBytes(pacific, Grib1(50000, -130000, 20000, -110000));
			string atlantic = Path.Combine(dir, "atlantic.grb");
			File.WriteAllBytes(atlantic, Grib1(45000, -70000, 30000, -40000));
			string text = Path.Combine(dir, "notes.grb");
			File.WriteAllText(text, "no weather here");

			// The first add of a path returns true and starts a background load.
			Assert.True(weather.AddWithCheck(pacific));
			WaitForLoad(weather);
			// The same path is refused the second time, so a file is loaded only once.
			Assert.False(weather.AddWithCheck(pacific));
			// A file with no GRIB data is still accepted, but the count below expects only the two
			// real files to be kept.
			Assert.True(weather.AddWithCheck(text));
			WaitForLoad(weather);
			Assert.True(weather.AddWithCheck(atlantic));
			WaitForLoad(weather);
			Assert.Equal(2, weather.Count);
			Assert.Equal(1, weather[0].Messages);
			// A latitude of 50000 in thousandths of a degree reads back as 50 degrees.
			Assert.Equal(50, weather[0][0].LatitudeD, 6);
			Assert.Equal(-110, weather[0][2].LongitudeD, 6);

			// both shown: the shortcut shows the first alone, then the next, then the first again
			Binder.AddBinders(new[] { typeof(GribWeatherManager).Assembly });
			IAction action = Binder.GetAction("Action.SwitchGribWeather");
			Assert.True(action.Execute(null, ActionEventArgs.Empty));
			Assert.True(weather[0].IsVisible && !weather[1].IsVisible);
			action.Execute(null, ActionEventArgs.Empty);
			Assert.True(!weather[0].IsVisible && weather[1].IsVisible);
			action.Execute(null, ActionEventArgs.Empty);
			Assert.True(weather[0].IsVisible && !weather[1].IsVisible);
			db.Close();
		}

		[Fact]
		public void WeatherDownload_DrawsAnAreaOfTwoCorners()
		{
			// A ViewManager is created only if none is registered yet, so an existing one is
			// reused.
			if (ComponentToolbox.GetComponent("ViewManager") == null)
			{
				ViewManager views = new ViewManager(new MapManager());
				views.SetMapViews(new MapView(true, views) { Size = new Size(400, 300) }, new MapView(false, views));
				ComponentToolbox.RegisterComponent("ViewManager", views);
			}
			Binder.AddBinders(new[] { typeof(WeatherDownloadManager).Assembly });
			WeatherDownloadManager areas = WeatherDownloadManager.Instance;
			IMapView view = ((ViewManager)ComponentToolbox.GetComponent("ViewManager")).PrimaryView;

			Binder.ExecuteAction("Action.WeatherDownload");
			Assert.True(areas.IsCreateMode);
			areas.MouseDown(view, new Point(10, 10));
			// The second corner returns true and ends create mode, and the new area holds both
			// points.
			Assert.True(areas.MouseDown(view, new Point(100, 80)));
			Assert.False(areas.IsCreateMode);
			Assert.Equal(2, areas[areas.Count - 1].Count);

			// started and ended without corners: no area is kept
			int count = areas.Count;
			// Starting and then ending the action without a click leaves create mode and keeps no
			// area.
			Binder.ExecuteAction("Action.WeatherDownload");
			Binder.ExecuteAction("Action.WeatherDownload");
			Assert.False(areas.IsCreateMode);
			Assert.Equal(count, areas.Count);
		}
	}
}
