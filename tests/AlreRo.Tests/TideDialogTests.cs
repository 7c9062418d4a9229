using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using AlreRo.Application.Dialogs;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Interactive.Mapping.View;
using AlreRo.Common.Interactive.Objects;
using AlreRo.Common.Interactive.PieMenus;
using AlreRo.Common.Modeling.Environment.Tide;
using AlreRo.Common.Modeling.Orienteering;
using Xunit;

namespace AlreRo.Tests
{
	/// <summary>
	/// The tide and current station dialogs, opened on stations of the data folder by the actions
	/// run at a point and by the stations' pie menus; the diagrams are the stand-ins (no ActiveX here).
	/// </summary>
	public class TideDialogTests : StartFixture
	{
		private readonly string mTides = Path.Combine(Path.Combine(ProductInfo.DataPath, "Tides"), "TideDialogTests");
		private readonly string mCurrents = Path.Combine(Path.Combine(Path.Combine(ProductInfo.DataPath, "Currents"), "PacificCoast1"), "1999.txt");
		private readonly TideObjectManager mTideManager = new TideObjectManager();
		private readonly CurrentObjectManager mCurrentManager = new CurrentObjectManager();

		/// <summary>Stations of 1999 in the data folder, loaded and registered as the tides module does.</summary>
		public TideDialogTests()
		{
			Directory.CreateDirectory(mTides);
			File.WriteAllLines(Path.Combine(mTides, "1999.txt"), new[] { "NOAA;9447130;Seattle;47.6026;-122.3393", "NOAA;9446484;Tacoma;47.2667;-122.4133" });
			Directory.CreateDirectory(Path.GetDirectoryName(mCurrents));
			File.WriteAllLines(mCurrents, new[] { "NOAA;PUG1515;Admiralty Inlet;48.03;-122.6333", "NOAA;PUG1527;Tacoma Narrows;47.27;-122.55" });
			mTideManager.TideRegionsToLoad = "TideDialogTests";
			mTideManager.NOAAYearsToLoadString = "1999";
			mTideManager.LoadTides();
			mCurrentManager.CurrentsPacificCoast1 = true;
			mCurrentManager.NOAAYearsToLoadDataFor = new int[] { 1999 };
			mCurrentManager.LoadCurrents();
			Register("TideObjectManager", mTideManager);
			Register("CurrentObjectManager", mCurrentManager);
		}

		public override void Dispose()
		{
			Directory.Delete(mTides, true);
			File.Delete(mCurrents);
			// A later class's views start on the default source (the MaxPro test changes it).
			ApplicationManager.PrimaryDataSource = "Default";
			base.Dispose();
		}

		/// <summary>The station dialog opened (closed here), as its title and labels.</summary>
		private static string CloseDialog(Type diagram)
		{
			foreach (Form form in System.Windows.Forms.Application.OpenForms)
				if (form is StationDialog)
				{
					string shown = form.Text;
					foreach (Control control in form.Controls)
						shown += "|" + (diagram.IsInstanceOfType(control) ? "diagram" : control.Text);
					form.Close();
					return shown;
				}
			return null;
		}

		[Fact]
		public void TideDialog_OpensOnTheStationNearestThePoint()
		{
			Assert.True(Binder.GetAction("Action.ShowTideDialog").Execute(null, new ActionEventArgs(new object[] { new Coordinate(47.3, -122.4) })));
			Assert.Equal("Tide Station: Tacoma|Name: Tacoma|Position: " + new Coordinate(47.2667, -122.4133) + "|Source: NOAA 9446484|diagram",
				CloseDialog(typeof(LorroRaDiagrams.TidalDiagram)));
		}

		/// <summary>On a MaxPro view the tide station is the chart engine's, the one nearest the view's centre.</summary>
		[Fact]
		public void TideDialog_OnAMaxProView_OpensOnTheEnginesNearestStation()
		{
			Assert.True(Binder.GetAction("Action.ActivateZenriTixMaxProDataSource").Execute(null, new ActionEventArgs()));
			ZenriTixViewState state = (ZenriTixViewState)mViews.PrimaryView.ViewState;
			state.CenterCoordinate = new Coordinate(48.15, -122.75);
			ChartEngine.GeoControl engine = (ChartEngine.GeoControl)state.Control;
			ChartEngine.GeoDatabase charts = new ChartEngine.GeoDatabase();
			charts.AddClass(370, "T_HMON", "Tide - harmonic prediction", 0, new int[0], 0, 0);
			charts.AddClass(75, "LIGHTS", "Light", 0, new int[0], 0, 0);
			engine.set_Interface(LorveDex.GeoControl.InterfaceType.GCI_DATABASE, charts);
			engine.AddObject(75, 48.11, -122.76, "OBJNAM=Point Wilson light");
			engine.AddObject(370, 48.2, -122.7, "OBJNAM=Port Townsend");
			engine.AddObject(370, 48.5, -122.6, "OBJNAM=Anacortes");

			Binder.GetAction("Action.ShowTideDialog").Execute(null, new ActionEventArgs());
			Assert.Equal("Tide Station: Port Townsend|Name: Port Townsend|Position: " + new Coordinate(48.2, -122.7) + "|Source: ZenriTix charts|diagram",
				CloseDialog(typeof(LorroRaDiagrams.TidalDiagram)));
		}

		/// <summary>With no tide station loaded the action says so in a message box (closed here) and opens no dialog.</summary>
		[Fact]
		public void TideDialog_NoStations_SaysSo()
		{
			mTideManager.TideRegionsToLoad = "";
			mTideManager.LoadTides();
			bool said = false;
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				foreach (Form form in System.Windows.Forms.Application.OpenForms)
					if (form.Modal)
					{
						said = true;
						form.Close();
						return;
					}
			};
			timer.Start();
			Assert.False(Binder.GetAction("Action.ShowTideDialog").Execute(null, new ActionEventArgs(new object[] { new Coordinate(47.3, -122.4) })));
			timer.Dispose();
			Assert.True(said);
			Assert.Null(CloseDialog(typeof(Control)));
		}

		[Fact]
		public void CurrentDialog_OpensOnTheStationNearestThePoint()
		{
			Assert.True(Binder.GetAction("Action.ShowCurrentDialog").Execute(null, new ActionEventArgs(new object[] { new Coordinate(48.0, -122.6) })));
			Assert.Equal("Current Station: Admiralty Inlet|Name: Admiralty Inlet|Position: " + new Coordinate(48.03, -122.6333) + "|Source: NOAA PUG1515|diagram",
				CloseDialog(typeof(LorroRaDiagrams.StreamDiagram)));
		}

		/// <summary>
		/// A right click on a station and a release on the top slice: its dialog opens on that
		/// station, not on the one nearest the view's centre (Seattle).
		/// </summary>
		[Fact]
		public void StationPieMenus_OpenTheClickedStationsDialog()
		{
			ObjectManager om = mViews.ObjectManager;
			PieMenuManager pie = new PieMenuManager(mViews);
			pie.AddModulePieMenus(new StationPieMenu(false));
			pie.AddModulePieMenus(new StationPieMenu(true));
			om.Add(mTideManager);
			om.Add(mCurrentManager);
			om.Add(pie);
			MapView view = (MapView)mViews.PrimaryView;
			view.ViewState.CenterCoordinate = new Coordinate(47.6026, -122.3393);
			Rectangle region = Rectangle.Empty;
			foreach (StationInfo station in new StationInfo[] { (StationInfo)mTideManager[1], (StationInfo)mCurrentManager[0] })
			{
				PointF at = view.ViewState.ToScreenPoint(station.Coordinate);
				int x = (int)Math.Round(at.X), y = (int)Math.Round(at.Y);
				Assert.True(om.MouseUp(view, new MouseEventArgs(MouseButtons.Right, 1, x, y, 0), ref region));
				pie.MouseUp(view, null, new MouseEventArgs(MouseButtons.Left, 1, x, y - pie.Radius / 2, 0), ref region);
				Assert.Contains("Station: " + station.Name + "|", CloseDialog(typeof(Control)));
			}
		}
	}
}
