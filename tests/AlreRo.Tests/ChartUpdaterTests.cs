/*
 * Each test starts a ChartServer on a free loopback port and points ChartUpdaterGlobals at it. It
 * also empties the updater folder, registers the updater and the boundary manager by name, and
 * loads the binders of the boundary manager's assembly. Tests then run menu actions through
 * Binder.GetAction and check the updater's chart tables, the boundary outlines, the files it
 * downloads and its download history. ChartUpdaterGlobals is static and shared by every test, so
 * the constructor sets all of it before InitializeChartUpdater, which reads it.
 */
using System;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using AlreRo.AlreRoWpfControls.WPFControls;
using AlreRo.ChartUpdaterLibrary.Classes;
using AlreRo.ChartUpdaterLibrary.Controls;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Modeling.Managers;
using AlreRo.Common.Modeling.Orienteering;
using ChartUpdateServer;
using Xunit;

namespace AlreRo.Tests
{
	/// <summary>
	/// The chart updater as StartupManager registers it ("ChartUpdaterManager",
	/// "ChartBoundaryManager"), its menu actions through Binder, with chart lists and charts from
	/// the chart-update server's stand-in on 127.0.0.1 (the address set as the setting would).
	/// </summary>
	public class ChartUpdaterTests : IDisposable
	{
		private ChartServer mServer;
		private ChartUpdaterMainControl mChartUpdater = new ChartUpdaterMainControl();
		private ChartBoundaryManager mBoundaries = new ChartBoundaryManager();

		public ChartUpdaterTests()
		{
			// Port 0 lets the operating system pick a free port; the listener is stopped again so
			// ChartServer can bind that same port.
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			int port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			mServer = new ChartServer(port);
			mServer.Start();
			ChartUpdaterGlobals.ServerUrl = "http://127.0.0.1:" + port;
			// The folder keeps fetched lists and the history between runs; deleting it lets each
			// test begin with no chart tables, as the first test asserts.
			string folder = Path.Combine(Path.GetTempPath(), "AlreRo-ChartUpdaterTests");
			if (Directory.Exists(folder))
				Directory.Delete(folder, true);
			ChartUpdaterGlobals.ChartUpdaterFolder = folder;
			// Static and shared across tests, so it is cleared here; after the lists are fetched
			// it is set again, since the CHS step reaches through it.
			ChartUpdaterGlobals.ChartManagement = null;
			ComponentToolbox.RegisterComponent("ChartUpdaterManager", mChartUpdater);
			ComponentToolbox.RegisterComponent("ChartBoundaryManager", mBoundaries);
			// Without this, GetAction finds none of the chart updater's actions.
			Binder.AddBinders(new[] { typeof(ChartBoundaryManager).Assembly });
			mChartUpdater.InitializeChartUpdater();
		}

		public void Dispose()
		{
			mServer.Dispose();
		}

		[Fact]
		public void ChartLists_FetchedFromTheServer_ListedAndOutlinedOnTheCharts()
		{
			Assert.False(mChartUpdater.HasChartTables);
			Assert.True(Binder.GetAction("Action.UpdateChartLists").Execute(null, ActionEventArgs.Empty));
			Assert.True(mChartUpdater.HasChartTables);
			// The server's list has two charts, and each chart gets one outline.
			Assert.Equal(2, mChartUpdater.CurrentChartList.Rows.Count);
			Assert.Equal(2, mBoundaries.Count);

			// the profile's source; a profile switch drops the CHS list, read again from the kept file
			mChartUpdater.SetCurrentChartSource(ChartSource.CHS);
			// Dropping the in-memory CHS list makes UpdateChartList read the file kept by the
			// earlier fetch.
			ChartUpdaterGlobals.ChartManagement.CHSInterface.CHS_Charts = null;
			mChartUpdater.UpdateChartList();
			Assert.Equal("3441 Haro Strait", mBoundaries[0].Name);

			// a list's comments, doubled numbers and broken lines are left out
			DataTable read = ChartManagement.ReadChartList(ChartSource.RNC, new[] { "# list", "1;A;1000;1;40;-70;41;-69;a.kap",
				"1;Again;1000;1;40;-70;41;-69;b.kap", "2;Bad;1000;1;x;-70;41;-69;c.kap", "3;Short" });
			// Of the five lines, the '#' line is a comment, "Again" repeats number 1, "Bad" has
			// 'x' for a coordinate and "Short" lacks fields. That leaves only chart 1.
			Assert.Equal(1, read.Rows.Count);

			// the server gone: nothing fetched, the kept lists stay
			mServer.Dispose();
			// A failed fetch makes the action return false instead of throwing.
			Assert.False(Binder.GetAction("Action.UpdateChartLists").Execute(null, ActionEventArgs.Empty));
			Assert.Equal(2, mChartUpdater.CurrentChartList.Rows.Count);
		}

		[Fact]
		public void ChartOutlines_ToggledThroughBinder_TheButtonToldWhenALayoutSetsThem()
		{
			IAction outlines = Binder.GetAction("Action.ShowChartUpdaterChartOutlines");
			int told = 0;
			outlines.PropertyChanged += delegate { told++; };
			Assert.False(mBoundaries.IsVisible);
			Assert.True(outlines.Execute(null, ActionEventArgs.Empty));	// the toolbar button
			Assert.True(mBoundaries.IsVisible);
			Assert.True(outlines.On);

			// a layout without boundaries hides them, then Action.ToggleShowChartBoundariesButton's call
			mBoundaries.IsVisible = false;
			// With an argument, the action sets the button to the boundaries' current visibility
			// (false here) rather than flipping it. Each Execute raises PropertyChanged once,
			// hence two calls.
			Assert.True(outlines.Execute(true, ActionEventArgs.Empty));
			Assert.False(mBoundaries.IsVisible);
			Assert.False(outlines.On);
			Assert.Equal(2, told);
		}

		[Fact]
		public void ChartDownloaded_KeptInTheHistory_WhichIsSavedAndCleared()
		{
			mChartUpdater.UpdateChartLists();
			// the pie menu of a chart's outline (right click selects it)
			mBoundaries[0].IsSelected = true;
			Assert.True(Binder.GetAction("Action.DownloadChart").Execute(null, ActionEventArgs.Empty));
			// A chart number absent from the list downloads nothing.
			Assert.False(mChartUpdater.DownloadChart("99999"));
			// Find looks up the chart number as the list's primary key; the download marks the row
			// installed.
			Assert.True((bool)mChartUpdater.CurrentChartList.Rows.Find("12354")["Installed"]);
			Assert.True(File.Exists(Path.Combine(ChartUpdaterGlobals.ChartsFolder, "12354.kap")));
			Assert.Equal("12354", mChartUpdater.DownloadHistory.Rows[0]["Chart"]);

			// written on exit as LayoutController does, read at the next start
			mChartUpdater.DownloadHistory.WriteXml(Path.Combine(ChartUpdaterGlobals.ChartUpdaterFolder, "DownloadHistory.xml"));
			ChartUpdaterMainControl next = new ChartUpdaterMainControl();
			next.InitializeChartUpdater();
			Assert.Equal(1, next.DownloadHistory.Rows.Count);
			Assert.Equal("ChartUpdater", next.DownloadHistory.Rows[0]["Source"]);

			Assert.True(Binder.GetAction("Action.ClearDownloadsList").Execute(null, ActionEventArgs.Empty));
			Assert.Equal(0, mChartUpdater.DownloadHistory.Rows.Count);
		}

		[Fact]
		public void ChartsUnderRoute_TheChartsARouteCrosses()
		{
			mChartUpdater.UpdateChartLists();
			mChartUpdater.SetCurrentChartSource(ChartSource.RNC);
			ChartsUnderRoute charts = new ChartsUnderRoute();
			// a leg inside both extents; one south of 12372; one off the charts
			Assert.Equal(2, charts.GetRouteChartIntersects(new[] { new Coordinate(41.3, -72.1), new Coordinate(41.07, -71.9) }, new Coordinate(41.3, -72.1)));
			Assert.Equal(1, charts.GetRouteChartIntersects(new[] { new Coordinate(40.95, -72.95), new Coordinate(41.0, -72.92) }, null));
			Assert.Equal(0, charts.GetRouteChartIntersects(new[] { new Coordinate(39.0, -74.0), new Coordinate(39.5, -70.0) }, null));
		}

		[Fact]
		public void RealTimeInfoWindow_OpenedForTheSelection_ClosedWithAll()
		{
			RealTimeInfoManager windows = new RealTimeInfoManager();
			ProjectedShape mark = new ProjectedShape();
			mark.Name = "Mark 001";
			mark.Add(new Coordinate(41.2, -72.0));
			// The new window is appended to OpenForms, so the old count is its index.
			int before = System.Windows.Forms.Application.OpenForms.Count;
			windows.OpenWindow(new ISelectable[] { mark });
			Assert.Equal(before + 1, System.Windows.Forms.Application.OpenForms.Count);
			Assert.Contains("Mark 001", System.Windows.Forms.Application.OpenForms[before].Controls[0].Text);
			windows.CloseAll();
			Assert.Equal(before, System.Windows.Forms.Application.OpenForms.Count);
		}
	}
}
