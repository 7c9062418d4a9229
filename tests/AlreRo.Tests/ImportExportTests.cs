/*
 * Round-trips marks, routes and tracks through export files and databases. Each test builds
 * objects in managers over a database of its own, writes them out through ExportBin or commits
 * that database, then swaps in fresh managers over another database with NewManagers and checks
 * what FileImporter or Action.ImportDatabase puts into them. The managers are reached by name
 * through ComponentToolbox, so Register keeps each name's earlier component in mReplaced and
 * Dispose puts those back. The formatter binder and the component registry are process-wide, which
 * is why the class belongs to the ImportExport collection, whose tests run one at a time.
 */
using System;
using System.Collections;
using System.IO;
using System.Threading;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Database;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Interactive.ExportBin;
using AlreRo.Common.Interactive.Importer;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Interactive.Mapping;
using AlreRo.Common.Interactive.Objects;
using AlreRo.Common.Modeling.Orienteering;
using Xunit;
using FormatterBinder = AlreRo.Common.Fundamental.Database.Formatter.Binder;

namespace AlreRo.Tests
{
	/// <summary>
	/// DisableParallelization stops the classes marked ImportExport (these tests and the cloud sync
	/// tests) from running alongside other tests while they rewrite the ComponentToolbox
	/// registrations and the FormatterBinder settings.
	/// </summary>
	[CollectionDefinition("ImportExport", DisableParallelization = true)]
	public class ImportExportCollection
	{
	}

	/// <summary>
	/// Objects written by the export bin (the program's .nso object file, GPX) and read back by the
	/// FileImporter into the managers registered as StartupManager registers them.
	/// </summary>
	[Collection("ImportExport")]
	public class ImportExportTests : IDisposable
	{
		/// <summary>
		/// Eight hex characters of a new GUID keep each test's folder apart from other runs;
		/// Dispose deletes it together with every database and exported file written into it.
		/// </summary>
		private readonly string mDir = Path.Combine(Path.GetTempPath(), "AlreRo-ImportExport-" + Guid.NewGuid().ToString("N").Substring(0, 8));
		/// <summary>
		/// Maps each name to the component registered before this test replaced it. Only the first
		/// replacement of a name is recorded, so Dispose goes back to the state before the test
		/// even after NewManagers has registered the same names two or three times.
		/// </summary>
		private readonly Hashtable mReplaced = new Hashtable();
		/// <summary>
		/// These managers are repointed by every NewManagers call, so after a second call they hold
		/// only what was imported.
		/// </summary>
		private MarkerManager mMarkers;
		private RouteManager mRoutes;
		private TrackManager mTracks;
		/// <summary>
		/// Holds the database that NewManagers opened last; PreviousDatabase commits it so that
		/// first.nsd holds the objects on disk.
		/// </summary>
		private IDatabase mDatabase;

		public ImportExportTests()
		{
			// Created first, because the databases and the exported files are written into this
			// folder.
			Directory.CreateDirectory(mDir);
			// The product name and version are stamped into the databases as at program start; a
			// database opened later with another product or an older binder version is refused.
			FormatterBinder.Product = "Argus";
			FormatterBinder.Version = new Version(3, 3, 0, 758);
			FormatterBinder.AddAssembly(typeof(ProgramState).Assembly);
			// The view manager has an object manager but no map views (null primary and secondary)
			// and is registered so that lookups of ViewManager find it.
			ViewManager views = new ViewManager(new MapManager());
			views.ObjectManager = new ObjectManager(views, null, null);
			Register("ViewManager", views);
			// The first managers open over first.nsd, and MakeObjects fills them.
			NewManagers("first");
		}

		public void Dispose()
		{
			// Restores every replaced registration so that later tests see the components from
			// before this one.
			foreach (DictionaryEntry entry in mReplaced)
				ComponentToolbox.RegisterComponent((string)entry.Key, entry.Value);
			Directory.Delete(mDir, true);
		}

		/// <summary>
		/// Registers component under name, first remembering what was there so that Dispose can
		/// restore it.
		/// </summary>
		private void Register(string name, object component)
		{
			if (!mReplaced.ContainsKey(name))
				mReplaced[name] = ComponentToolbox.GetComponent(name);
			ComponentToolbox.RegisterComponent(name, component);
		}

		/// <summary>Managers over a new database, registered as StartupManager registers them.</summary>
		private void NewManagers(string name)
		{
			// The file name follows the argument ("second" gives second.nsd), so each call starts
			// empty while earlier databases stay on disk to be imported.
			IDatabase db = mDatabase = new Database(Path.Combine(mDir, name + ".nsd"), Database.SerializationMode.Binary, false);
			NumberServer numbers = new NumberServer(db);
			// The three managers share one NumberServer and are registered by name; the importer
			// finds them this way, since none is passed to it.
			Register("NumberServer", numbers);
			Register("RouteManager", mRoutes = new RouteManager(db, numbers));
			Register("MarkerManager", mMarkers = new MarkerManager(db, numbers));
			Register("TrackManager", mTracks = new TrackManager(db, numbers));
		}

		/// <summary>
		/// Creates one mark, a two-point route and a two-point track in the current managers and
		/// returns them in that order for ExportAll.
		/// </summary>
		private ArrayList MakeObjects()
		{
			Marker mark = (Marker)mMarkers.CreateAndAddProjectedShape();
			mark.Name = "Fuel dock";
			mark.Coordinate = new Coordinate(47.6062, -122.3321);
			ProjectedShape route = mRoutes.CreateAndAddProjectedShape();
			route.Name = "Harbour run";
			route.Add(new Coordinate(47.6, -122.4));
			route.Add(new Coordinate(47.7, -122.5));
			Trajectory track = (Trajectory)mTracks.CreateAndAddProjectedShape();
			// The times are in UTC and the second point comes five minutes later; the import test
			// expects that point's time back as the track's end time.
			track.Add(new Coordinate(47.61, -122.41), new DateTime(2026, 6, 1, 10, 0, 0, DateTimeKind.Utc));
			track.Add(new Coordinate(47.62, -122.42), new DateTime(2026, 6, 1, 10, 5, 0, DateTimeKind.Utc));
			return new ArrayList(new object[] { mark, route, track });
		}

		[Theory]
		[InlineData("objects.nso")]
		[InlineData("objects.gpx")]
		public void MarksRoutesAndTracks_ExportedToFile_AreImportedBack(string name)
		{
			ArrayList objects = MakeObjects();
			// Loads the action binders from the export bin's assembly so that Binder.GetAction can
			// find the export and import actions.
			Binder.AddBinders(new[] { typeof(ExportBin).Assembly });
			// Export to File with managers that have nothing selected exports nothing (no file asked for).
			Assert.False(Binder.GetAction("Action.ExportToFile").Execute(null, new ActionEventArgs(new object[] { mMarkers, mRoutes })));

			// Both InlineData cases use the same ExportAll call; only the extension of the file
			// name differs.
			string file = Path.Combine(mDir, name);
			Assert.True(ExportBin.ExportAll(objects, file, true));

			// The managers are now fresh and empty over second.nsd, so index 0 of each can only
			// hold the imported object.
			NewManagers("second");
			// The two flags go by ref and carry the answer to the same-name question from file to
			// file; no names exist yet here.
			bool applyToAll = false, replace = false;
			FileImporter importer = new FileImporter(null);
			// ImportError serves as the assertion message, so a failed import shows its reason.
			Assert.True(importer.ImportSingleFile(file, null, false, ref applyToAll, ref replace, true, null), importer.ImportError);

			Assert.Equal("Fuel dock", mMarkers[0].Name);
			// Nine decimal places: the coordinates must survive the round trip without rounding.
			Assert.Equal(-122.3321, mMarkers[0].Coordinate.LongitudeD, 9);
			Assert.Equal("Harbour run", mRoutes[0].Name);
			Assert.Equal(47.7, mRoutes[0][1].LatitudeD, 9);
			Trajectory track = (Trajectory)mTracks[0];
			Assert.Equal(2, track.Count);
			// The end time is compared after ToUniversalTime because the track may give back its
			// times in local time.
			Assert.Equal(new DateTime(2026, 6, 1, 10, 5, 0), track.EndTime.ToUniversalTime());
		}

		/// <summary>
		/// Import Previous Version runs Action.ImportDatabase on the chosen database; a database that
		/// can't be read is reported to the user and the action answers false.
		/// </summary>
		[Fact]
		public void PreviousDatabase_ItsObjectsAreImported()
		{
			MakeObjects();
			// Commit writes the objects into first.nsd before new managers open second.nsd, so the
			// import reads them from the file.
			mDatabase.Commit();
			NewManagers("second");
			Binder.AddBinders(new[] { typeof(ExportBin).Assembly });
			IAction import = Binder.GetAction("Action.ImportDatabase");
			// The chosen database goes in as the first Execute argument, as a FileInfo array.
			Assert.True(import.Execute(new[] { new FileInfo(Path.Combine(mDir, "first.nsd")) }, ActionEventArgs.Empty));
			Assert.Equal(new[] { 1, 1, 1 }, new[] { mMarkers.Count, mRoutes.Count, mTracks.Count });
			Assert.Equal("Fuel dock", mMarkers[0].Name);

			string broken = Path.Combine(mDir, "broken.nsd");
			File.WriteAllText(broken, "not a database");
			string shown = null;
			// The error for the broken file appears in a modal dialog. This timer fires every 100
			// ms, records the title of any visible modal form and closes it, so Execute returns
			// without a user.
			using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 })
			{
				timer.Tick += delegate
				{
					// The list is copied first because closing a form changes OpenForms while the
					// loop walks it.
					foreach (System.Windows.Forms.Form form in new ArrayList(System.Windows.Forms.Application.OpenForms))
						if (form.Modal && form.Visible)
						{
							shown = form.Text;
							form.Close();
						}
				};
				timer.Start();
				// Execute waits inside the dialog's message loop, where the timer's ticks are
				// handled.
				Assert.False(import.Execute(new[] { new FileInfo(broken) }, ActionEventArgs.Empty));
			}
			Assert.Equal("Import Database", shown);
		}

		[Fact]
		public void BadFilesAreRefused_AndSameNamedObjectsReplacedOnlyWhenAgreed()
		{
			FileImporter importer = new FileImporter(null);
			bool applyToAll = false, replace = false;
			string gpx = Path.Combine(mDir, "bad.gpx");
			// Cut-off XML is reported as not a GPX file.
			File.WriteAllText(gpx, "<gpx><wpt lat=\"47.6\" lon=\"-122.3\"><name>Cut off");
			Assert.False(importer.ImportSingleFile(gpx, null, false, ref applyToAll, ref replace, true, null));
			Assert.Contains("not a GPX file", importer.ImportError);
			// This file is well-formed, but latitude 95 is beyond 90, so it is refused as well.
			File.WriteAllText(gpx, "<gpx><wpt lat=\"95\" lon=\"-122.3\"/></gpx>");
			Assert.False(importer.ImportSingleFile(gpx, null, false, ref applyToAll, ref replace, true, null));
			string nso = Path.Combine(mDir, "bad.nso");
			File.WriteAllText(nso, "not a database");
			Assert.False(importer.ImportSingleFile(nso, null, false, ref applyToAll, ref replace, true, null));
			Assert.Contains("not a database", importer.ImportError);
			// None of the three bad files added a mark.
			Assert.Equal(0, mMarkers.Count);

			// A mark of a name already there: left out when the answer (for all) was no, replaces it on yes.
			ArrayList objects = MakeObjects();
			string file = Path.Combine(mDir, "again.gpx");
			ExportBin.ExportAll(objects, file, true);
			// Moving the local mark to 10,10 lets the latitude tell a replacement apart from a
			// skipped import.
			mMarkers[0].Coordinate = new Coordinate(10, 10);
			// applyToAll true with replace false answers no for every same-named object without
			// asking.
			applyToAll = true;
			replace = false;
			importer.ImportSingleFile(file, null, false, ref applyToAll, ref replace, true, null);
			Assert.Equal(1, mMarkers.Count);
			// The latitude is still 10, so the imported Fuel dock was left out.
			Assert.Equal(10, mMarkers[0].Coordinate.LatitudeD, 9);
			// With the answer yes, the imported mark takes the existing one's place: the count
			// stays 1 and latitude 47.6062 returns.
			replace = true;
			Assert.True(importer.ImportSingleFile(file, null, false, ref applyToAll, ref replace, true, null));
			Assert.Equal(1, mMarkers.Count);
			Assert.Equal(47.6062, mMarkers[0].Coordinate.LatitudeD, 9);
		}

		[Fact]
		public void FolderImport_OnItsThread_ReportsEachFileAndTheEnd()
		{
			string folder = Path.Combine(mDir, "import");
			// The subfolder makes the import search below the chosen folder.
			Directory.CreateDirectory(Path.Combine(folder, "sub"));
			ExportBin.ExportAll(MakeObjects(), Path.Combine(folder, "sub", "a.gpx"), true);
			NewManagers("second");
			// The " (b)" suffix keeps the second file's names apart from the first file's, so both
			// marks are added rather than matched.
			ArrayList others = MakeObjects();
			foreach (ProjectedShape shape in others)
				shape.Name += " (b)";
			ExportBin.ExportAll(others, Path.Combine(folder, "b.nso"), true);
			// A .txt file does not count as a supported file, so found must be 2.
			File.WriteAllText(Path.Combine(folder, "readme.txt"), "not an object file");
			// third.nsd starts empty, so the counts after the import come only from the folder.
			NewManagers("third");

			FileImporter importer = new FileImporter(null);
			ArrayList imported = new ArrayList();
			int found = -1;
			// The import runs on the importer's own thread; ImportFinished sets this event, and
			// the test waits on it for up to 10 seconds before reading what the handlers recorded.
			ManualResetEvent finished = new ManualResetEvent(false);
			importer.NewFilesFound += delegate(int count) { found = count; };
			importer.FileImported += delegate(string file) { imported.Add(Path.GetFileName(file)); };
			importer.ImportFinished += delegate { finished.Set(); };
			importer.SetOperation_ImportSupportedFiles(new string[] { folder });
			importer.Start();

			Assert.True(finished.WaitOne(10000));
			Assert.Equal(2, found);
			// b.nso in the folder itself is imported before a.gpx in its subfolder.
			Assert.Equal(new ArrayList(new[] { "b.nso", "a.gpx" }), imported);
			// Two marks are expected: Fuel dock and Fuel dock (b).
			Assert.Equal(2, mMarkers.Count);
			Assert.False(importer.IsPaused);
		}
	}
}
