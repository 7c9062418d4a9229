using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using AlreRo.Application.Layouts;
using AlreRo.ChartUpdaterLibrary.Classes;
using AlreRo.ChartUpdaterLibrary.Controls;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Database;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Viewable;
using AlreRo.Common.Interactive.Mapping;
using AlreRo.Common.Interactive.Viewable;
using AlreRo.Common.Modeling.Mapping.Chart;
using AlreRo.Common.Modeling.Mapping.Chart.Vector.S57.VectorChart;
using AlreRo.Components.QuickStart.Wizards;
using AlreRo.Components.QuickStart.Wizards.ChartImporter;
using ChartUpdateServer;
using Xunit;
using Binder = AlreRo.Common.Fundamental.Binders.Binder;
using Timer = System.Windows.Forms.Timer;

namespace AlreRo.Tests
{
	/// <summary>
	/// Charts imported into the chart database from what their files say (S-57 cells and their
	/// updates, BSB headers): through the chart import wizard, the chart actions, the chart
	/// updater's downloads and ApplyS57Updates; the NavManager's Charts node lists them.
	/// </summary>
	[Collection("Modal windows")]
	public class ChartImportTests : StartFixture
	{
		private const string BSB = "! made for the tests\r\nVER/3.0\r\nBSB/NA=ADMIRALTY INLET,NU=18449,RA=9000,\r\n    7000,DU=254\r\n"
			+ "KNP/SC=25000,GD=NAD83,PR=MERCATOR\r\nPLY/1,48.2,-122.8\r\nPLY/2,48.2,-122.4\r\nPLY/3,47.9,-122.4\r\nPLY/4,47.9,-122.8\r\n\x1a\0\x07";
		private static readonly ActionEventArgs None = ActionEventArgs.Empty;

		#region Chart files
		/// <summary>The bytes: text as it is, a byte, 2-byte short and 4-byte int values least significant first.</summary>
		private static byte[] Bytes(params object[] parts)
		{
			List<byte> bytes = new List<byte>();
			foreach (object part in parts)
				bytes.AddRange(part is string ? Encoding.ASCII.GetBytes((string)part) : part is byte ? new[] { (byte)part }
					: part is short ? BitConverter.GetBytes((short)part) : BitConverter.GetBytes((int)part));
			return bytes.ToArray();
		}

		/// <summary>An ISO 8211 record (descriptive or data) of the tagged fields, each ended by the field terminator.</summary>
		private static byte[] Record(bool descriptive, params object[] tagsAndFields)
		{
			List<byte> area = new List<byte>();
			StringBuilder directory = new StringBuilder();
			for (int i = 0; i < tagsAndFields.Length; i += 2)
			{
				byte[] field = tagsAndFields[i + 1] as byte[] ?? Bytes("1600;&   " + tagsAndFields[i + 1]);
				directory.AppendFormat("{0}{1:000}{2:0000}", tagsAndFields[i], field.Length + 1, area.Count);
				area.AddRange(field);
				area.Add(0x1E);
			}
			directory.Append('\x1E');
			string leader = String.Format("{0:00000}{1}{2:00000}{3}3404", 24 + directory.Length + area.Count, descriptive ? "3LE1 09" : " D     ", 24 + directory.Length, descriptive ? " ! " : "   ");
			return Bytes(leader + directory).Concat(area).ToArray();
		}

		/// <summary>
		/// An S-57 data set as the program reads it: the DSID, DSPM and SG2D fields (the S-57
		/// layouts); a cell (update 0) with its scale and coordinates (degrees x 10^7), an update
		/// with its DSID alone.
		/// </summary>
		private static void WriteS57(string file, int update, int scale = 0, params int[] coordinates)
		{
			byte[] described = Record(true,
				"DSID", "DSID\x1fRCNM!RCID!EXPP!INTU!DSNM!EDTN!UPDN!UADT!ISDT!STED!PRSP!PSDN!PRED!PROF!AGEN!COMT\x1f(b11,b14,2b11,3A,2A(8),R(4),b11,2A,b11,b12,A)",
				"DSPM", "DSPM\x1fRCNM!RCID!HDAT!VDAT!SDAT!CSCL!DUNI!HUNI!PUNI!COUN!COMF!SOMF!COMT\x1f(b11,b14,3b11,b14,4b11,2b14,A)",
				"SG2D", "SG2D\x1f*YCOO!XCOO\x1f(2b24)");
			byte[] dsid = Bytes((byte)10, 1, (byte)(update == 0 ? 1 : 2), (byte)5, Path.GetFileName(file) + "\x1f" + "1\x1f" + update + "\x1f" + "2024010120240101" + "03.1",
				(byte)1, "\x1f" + "2.0\x1f", (byte)1, (short)550, "\x1f");
			byte[] dspm = Bytes((byte)20, 1, (byte)2, (byte)17, (byte)23, scale, (byte)1, (byte)1, (byte)1, (byte)1, 10000000, 10, "\x1f");
			File.WriteAllBytes(file, update > 0 ? described.Concat(Record(false, "DSID", dsid)).ToArray()
				: described.Concat(Record(false, "DSID", dsid, "DSPM", dspm)).Concat(Record(false, "SG2D", Bytes(coordinates.Cast<object>().ToArray()))).ToArray());
		}

		/// <summary>The folder of charts a user has: two S-57 cells (one with its first update), a BSB chart and a text file.</summary>
		private string Charts()
		{
			string folder = Path.Combine(mDir, "charts");
			Directory.CreateDirectory(folder);
			WriteS57(Path.Combine(folder, "US5WA22M.000"), 0, 22000, 476000000, -1224500000, 477000000, -1223000000);
			WriteS57(Path.Combine(folder, "US5WA22M.001"), 1);
			WriteS57(Path.Combine(folder, "US5WA23M.000"), 0, 12000, 475000000, -1225000000, 475500000, -1224000000);
			File.WriteAllText(Path.Combine(folder, "18449_1.KAP"), BSB);
			File.WriteAllText(Path.Combine(folder, "readme.txt"), "Charts of Puget Sound.");
			return folder;
		}

		/// <summary>The chart entries in Charts.nsd, by name.</summary>
		private SingleChartInfo[] Stored()
		{
			return new Database(Path.Combine(mDir, "Charts.nsd"), Database.SerializationMode.BinaryPacked, true)
				.GetObjects(typeof(SingleChartInfo)).Cast<SingleChartInfo>().OrderBy(c => c.ViewableName).ToArray();
		}

		private static double[] Bounds(SingleChartInfo chart)
		{
			return new[] { chart.South, chart.West, chart.North, chart.East };
		}
		#endregion

		#region Windows
		/// <summary>The main window, active as the user's click makes it; not shown (one window a test run).</summary>
		private LayoutController ActivateWindow()
		{
			LayoutController window = mLayouts.NewWindow(false, false, false, false);
			typeof(LayoutManager).GetField("mActive", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(mLayouts, window);
			return window;
		}

		/// <summary>
		/// Makes the call and answers the modal windows it opens as the user would, looking every
		/// 100 ms: a file dialog is given the file and opened, a message box is answered OK, a
		/// wizard page gets the button its choice names (from the page and the boxes answered so
		/// far; null: none) clicked once it is enabled. Returns the captions of the dialogs and
		/// pages shown; a window still open after 30 s is closed.
		/// </summary>
		private static List<string> Run(System.Action call, Func<WizardPage, int, string> choose, string file = null)
		{
			List<string> shown = new List<string>();
			int boxes = 0;
			Stopwatch watch = Stopwatch.StartNew();
			using (Timer timer = new Timer { Interval = 100 })
			{
				timer.Tick += delegate
				{
					Form form = System.Windows.Forms.Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
					if (form == null || watch.Elapsed.TotalSeconds > 30)
					{
						if (form != null)
							form.Close();
						return;
					}
					WizardPage page = form.Controls.OfType<WizardPage>().FirstOrDefault();
					string caption = page != null ? page.Caption : form.Text;
					if ((page != null || form.Text == "Open") && shown.LastOrDefault() != caption)
						shown.Add(caption);
					if (form.Text == "Open")
					{
						AllControls(form).OfType<ComboBox>().First(c => c.Text == "").Text = file;
						AllControls(form).OfType<Button>().First(b => b.Text == "Open").PerformClick();
					}
					else if (page == null)
					{
						boxes++;
						form.Close();
					}
					else
					{
						string name = choose(page, boxes);
						Button button = page.Controls.OfType<Button>().FirstOrDefault(b => b.Name == name);
						if (button != null && button.Enabled)
							button.PerformClick();
					}
				};
				timer.Start();
				call();
			}
			return shown;
		}
		#endregion

		[Fact]
		public void ChartImportWizard_OnAFolder_StoresItsChartsFromWhatTheirFilesSay()
		{
			string folder = Charts();
			LayoutController window = ActivateWindow();
			int listed = 0;
			List<string> shown = Run(() => Assert.True(Binder.GetAction("Action.ImportCharts").Execute(null, None)), (page, boxes) =>
			{
				if (page is AlreRo.Components.QuickStart.Wizards.ChartImporter.SearchOptionsPage)
				{
					// "Search for charts in the following locations" is the default: the folder is included.
					AllControls(page).OfType<CheckBox>().First(c => c.Name == "mIncludeCheckBox").Checked = true;
					AllControls(page).OfType<TextBox>().First().Text = folder;
				}
				if (page is SelectChartsPage)
					listed = page.Controls.OfType<ListView>().Single().Items.Count;
				if (page is FindChartsPageBase || (page is ImportChartsPage && boxes == 0))
					return null;
				return page is AlreRo.Components.QuickStart.Wizards.ChartImporter.FinishedPage ? "mCancelButton" : "mNextButton";
			});
			window.Form.Dispose();

			// The S-57 and BSB formats are checked by default; the update goes with its cell, the text file is no chart.
			Assert.Equal(new[] { "Chart Import Wizard: Introduction", "Chart Import Wizard: Search Options", "Chart Import Wizard: Chart Formats",
				"Chart Import Wizard: Select Charts to Import", "Chart Import Wizard: Importing Charts", "Chart Import Wizard: Finished" },
				shown.Where(c => !c.EndsWith("Searching for Charts")));
			Assert.Equal(3, listed);
			SingleChartInfo[] charts = Stored();
			Assert.Equal(new[] { "ADMIRALTY INLET", "US5WA22M", "US5WA23M" }, charts.Select(c => c.ViewableName));
			Assert.Equal(new[] { 25000, 22000, 12000 }, charts.Select(c => c.OriginalScale));
			Assert.Equal(new object[] { "BSB", "S-57", "S-57" }, charts.Select(c => c.ChartFormat));
			Assert.Equal(new[] { 47.9, -122.8, 48.2, -122.4 }, Bounds(charts[0]));
			Assert.Equal(new[] { 47.6, -122.45, 47.7, -122.3 }, Bounds(charts[1]));
			Assert.Equal(new Size(9000, 7000), ((RasterChartInfo)charts[0]).Size);
			Assert.Equal(new[] { 1, 0 }, new[] { ((S57ChartInfo)charts[1]).UpdateNumber, ((S57ChartInfo)charts[2]).UpdateNumber });
			Assert.Equal(3, ((MapManager)ComponentToolbox.GetComponent("MapManager")).ChartsInDatabase);
		}

		[Fact]
		public void ImportSingleChart_StoresTheChart_UpdatesGoToTheirCellOnceAndInTurn_ATextFileNothing()
		{
			string folder = Charts();
			IAction import = Binder.GetAction("Action.ImportSingleChart");
			Assert.True(import.Execute(Path.Combine(folder, "18449_1.KAP"), None));
			Assert.False(import.Execute(Path.Combine(folder, "18449_1.KAP"), None));	// imported already
			Assert.False(import.Execute(Path.Combine(folder, "readme.txt"), None));
			Assert.Equal("ADMIRALTY INLET", Assert.Single(Stored()).ViewableName);

			// An update needs its cell; the cell takes the updates beside it, then only the next one.
			Assert.False(import.Execute(Path.Combine(folder, "US5WA22M.001"), None));
			Assert.True(import.Execute(Path.Combine(folder, "US5WA22M.000"), None));
			Assert.False(import.Execute(Path.Combine(folder, "US5WA22M.001"), None));
			WriteS57(Path.Combine(mDir, "US5WA22M.003"), 3);
			WriteS57(Path.Combine(mDir, "US5WA22M.002"), 2);
			Assert.False(import.Execute(Path.Combine(mDir, "US5WA22M.003"), None));
			Assert.True(import.Execute(Path.Combine(mDir, "US5WA22M.002"), None));
			Assert.Equal(2, ((S57ChartInfo)Stored()[1]).UpdateNumber);
		}

		[Fact]
		public void ImportMultipleChart_StoresTheChartsOfAFolder_AMissingFolderNothing()
		{
			string folder = Charts();
			IAction import = Binder.GetAction("Action.ImportMultipleChart");
			Assert.True(import.Execute(folder, None));
			Assert.Equal(new[] { "ADMIRALTY INLET", "US5WA22M", "US5WA23M" }, Stored().Select(c => c.ViewableName));
			Assert.False(import.Execute(folder, None));	// all imported already
			Assert.False(import.Execute(Path.Combine(mDir, "none"), None));
			Assert.Equal(3, Stored().Length);
		}

		[Fact]
		public void ChartUpdaterDownload_IsImported()
		{
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			int port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			using (ChartServer server = new ChartServer(port))
			{
				server.Start();
				ChartUpdaterGlobals.ServerUrl = "http://127.0.0.1:" + port;
				ChartUpdaterGlobals.ChartUpdaterFolder = Path.Combine(mDir, "ChartUpdater");
				ChartUpdaterGlobals.ChartManagement = null;
				ChartUpdaterMainControl updater = new ChartUpdaterMainControl();
				ChartBoundaryManager boundaries = new ChartBoundaryManager();
				Register("ChartUpdaterManager", updater);
				Register("ChartBoundaryManager", boundaries);
				updater.InitializeChartUpdater();
				Assert.True(Binder.GetAction("Action.UpdateChartLists").Execute(null, None));
				// the pie menu of a chart's outline (right click selects it)
				boundaries[0].IsSelected = true;
				Assert.True(Binder.GetAction("Action.DownloadChart").Execute(null, None));
			}
			SingleChartInfo chart = Assert.Single(Stored());
			Assert.Equal("Long Island Sound Eastern Part", chart.ViewableName);
			Assert.Equal(80000, chart.OriginalScale);
			Assert.Equal(new[] { 40.9, -73.0, 41.4, -71.8 }, Bounds(chart));
		}

		[Fact]
		public void NavManagerChartsNode_ListsTheImportedCharts_AfterTheManagersReload()
		{
			Assert.True(Binder.GetAction("Action.ImportMultipleChart").Execute(Charts(), None));
			mDatabases.Close();
			DatabaseManager databases = new DatabaseManager(Path.Combine(mDir, "Argus.nsd"), Path.Combine(mDir, "Charts.nsd"), Path.Combine(mDir, "Tracks.nsd"));
			databases.Open();
			Register("DatabaseManager", databases);
			MapManager maps = new MapManager();
			Assert.True(maps.Initialize());

			// The NavManager's managers begin with the charts.
			Explorer explorer = new Explorer(new object[] { maps, ComponentToolbox.GetComponent("RouteManager") }, null, null);
			explorer.TreeViewControl.CreateControl();
			ViewableTreeNode node = (ViewableTreeNode)explorer.TreeViewControl.Nodes[0];
			Assert.Equal("Charts", node.Text);
			ViewableFolder folder = Assert.IsType<ViewableFolder>(node.Object);
			Assert.IsType<MapManager>(folder.Manager);
			Assert.Equal(new[] { "ADMIRALTY INLET", "US5WA22M", "US5WA23M" }, folder.ItemList.Cast<ObjectBinItem>().Select(i => i.ViewableName).OrderBy(n => n));
			databases.Close();
		}

		[Fact]
		public void ApplyS57Updates_AppliesThePickedUpdateToItsCell_InTheWizardShowingIt()
		{
			string cells = Path.Combine(mDir, "cells"), updates = Path.Combine(mDir, "updates");
			Directory.CreateDirectory(cells);
			Directory.CreateDirectory(updates);
			WriteS57(Path.Combine(cells, "US5WA22M.000"), 0, 22000, 476000000, -1224500000, 477000000, -1223000000);
			WriteS57(Path.Combine(updates, "US5WA22M.001"), 1);
			Assert.True(Binder.GetAction("Action.ImportSingleChart").Execute(Path.Combine(cells, "US5WA22M.000"), None));
			LayoutController window = ActivateWindow();
			List<string> shown = Run(() => Assert.True(Binder.GetAction("Action.ApplyS57Updates").Execute(null, None)),
				(page, boxes) => page is AlreRo.Components.QuickStart.Wizards.ChartImporter.FinishedPage ? "mCancelButton"
					: page is ImportChartsPage && boxes == 0 ? null : "mNextButton",
				Path.Combine(updates, "US5WA22M.001"));
			window.Form.Dispose();

			// The wizard opens on the picked file (its search is not run).
			Assert.Equal(new[] { "Open", "Chart Import Wizard: Select Charts to Import", "Chart Import Wizard: Importing Charts", "Chart Import Wizard: Finished" }, shown);
			Assert.Equal(1, ((S57ChartInfo)Assert.Single(Stored())).UpdateNumber);
		}
	}
}
