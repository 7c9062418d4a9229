/*
 * Runs the data jobs against real databases in a temporary folder: the ProcessZipFile action,
 * BackupFiles followed by a FileImporter restore, the managers' filter search and the chart
 * engine's object search. Each test builds its managers over a fresh database through NewManagers,
 * which registers them in ComponentToolbox; the imported or restored marks are then read back from
 * mMarkers. Register keeps the first component each name held, so Dispose can put the originals
 * back. The constructor stamps the formatter binder before any database is created and loads the
 * action binders that Binder.GetAction resolves later.
 */
using System;
using System.Collections;
using System.IO;
using System.Threading;
using AlreRo.AlreRoWpfControls.WPFControls.BackupAndRestore;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Collections.Filters;
using AlreRo.Common.Fundamental.Database;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Interactive.ExportBin;
using AlreRo.Common.Interactive.Importer;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Interactive.Mapping;
using AlreRo.Common.Interactive.Mapping.View;
using AlreRo.Common.Interactive.Objects;
using AlreRo.Common.Modeling.Orienteering;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;
using Action = AlreRo.Common.Fundamental.Actions.Action;
using FormatterBinder = AlreRo.Common.Fundamental.Database.Formatter.Binder;

namespace AlreRo.Tests
{
	/// <summary>
	/// The data jobs: a zip file imported, the data folder backed up and restored, the NavManager's
	/// search over the managers and the chart engine's object search.
	/// </summary>
	[Collection("ImportExport")]
	public class DataJobTests : IDisposable
	{
		/// <summary>
		/// Unique per instance: the first 8 hex digits of a new GUID, so leftover folders from
		/// earlier runs are never reused.
		/// </summary>
		private readonly string mDir = Path.Combine(Path.GetTempPath(), "AlreRo-DataJob-" + Guid.NewGuid().ToString("N").Substring(0, 8));
		private readonly Hashtable mReplaced = new Hashtable();
		/// <summary>
		/// Always the MarkerManager from the latest NewManagers call; AddMark and the assertions
		/// use it.
		/// </summary>
		private MarkerManager mMarkers;
		/// <summary>
		/// Set only by the backup test; Dispose closes it only when it is set.
		/// </summary>
		private DatabaseManager mDatabases;

		public DataJobTests()
		{
			Directory.CreateDirectory(mDir);
			// Stamped before the first Database is created, so every database written here carries
			// this product and version.
			FormatterBinder.Product = "Argus";
			FormatterBinder.Version = new Version(3, 3, 0, 758);
			FormatterBinder.AddAssembly(typeof(ProgramState).Assembly);
			ViewManager views = new ViewManager(new MapManager());
			views.ObjectManager = new ObjectManager(views, null, null);
			Register("ViewManager", views);
			// Makes the actions of that assembly available to Binder.GetAction by name.
			Binder.AddBinders(new[] { typeof(ExportBin).Assembly });
		}

		public void Dispose()
		{
			// The backup test's databases are closed before their folder is deleted.
			if (mDatabases != null)
				mDatabases.Close();
			foreach (DictionaryEntry entry in mReplaced)
				ComponentToolbox.RegisterComponent((string)entry.Key, entry.Value);
			Directory.Delete(mDir, true);
		}

		private void Register(string name, object component)
		{
			// Only the first replacement is remembered: NewManagers runs twice in one test, and
			// the second call must not record the first test manager as the original.
			if (!mReplaced.ContainsKey(name))
				mReplaced[name] = ComponentToolbox.GetComponent(name);
			ComponentToolbox.RegisterComponent(name, component);
		}

		/// <summary>Managers over the database, registered as StartupManager registers them.</summary>
		private void NewManagers(IDatabase db)
		{
			// One NumberServer is shared by the three managers over the same database.
			NumberServer numbers = new NumberServer(db);
			Register("NumberServer", numbers);
			Register("RouteManager", new RouteManager(db, numbers));
			// Assigning inside the call keeps mMarkers pointing at the manager that was just
			// registered.
			Register("MarkerManager", mMarkers = new MarkerManager(db, numbers));
			Register("TrackManager", new TrackManager(db, numbers));
		}

		private IDatabase NewDatabase(string name)
		{
			return new Database(Path.Combine(mDir, name + ".nsd"), Database.SerializationMode.Binary, false);
		}

		private Marker AddMark(string name, double lat, double lon)
		{
			// Created through the manager, so the mark belongs to it at once and counts in
			// mMarkers.
			Marker mark = (Marker)mMarkers.CreateAndAddProjectedShape();
			mark.Name = name;
			mark.Coordinate = new Coordinate(lat, lon);
			return mark;
		}

		[Fact]
		public void ZipFile_ItsObjectFilesAreImported_AMissingOneFails()
		{
			// The first database only produces the export: the mark written to marks.nso is
			// imported later into the second database.
			NewManagers(NewDatabase("first"));
			string folder = Path.Combine(mDir, "zip");
			Directory.CreateDirectory(folder);
			ExportBin.ExportAll(new ArrayList { AddMark("Fuel dock", 47.6, -122.3) }, Path.Combine(folder, "marks.nso"), true);
			File.WriteAllText(Path.Combine(folder, "buoy.gpx"), "<gpx><wpt lat=\"47.5\" lon=\"-122.4\"><name>Buoy</name></wpt></gpx>");
			// Not an object file: it is still extracted, as one of the three paths, but adds no
			// mark.
			File.WriteAllText(Path.Combine(folder, "readme.txt"), "not an object file");
			string zip = Path.Combine(mDir, "objects.zip");
			// The three files are zipped at the root of the archive, without recursion or a
			// filter.
			new FastZip().CreateZip(zip, folder, false, null);

			// A fresh database and managers, so the only marks present are the imported ones.
			NewManagers(NewDatabase("second"));
			Action action = (Action)Binder.GetAction("Action.ProcessZipFile");
			// The wizard's parameter, false, takes the plain import.
			Assert.True(action.Execute(zip, new ActionEventArgs(new object[] { false })));
			// ReturnValue holds the paths of the extracted files; they share one folder, which is
			// removed here.
			string[] extracted = (string[])action.ReturnValue;
			Assert.Equal(3, extracted.Length);
			Directory.Delete(Path.GetDirectoryName(extracted[0]), true);
			// The GPX waypoint comes first, then the NSO mark; readme.txt adds nothing.
			Assert.Equal(new[] { "Buoy", "Fuel dock" }, new[] { mMarkers[0].Name, mMarkers[1].Name });
			Assert.Equal(-122.4, mMarkers[0].Coordinate.LongitudeD, 9);
			// A zip file that doesn't exist makes Execute return false.
			Assert.False(action.Execute(Path.Combine(mDir, "none.zip"), ActionEventArgs.Empty));
		}

		[Fact]
		public void Backup_CopiesTheWrittenDatabases_RestoreImportsTheirObjects()
		{
			string data = Path.Combine(mDir, "data");
			Directory.CreateDirectory(data);
			mDatabases = new DatabaseManager(Path.Combine(data, "Argus.nsd"), Path.Combine(data, "Charts.nsd"), Path.Combine(data, "Tracks.nsd"));
			mDatabases.Open();
			Register("DatabaseManager", mDatabases);
			NewManagers(mDatabases.Primary);
			AddMark("Fuel dock", 47.6, -122.3);

			// The mark isn't committed yet: the backup writes the open databases first.
			string folder = BackupFiles.Backup(data, mDir);
			// "Argus Backup " is 13 characters and the date 10, so only the first 23 characters of
			// the folder name are compared.
			Assert.Equal("Argus Backup " + DateTime.Now.ToString("yyyy-MM-dd"), Path.GetFileName(folder).Substring(0, 23));
			string[] databases = BackupFiles.GetDatabases(folder);
			// One file for each of the three databases the DatabaseManager opened.
			Assert.Equal(3, databases.Length);
			// A folder that doesn't exist gives an empty array rather than an exception.
			Assert.Empty(BackupFiles.GetDatabases(Path.Combine(mDir, "not a backup")));

			NewManagers(NewDatabase("restored"));
			FileImporter importer = new FileImporter(null);
			ManualResetEvent finished = new ManualResetEvent(false);
			// The import runs asynchronously; the handler sets the event the test waits on.
			importer.ImportFinished += delegate { finished.Set(); };
			importer.SetOperation_ImportSupportedFiles(databases);
			importer.Start();
			// Waits up to 10 s for the import before the restored mark is checked.
			Assert.True(finished.WaitOne(10000));
			Assert.Equal(1, mMarkers.Count);
			Assert.Equal("Fuel dock", mMarkers[0].Name);
		}

		/// <summary>The search as the NavManager's SearchControl runs it on a manager.</summary>
		private ArrayList Search(ISearchableManager manager, Filter filter)
		{
			// The filter is enabled before UpdateFilters runs and before it is set on the manager;
			// FilterList then yields only the shapes it passes.
			filter.Enabled = true;
			manager.UpdateFilters();
			manager.Filter = filter;
			ArrayList names = new ArrayList();
			foreach (ProjectedShape shape in manager.FilterList)
				names.Add(shape.Name);
			return names;
		}

		/// <summary>The advanced filters (the date ticked or not, "Past week" picked) and'ed with an Or of the text filters.</summary>
		private AndFilter TextSearch(string text, bool pastWeek)
		{
			AndFilter search = new AndFilter();
			OrFilter textFilter = new OrFilter();
			foreach (Filter filter in mMarkers.Filters)
			{
				// Every regular-expression filter takes the text and joins the Or group, so a
				// match in any one of them is enough.
				if (filter is RegularExpressionFilter)
				{
					((RegularExpressionFilter)filter).SearchString = text;
					textFilter.AddFilter(filter);
				}
				else if (filter.Name == "Date")
				{
					((DomainFilter)filter)[1] = true;
					// Index 1 is ticked on every call; pastWeek only switches the filter on, so
					// with false it stays in the And but disabled.
					filter.Enabled = pastWeek;
					search.AddFilter(filter);
				}
			}
			search.AddFilter(textFilter);
			return search;
		}

		[Fact]
		public void NavManagerSearch_ByNameOrDescription_Date_AndPlainTextForABadExpression()
		{
			NewManagers(NewDatabase("search"));
			AddMark("Fuel dock", 47.6, -122.3);
			AddMark("Anchorage", 47.6, -122.3).Description = "fuel nearby";
			AddMark("Fuel (old)", 47.6, -122.3).Date = DateTime.Now.AddDays(-30);
			// "d.ck$" matches the name "Fuel dock", and "NEARBY" matches the description "fuel
			// nearby" regardless of case; "Fuel (old)" matches neither.
			Assert.Equal(new ArrayList { "Fuel dock", "Anchorage" }, Search(mMarkers, TextSearch("d.ck$|NEARBY", false)));
			// The date filter ticked with "Past week" leaves out the older mark.
			Assert.Equal(3, Search(mMarkers, TextSearch("fuel", false)).Count);
			Assert.Equal(new ArrayList { "Fuel dock", "Anchorage" }, Search(mMarkers, TextSearch("fuel", true)));
			// "FUEL (" is not a valid expression because its group is never closed, so it is
			// matched as plain text, still ignoring case.
			Assert.Equal(new ArrayList { "Fuel (old)" }, Search(mMarkers, TextSearch("FUEL (", false)));
			// An empty And passes all three marks; an empty Or passes none.
			Assert.Equal(3, Search(mMarkers, new AndFilter()).Count);
			Assert.Empty(Search(mMarkers, new OrFilter()));
		}

		[Fact]
		public void EngineSearch_NearestFirstWithinTheView_ByNameAnywhere()
		{
			// Each object is added as a class number, latitude, longitude and attribute text;
			// OBJNAM gives the name that ToString returns.
			ChartEngine.GeoControl engine = new ChartEngine.GeoControl();
			engine.AddObject(75, 47.7, -122.3, "OBJNAM=North light");
			engine.AddObject(75, 47.65, -122.3, "OBJNAM=Harbour light\nCOLOUR=3");
			engine.AddObject(76, 47.61, -122.3, "OBJNAM=Harbour buoy");
			engine.AddObject(75, 49.0, -122.3, "OBJNAM=Far harbour light");
			ZenriTixViewState state = new ZenriTixViewState(engine);
			// Only the centre is set; the object at 49.0 lies outside the view this gives.
			state.CenterCoordinate = new Coordinate(47.6, -122.3);

			// Class 75 objects within the view, nearest to the centre first: Harbour light, 0.05°
			// away, before North light, 0.1° away; Far harbour light, 1.4° away, is left out.
			ZenriTixObject[] lights = state.FindNearestObjects(75, state.CenterCoordinate);
			Assert.Equal(new[] { "Harbour light", "North light" }, Array.ConvertAll(lights, o => o.ToString()));
			// With no object of class 77 the result is null, not an empty array.
			Assert.Null(state.FindNearestObjects(77, state.CenterCoordinate));
			// Find matches "HARBOUR" anywhere in the name, ignoring case, across classes and
			// beyond the view, nearest first: 47.61, then 47.65, then 49.0.
			Assert.Equal(new[] { "Harbour buoy", "Harbour light", "Far harbour light" },
				Array.ConvertAll(state.Find("HARBOUR"), o => o.ToString()));
		}
	}
}
