/*
 * Drives two QuickStart wizards through their modal windows. A WinForms timer looks every 100 ms
 * for the open modal form's current page and hands each newly shown page, once, to the test's own
 * action, which fills in fields and clicks Next (Cancel on the finish page). The device test runs
 * a script-driven serial device on a free ttyUSB path and checks that the wizard connects the
 * GPSManager to it. The importer test builds a folder with one GPX file and one text file and
 * checks that only the GPX waypoint becomes a marker. Each test registers its own components and
 * puts the earlier ones back in finally.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using AlreRo.Common.Components.QuickStart.Wizards.DeviceFinder;
using AlreRo.Common.Fundamental.Database;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Interactive.GPS;
using AlreRo.Common.Interactive.Importer;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Interactive.Mapping;
using AlreRo.Common.Interactive.Objects;
using AlreRo.Common.Interactive.NMEA;
using AlreRo.Common.Utility.SerialComm;
using AlreRo.Components.QuickStart.Wizards;
using AlreRo.Components.QuickStart.Wizards.ObjectImporter;
using Xunit;
using FormatterBinder = AlreRo.Common.Fundamental.Database.Formatter.Binder;
using Timer = System.Windows.Forms.Timer;

namespace AlreRo.Tests
{
	/// <summary>
	/// The wizard runs a modal window; Mono's WinForms takes no other window work beside it.
	/// </summary>
	[CollectionDefinition("Modal windows", DisableParallelization = true)]
	public class ModalWindows
	{
	}

	/// <summary>
	/// Being in the collection defined above, whose parallelization is disabled, these tests never
	/// run alongside another test.
	/// </summary>
	[Collection("Modal windows")]
	public class QuickStartTests
	{
		/// <summary>
		/// Runs the wizard as the user would: each page, once shown, gets its action (a page with
		/// none is left to move on by itself). Returns the captions of the pages shown; a wizard
		/// still open after 30 s is closed.
		/// </summary>
		private static List<string> Run(Wizard wizard, Action<WizardPage> act)
		{
			// Doubles as the record of which pages have had their action, keyed by caption, so a
			// page still up on later ticks is acted on once; a second page with the same caption
			// would get no action.
			List<string> shown = new List<string>();
			Stopwatch watch = Stopwatch.StartNew();
			// A WinForms timer ticks on the UI thread through the message loop the modal wizard
			// pumps, so the handler runs while Execute below is blocked.
			Timer timer = new Timer { Interval = 100 };
			timer.Tick += delegate
			{
				Form form = System.Windows.Forms.Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
				// After 30 s the modal form is closed, so Execute returns and the caption asserts
				// fail instead of the test hanging.
				if (form != null && watch.Elapsed.TotalSeconds > 30)
					form.Close();
				// Only the first WizardPage among the form's direct controls is taken as the page
				// on show.
				WizardPage page = form == null ? null : form.Controls.OfType<WizardPage>().FirstOrDefault();
				if (page == null || shown.Contains(page.Caption))
					return;
				// Marked before the action runs, so later ticks that still find this page skip it.
				shown.Add(page.Caption);
				act(page);
			};
			timer.Start();
			// Blocks until the wizard's window closes; only then is the timer stopped.
			wizard.Execute(null);
			timer.Stop();
			return shown;
		}

		private static void Click(WizardPage page, string button)
		{
			// First throws if no button of that name is a direct child of the page.
			page.Controls.OfType<Button>().First(b => b.Name == button).PerformClick();
		}

		[Fact]
		public void DeviceFinderWizard_FindsTheGpsOnItsPortAndConnectsIt()
		{
			// The stand-in GPS (stubs/NmeaDevice, its GPS sentences) with its port where a USB serial
			// adapter appears, a ttyUSB number of its own.
			string name = "qs" + Guid.NewGuid().ToString("N").Substring(0, 8), sentences = Path.Combine(Path.GetTempPath(), name + ".nmea");
			// Start is 100 plus Random.Next(800), so 100 to 899; for example start 412 tries
			// ttyUSB412 to ttyUSB511 and takes the first path not present.
			string port = Enumerable.Range(100 + new Random().Next(800), 100).Select(n => "/dev/ttyUSB" + n).First(p => !File.Exists(p));
			string script = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NmeaDevice", "nmea-device.sh");
			// Only lines beginning "$GP" are copied into the temporary sentence file the device is
			// given.
			File.WriteAllLines(sentences, File.ReadAllLines(Path.Combine(Path.GetDirectoryName(script), "sentences.nmea")).Where(l => l.StartsWith("$GP")));
			object registered = ComponentToolbox.GetComponent("GPSManager");
			GPSManager gps = new GPSManager();
			ComponentToolbox.RegisterComponent("GPSManager", gps);
			Process device = Process.Start(new ProcessStartInfo("bash", String.Join(" ", script, name, sentences, port)) { UseShellExecute = false, RedirectStandardOutput = true });
			// Waits up to 10 s for the script to create the port; if it never appears,
			// Assert.Contains below fails.
			for (Stopwatch clock = Stopwatch.StartNew(); !File.Exists(port) && clock.Elapsed.TotalSeconds < 10; )
				Thread.Sleep(100);
			try
			{
				Assert.Contains(EnumComPorts.EnumerateComPorts(), p => p.strDevPath == port);
				DeviceFinderWizard wizard = new DeviceFinderWizard(null);
				wizard.Initialize();
				List<string> shown = Run(wizard, page =>
				{
					// The automatic search page gets no click; it moves on by itself.
					if (page is AutoFindPage)
						return;
					if (page is DeviceOptionsPage)
					{
						// The stand-in device's port is chosen from the wizard's list (the other ports are not searched).
						ListBox[] lists = page.Controls.Find("mPanel", false)[0].Controls.OfType<ListBox>().ToArray();
						// The baud list is told apart by holding 4800; the port list is the first
						// other list.
						ListBox bauds = lists.First(l => l.Items.Contains(4800));
						ListBox ports = lists.First(l => l != bauds);
						ports.ClearSelected();
						// Single throws unless exactly one listed port has the device's path.
						ports.SetSelected(ports.Items.IndexOf(ports.Items.Cast<PortInfo>().Single(p => p.strDevPath == port)), true);
						bauds.ClearSelected();
						bauds.SetSelected(bauds.Items.IndexOf(4800), true);
					}
					// The finish page is left with Cancel; the asserts below show the connection
					// and its options are already in place by then.
					Click(page, page is AlreRo.Common.Components.QuickStart.Wizards.DeviceFinder.FinishedPage ? "mCancelButton" : "mNextButton");
				});

				Assert.Equal(new[] { "Device Finding Wizard : Introduction", "Device Finding Wizard : Device Options",
					"Device Finding Wizard : Searching for Devices", "Device Finding Wizard : Devices Found",
					"Device Finding Wizard : Auto Connect", "Device Finding Wizard : Finished" }, shown);
				Assert.Equal(port, gps.Listener.Options.COMPort);
				Assert.Equal(4800, gps.Listener.Options.Baudrate);
				Assert.True(gps.Listener.IsConnected);
				Assert.True(gps.Listener.Options.ConnectOnStartUp);
			}
			finally
			{
				gps.Disconnect();
				Process.Start("kill", "-TERM " + device.Id).WaitForExit();   // (it takes its links away)
				device.WaitForExit();
				File.Delete(sentences);
				// Puts back whatever GetComponent returned before the test.
				ComponentToolbox.RegisterComponent("GPSManager", registered);
			}
		}

		[Fact]
		public void ObjectImporterWizard_FindsTheObjectFilesInAFolderAndImportsThem()
		{
			string dir = Path.Combine(Path.GetTempPath(), "qs" + Guid.NewGuid().ToString("N").Substring(0, 8));
			Directory.CreateDirectory(dir);
			// A single waypoint named "Fuel dock"; notes.txt gives the search a file it should
			// pass over.
			File.WriteAllText(Path.Combine(dir, "marks.gpx"), "<?xml version=\"1.0\"?><gpx version=\"1.1\" creator=\"test\" xmlns=\"http://www.topografix.com/GPX/1/1\">" +
				"<wpt lat=\"47.6062\" lon=\"-122.3321\"><name>Fuel dock</name></wpt></gpx>");
			File.WriteAllText(Path.Combine(dir, "notes.txt"), "not an object file");
			string[] names = { "ViewManager", "NumberServer", "MarkerManager" };
			// Kept in the order of names so finally can restore them index by index.
			object[] registered = names.Select(ComponentToolbox.GetComponent).ToArray();
			FormatterBinder.Product = "Argus";
			FormatterBinder.Version = new Version(3, 3, 0, 758);
			FormatterBinder.AddAssembly(typeof(ProgramState).Assembly);
			ViewManager views = new ViewManager(new MapManager());
			views.ObjectManager = new ObjectManager(views, null, null);
			// The database file lives in the test folder, which finally deletes after closing it.
			IDatabase db = new Database(Path.Combine(dir, "Argus.nsd"), Database.SerializationMode.Binary, false);
			NumberServer numbers = new NumberServer(db);
			MarkerManager markers = new MarkerManager(db, numbers);
			ComponentToolbox.RegisterComponent("ViewManager", views);
			ComponentToolbox.RegisterComponent("NumberServer", numbers);
			ComponentToolbox.RegisterComponent("MarkerManager", markers);
			try
			{
				ObjectImporterWizard wizard = new ObjectImporterWizard(new FileImporter(null), null);
				wizard.Initialize();
				List<string> shown = Run(wizard, page =>
				{
					if (page is FindObjectsPageBase || page is ImportObjectsPage)
						return;
					if (page is AlreRo.Components.QuickStart.Wizards.ObjectImporter.SearchOptionsPage)
					{
						// "Search for objects in the following locations" is the default: the folder is included.
						StartFixture.AllControls(page).OfType<CheckBox>().First(c => c.Name == "mIncludeCheckBox").Checked = true;
						StartFixture.AllControls(page).OfType<TextBox>().First().Text = dir;
					}
					if (page is ObjectFormatPage)
						StartFixture.AllControls(page).OfType<CheckBox>().First(c => c.Text == "GPX Object (gpx)").Checked = true;
					Click(page, page is AlreRo.Components.QuickStart.Wizards.ObjectImporter.FinishedPage ? "mCancelButton" : "mNextButton");
				});

				// The searching and importing pages move on by themselves (they may pass between two looks).
				Assert.Equal(new[] { "Object Import Wizard: Introduction", "Object Import Wizard: Search Options",
					"Object Import Wizard: Object Formats", "Object Import Wizard: Select Objects to Import",
					"Object Import Wizard: Finish" }, shown.Where(c => !c.EndsWith("Searching for Objects") && !c.EndsWith("Importing Objects")));
				// Only marks.gpx is among the found files, so the text file was not taken.
				Assert.Equal(new ArrayList { Path.Combine(dir, "marks.gpx") }, wizard.GetData("ObjectFilenamesArrayList"));
				// The imported waypoint is the first marker.
				Assert.Equal("Fuel dock", markers[0].Name);
			}
			finally
			{
				for (int i = 0; i < names.Length; i++)
					ComponentToolbox.RegisterComponent(names[i], registered[i]);
				// Closed before the folder holding its file is deleted.
				db.Close();
				Directory.Delete(dir, true);
			}
		}
	}
}
