using System;
using System.IO;
using AlreRo.Common.Fundamental.Database;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Resources;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Interactive.Managers;
using Xunit;
using FormatterBinder = AlreRo.Common.Fundamental.Database.Formatter.Binder;

namespace AlreRo.Tests
{
	/// <summary>
	/// The databases of a start in a folder of the test's own: stamped as at start, opened as
	/// StartupManager opens them, removed after the test.
	/// </summary>
	public abstract class DatabaseTestBase : IDisposable
	{
		protected readonly string mDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

		protected DatabaseTestBase()
		{
			// As BinaryFormatterTypeBindings stamps the databases at start.
			FormatterBinder.Product = "Argus";
			FormatterBinder.Version = new Version(3, 3, 0, 758);
			FormatterBinder.AddAssembly(typeof(ProgramState).Assembly);
		}

		public void Dispose()
		{
			Directory.Delete(mDir, true);
		}

		protected DatabaseManager OpenDatabases()
		{
			// StartupManager.InitializeDatabase: the three files in the data folder.
			DatabaseManager dbm = new DatabaseManager(Path.Combine(mDir, "Argus.nsd"),
				Path.Combine(mDir, "Charts.nsd"), Path.Combine(mDir, "Tracks.nsd"));
			dbm.Open();
			return dbm;
		}
	}

	public class DatabaseTests : DatabaseTestBase
	{

		/// <summary>
		/// Start (databases created, state loaded), a change, the save (Operative.Save order) and
		/// close on exit; the next start finds the state again.
		/// </summary>
		[Fact]
		public void StateSavedOnExit_IsLoadedAtTheNextStart()
		{
			DatabaseManager dbm = OpenDatabases();
			ProgramState ps = ProgramState.Initialize(dbm.Primary);
			new NumberServer(dbm.Primary);
			Option options = Option.Load(ps);
			ProgramColors colors = ProgramColors.OnLoad(ps);
			ApplicationManager.OnLoad(ps);

			options.SetApplicationColorMode("Night");
			colors.BackColor_Dusk = System.Drawing.Color.Navy;
			ApplicationManager.PrimaryDataSource = "ZenriTixMax";
			ps["LayoutList"] = new System.Collections.ArrayList { "Planning.nsl" };

			colors.Save(ps);
			ps.Store(dbm.Primary);
			dbm.Close();
			Assert.True(File.Exists(Path.Combine(mDir, "Tracks.nsd")));

			dbm = OpenDatabases();
			ps = ProgramState.Initialize(dbm.Primary);
			Assert.Equal(ApplicationColorMode.Night_2, Option.Load(ps).ApplicationColorMode);
			Assert.Equal(System.Drawing.Color.Navy.ToArgb(), ProgramColors.OnLoad(ps).BackColor_Dusk.ToArgb());
			Assert.Equal("ZenriTixMax", ps["PrimaryDataSource"]);
			Assert.Equal("Planning.nsl", ((System.Collections.ArrayList)ps["LayoutList"])[0]);
			dbm.Close();
		}

		/// <summary>
		/// A database of another product, of a later version, or no database at all is refused
		/// with the exception StartupManager.HandleDatabaseException tells apart.
		/// </summary>
		[Fact]
		public void ForeignNewerOrDamagedDatabase_IsRefused()
		{
			OpenDatabases().Close();

			FormatterBinder.Product = "Other";
			Assert.Throws<IncompatibleProductException>(() => OpenDatabases());
			FormatterBinder.Product = "Argus";

			FormatterBinder.Version = new Version(3, 2);
			UnsupportedVersionException e = Assert.Throws<UnsupportedVersionException>(() => OpenDatabases());
			Assert.Equal(new Version(3, 3, 0, 758), e.DatabaseVersion);
			FormatterBinder.Version = new Version(3, 3, 0, 758);

			File.WriteAllText(Path.Combine(mDir, "Charts.nsd"), "not a database");
			Assert.Throws<InvalidDatabaseException>(() => OpenDatabases());
		}
	}
}
