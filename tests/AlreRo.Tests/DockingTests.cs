/*
 * Builds a dock in a fresh temporary database, closes it, opens the same file again through a new
 * DockManager and checks the dock came back with a numbered name and its two coordinates. Then it
 * works the manager's docking points: how many there are for each shape name, toggling one, the
 * static refresh event that toggle raises, and a point's state carried over to a new shape. The
 * formatter binder's product, version and assembly are set before any Database is built.
 */
using System;
using System.IO;
using AlreRo.Common.Fundamental.Database;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Modeling.Orienteering;
using AlreRo.Modules.DockingAddOn;
using Xunit;
using FormatterBinder = AlreRo.Common.Fundamental.Database.Formatter.Binder;

namespace AlreRo.Tests
{
	/// <summary>
	/// The docking module: docks kept in the program's database, and the vessel's docking points.
	/// </summary>
	public class DockingTests
	{
		[Fact]
		public void Docks_KeptInTheDatabase_DockingPointsFollowTheShape()
		{
			// The random eight-character suffix gives each run its own folder.
			string dir = Path.Combine(Path.GetTempPath(), "AlreRo-Docking-" + Guid.NewGuid().ToString("N").Substring(0, 8));
			Directory.CreateDirectory(dir);
			// These are static settings, so they stay in force for every later database in the
			// process.
			FormatterBinder.Product = "Argus";
			FormatterBinder.Version = new Version(3, 3, 0, 758);
			FormatterBinder.AddAssembly(typeof(ProgramState).Assembly);
			string file = Path.Combine(dir, "Argus.nsd");
			// The dock is written through this instance and closed, so the second instance below
			// can only find it in the file.
			IDatabase db = new Database(file, Database.SerializationMode.Binary, false);
			DockManager docks = new DockManager(db, new NumberServer(db));
			// No name is given here; "Dock 001" on reading back comes from the manager's numbering
			// through the NumberServer.
			ProjectedShape dock = docks.CreateAndAddProjectedShape();
			dock.Add(new Coordinate(44.1, -76.5));
			dock.Add(new Coordinate(44.1005, -76.5));
			db.Close();

			db = new Database(file, Database.SerializationMode.Binary, true);
			docks = new DockManager(db, new NumberServer(db));
			int count = 0;
			foreach (Dock d in docks)
			{
				Assert.Equal("Dock 001", d.Name);
				Assert.Equal(2, d.Count);
				count++;
			}
			// Exactly one dock was enumerated, so nothing was duplicated on reopening.
			Assert.Equal(1, count);
			db.Close();

			// The boat's 11 points, bow and sterns on; a toggle tells the docking cell.
			BoatDockingPoints points = docks.DockingPoints;
			Assert.Equal(11, points.Count);
			Assert.True(points.GetDockingPoint(0).IsOn);
			Assert.False(points.GetDockingPoint(1).IsOn);
			int refreshed = 0;
			// The event is static, so the handler is removed right after the toggle; refreshed
			// being 1 shows a single toggle raises it once.
			EventHandler refresh = (s, e) => refreshed++;
			DockManager.RefreshSettingsInDockingCell += refresh;
			points.Toggle(1);
			DockManager.RefreshSettingsInDockingCell -= refresh;
			Assert.True(points.GetDockingPoint(1).IsOn);
			Assert.Equal(1, refreshed);

			// Ship: 7 points; a point of the same name keeps its state.
			points.ShapeName = "Ship";
			// Index 1 is a different point under "Ship" but still on, because it shares the
			// toggled point's name.
			Assert.Equal(7, points.Count);
			Assert.Equal("StarboardFrontEdge", points.GetDockingPoint(1).Name);
			Assert.True(points.GetDockingPoint(1).IsOn);
			points.ShapeName = "Ship2";
			Assert.Equal(9, points.Count);
			Directory.Delete(dir, true);
		}
	}
}
