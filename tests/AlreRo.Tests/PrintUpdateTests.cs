using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using AlreRo.Application.Actions;
using AlreRo.Application.Dialogs;
using AlreRo.Application.Dialogs.Printing;
using AlreRo.Application.Layouts;
using AlreRo.Common.AutoUpdate;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Interactive.Navigation;
using AlreRo.Common.Interactive.Objects;
using AlreRo.Common.Modeling.Orienteering;
using AutoUpdateServer;
using V3SerialLibrary;
using WebActivationServer;
using WebActivation.V3WebActivation;
using Xunit;
using Binder = AlreRo.Common.Fundamental.Binders.Binder;

namespace AlreRo.Tests
{
	/// <summary>
	/// The WinForms dialogs the actions open on Mono, printing on the CUPS PDF printer, the update
	/// check and the help update with the update server's stand-in, the program's settings.
	/// </summary>
	[Collection("Modal windows")]
	public class PrintUpdateTests : StartFixture
	{
		private readonly ProductInfoFile mInfo = (ProductInfoFile)typeof(ProductInfo)
			.GetProperty("InfoFile", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null, null);
		private readonly string mInstallDirectory, mHelpVersion, mUpdateUrl = Common.AutoUpdate.AutoUpdate.ServerUrl, mActivationUrl = WebActivationService.DefaultUrl;
		private UpdateServer mUpdateServer;

		public PrintUpdateTests()
		{
			mInstallDirectory = mInfo.InstallDirectory;
			mHelpVersion = mInfo.HelpVersion;
		}

		public override void Dispose()
		{
			mInfo.InstallDirectory = mInstallDirectory;
			mInfo.HelpVersion = mHelpVersion;
			if (mUpdateServer != null)
				mUpdateServer.Dispose();
			Common.AutoUpdate.AutoUpdate.ServerUrl = mUpdateUrl;
			WebActivationService.DefaultUrl = mActivationUrl;
			base.Dispose();
		}

		/// <summary>Tools > Start Simulation and Options > Radar - Parallel Indexing open their WinForms windows.</summary>
		[Fact]
		public void SimulationAndRadarOptions_OpenFromTheirActions()
		{
			// A route to sail, so that the simulation runs until its Cancel button is clicked.
			Route route = (Route)ComponentToolbox.Lookup<RouteManager>().CreateAndAddProjectedShape();
			route.Add(new Coordinate(47.6, -122.4));
			route.Add(new Coordinate(47.7, -122.4));
			ComponentToolbox.Lookup<NavigationControllerManager>().ActivateRoute(route, 1);
			Form simulation = Assert.Single(Run("Action.StartSimulation", ActionEventArgs.Empty, form => form.Controls.OfType<Button>().Single().PerformClick()));
			Assert.IsType<SimulationDialog>(simulation);
			Assert.IsType<ShowRadarOptions.RadarOptionsPage>(Assert.Single(Run("Action.ShowOptions.Radar", ActionEventArgs.Empty, null)));
		}

		/// <summary>The PDF printer's folder (cups-pdf's "Out ${HOME}/PDF").</summary>
		private static readonly string sPdfFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");

		private static string[] Pdfs()
		{
			return Directory.Exists(sPdfFolder) ? Directory.GetFiles(sPdfFolder, "*.pdf") : new string[0];
		}

		/// <summary>The PDF the printer writes after the ones there before (null after 30 s).</summary>
		private static string NewPdf(string[] before)
		{
			for (Stopwatch clock = Stopwatch.StartNew(); clock.Elapsed.TotalSeconds < 30; System.Threading.Thread.Sleep(200))
			{
				string pdf = Pdfs().Except(before).FirstOrDefault();
				if (pdf != null && new FileInfo(pdf).Length > 0)
					return pdf;
			}
			return null;
		}

		private static void Click(Form form, Func<Control, bool> which)
		{
			((Button)AllControls(form).First(which)).PerformClick();
		}

		/// <summary>Action.Print with objects (the selection) prints their report on the default printer, after the print dialog.</summary>
		[Fact]
		public void Print_WithObjects_PrintsTheirReportToAPdf()
		{
			Marker mark = (Marker)ComponentToolbox.Lookup<MarkerManager>().CreateAndAddProjectedShape();
			mark.Name = "Alpha";
			string[] before = Pdfs();
			List<Form> shown = Run("Action.Print", new ActionEventArgs(new object[] { mark }), form => ((Button)form.AcceptButton).PerformClick());
			Assert.Equal("Print", Assert.Single(shown).Text);
			File.Delete(Assert.IsType<string>(NewPdf(before)));
		}

		/// <summary>
		/// Action.Print without objects opens the chart printer on the main window: it prints the chart
		/// to the default printer, saves its pages to a file and shows them in the preview.
		/// </summary>
		[Fact]
		public void Print_WithoutObjects_PrintsTheChartToAPdfAFileAndThePreview()
		{
			LayoutController window = mLayouts.NewWindow(true, true, false, true);
			typeof(Form).GetMethod("OnActivated", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window.Form, new object[] { EventArgs.Empty });
			string[] before = Pdfs();
			string file = Path.Combine(mDir, "chart.jpg");
			List<Form> shown = Run("Action.Print", ActionEventArgs.Empty, form =>
			{
				if (form is ChartPrinterForm)
				{
					foreach (string button in new[] { "mPrint", "mPrintToFile", "mPrintPreview" })
						Click(form, c => c.Name == button);
					form.Close();
				}
				else if (form.Text == "Print To File")
				{
					AllControls(form).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
					Click(form, c => c.Text == "Save");
				}
				else if (form is PrintPreviewDialog)
					form.Close();
				else
					((Button)form.AcceptButton).PerformClick();
			});
			Assert.Equal(4, shown.Count);
			Assert.IsType<PrintPreviewDialog>(shown[3]);
			File.Delete(Assert.IsType<string>(NewPdf(before)));
			Assert.True(File.Exists(Path.Combine(mDir, "chart_p0of1.jpg")));
		}

		private static int FreePort()
		{
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			int port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			return port;
		}

		/// <summary>
		/// Starts the update server's stand-in on a free port over a folder of the test and points
		/// the setting the program reads at it; the folder.
		/// </summary>
		private string StartUpdateServer()
		{
			int port = FreePort();
			string folder = Directory.CreateDirectory(Path.Combine(mDir, "server")).FullName;
			mUpdateServer = new UpdateServer(port, folder);
			mUpdateServer.Start();
			Common.AutoUpdate.AutoUpdate.ServerUrl = "http://127.0.0.1:" + port + "/autoupdate/";
			return folder;
		}

		private static void Put(string folder, string file, string text)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(folder, file)));
			File.WriteAllText(Path.Combine(folder, file), text);
		}

		/// <summary>
		/// The update check asks the server for a patch newer than this version: none while the
		/// server has only this version's, then one. Help > Check For Updates asks behind the
		/// maintenance check, which the licence server's stand-in refuses: no update is offered.
		/// </summary>
		[Fact]
		public void UpdateCheck_FindsANewerPatch_NoneForThisVersion_BehindTheMaintenanceCheck()
		{
			string folder = StartUpdateServer();
			Put(folder, "Argus/3.3.0.758/Argus-3.3.0.758.exe", "this version");
			Common.AutoUpdate.AutoUpdate updates = new Common.AutoUpdate.AutoUpdate();
			Assert.Equal("", updates.GetLatestPatchUrl("Argus", "3.3.0.758", ProductInfo.SerialNumber));
			Put(folder, "Argus/3.3.1.0/Argus-3.3.1.0.exe", "newer");
			Assert.EndsWith("Argus/3.3.1.0/Argus-3.3.1.0.exe", updates.GetLatestPatchUrl("Argus", "3.3.0.758", ProductInfo.SerialNumber));

			int port = FreePort();
			using (ActivationServer licence = new ActivationServer(port, mDir))
			{
				licence.Start();
				WebActivationService.DefaultUrl = "http://127.0.0.1:" + port + "/";
				List<Form> shown = Run("Action.AutoUpate", new AutoUpdateArgs(true), form => form.Close());
				Assert.Equal("Update Unsuccessful", Assert.Single(shown).Text);
			}
		}

		/// <summary>
		/// The help update (the non-WPF way, as the WinForms trial window takes it) finds a newer help
		/// file, downloads it into the install folder, where Help > Contents finds it; then it is current.
		/// </summary>
		[Fact]
		public void HelpUpdate_DownloadsTheHelpFileThatHelpContentsUses()
		{
			string folder = StartUpdateServer();
			Put(folder, "Argus/3.4/Help.chm", "help");
			mInfo.InstallDirectory = mDir;   // the program installed in the test's folder
			IAction contents = Binder.GetAction("Action.ShowHelpContents");
			Assert.False(contents.Enabled);

			AutoUpdateHelp help = (AutoUpdateHelp)Binder.GetAction("Action.AutoUpateHelp");
			string url, path, latest;
			Assert.True(help.UpdateNeeded(out url, out path, out latest));
			help.DownloadHelpFile(url, path, latest);
			for (Stopwatch clock = Stopwatch.StartNew(); clock.Elapsed.TotalSeconds < 30 && System.Windows.Forms.Application.OpenForms.OfType<FileDownloader>().Any(); )
				System.Windows.Forms.Application.DoEvents();

			Assert.Equal("3.4", ProductInfo.HelpVersion);
			Assert.True(contents.Enabled);
			Assert.Equal("help", File.ReadAllText(ProductInfo.HelpFile));
			Assert.False(help.UpdateNeeded(out url, out path, out latest));
		}

		/// <summary>A build's program config points each server and port the code reads at the stand-ins on 127.0.0.1.</summary>
		[Fact]
		public void ProgramConfig_PointsEachSettingAtTheStandIns()
		{
			KeyValueConfigurationCollection settings = ConfigurationManager.OpenExeConfiguration(typeof(ProductInfo).Assembly.Location).AppSettings.Settings;
			foreach (string key in new[] { "WebActivationServiceUrl", "ChartUpdaterServerUrl", "AutoUpdateServerUrl", "ShoalServerUrl", "CloudSyncPath" })
				Assert.Equal("127.0.0.1", new Uri(settings[key].Value).Host);
			Assert.Equal("127.0.0.1:8734", settings["InternetTestAddress"].Value);
			Assert.Equal("/tmp/ppn1", settings["PPNCommandPort"].Value);
		}
	}
}
