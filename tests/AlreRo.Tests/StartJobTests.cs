using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AlreRo.Application;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Interactive.Mapping.View;
using AlreRo.Common.Interactive.Navigation;
using AlreRo.Common.Modeling.Mapping.View;
using AlreRo.Common.Modeling.Orienteering;
using V3SerialLibrary;
using Xunit;
using Binder = AlreRo.Common.Fundamental.Binders.Binder;
using Timer = System.Windows.Forms.Timer;

namespace AlreRo.Tests
{
	/// <summary>
	/// The start's jobs beside the main window: the view menu's rotation, saved-view and chart-mode
	/// actions, the registration reminder and the free-charts offer (their WinForms dialogs are
	/// answered as the user would). The product-info entry is put back after each test.
	/// </summary>
	[Collection("Modal windows")]
	public class StartJobTests : StartFixture
	{
		private readonly ProductInfoFile mInfo = (ProductInfoFile)typeof(ProductInfo)
			.GetProperty("InfoFile", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null, null);
		private readonly string mSerial, mChartDirectory;
		private readonly bool mRegistered, mNeverRegister, mChartsInstalled, mChartsImported;
		private readonly DateTime mReminderDate;

		public StartJobTests()
		{
			mSerial = mInfo.SerialNumber;
			mRegistered = mInfo.Registered;
			mNeverRegister = mInfo.DoNotRegister;
			mReminderDate = mInfo.ReminderDate;
			mChartsInstalled = mInfo.ChartsInstalled;
			mChartsImported = mInfo.ChartsImported;
			mChartDirectory = mInfo.ChartDirectory;
		}

		public override void Dispose()
		{
			mInfo.SerialNumber = mSerial;
			mInfo.Registered = mRegistered;
			mInfo.DoNotRegister = mNeverRegister;
			mInfo.ReminderDate = mReminderDate;
			mInfo.ChartsInstalled = mChartsInstalled;
			mInfo.ChartsImported = mChartsImported;
			mInfo.ChartDirectory = mChartDirectory;
			base.Dispose();
		}

		private static bool Run(string name)
		{
			IAction action = Binder.GetAction(name);
			return action.Enabled && action.Execute(null, ActionEventArgs.Empty);
		}

		private static bool On(string name)
		{
			return Binder.GetAction(name).On;
		}

		/// <summary>
		/// Makes the call; each modal window it opens is answered by ticking the check box named
		/// (if any) and clicking the button named. Returns how many windows were shown.
		/// </summary>
		private static int Answer(System.Action call, string button, string tick = null)
		{
			int shown = 0;
			Form answered = null;
			using (Timer timer = new Timer { Interval = 100 })
			{
				timer.Tick += delegate
				{
					Form form = System.Windows.Forms.Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible);
					if (form == null || form == answered)
						return;
					answered = form;
					shown++;
					try
					{
						if (tick != null)
							((CheckBox)form.Controls[tick]).Checked = true;
						((Button)form.Controls[button]).PerformClick();
					}
					finally
					{
						if (form.Visible)
							form.Close();
					}
				};
				timer.Start();
				call();
			}
			return shown;
		}

		/// <summary>
		/// Exit (the last window closed): Operative.ShutDown keeps the layout list in the state it
		/// saves. Operative's constructor names the WPF splash, so this Operative holds only what
		/// that constructor takes from the start; it shuts down on a thread of its own.
		/// </summary>
		[Fact]
		public void ShutDown_KeepsTheLayoutListInTheState()
		{
			Operative operative = (Operative)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(Operative));
			object[,] fields = { { "mLockObject", new object() }, { "mLayoutManager", mLayouts }, { "mProgramState", mState }, { "mDatabaseManager", mDatabases } };
			for (int i = 0; i < fields.GetLength(0); i++)
				typeof(Operative).GetField((string)fields[i, 0], BindingFlags.NonPublic | BindingFlags.Instance).SetValue(operative, fields[i, 1]);
			Assert.Null(mState["LayoutList"]);
			System.Threading.Thread thread = new System.Threading.Thread(() => operative.ShutDown(null, EventArgs.Empty));
			thread.Start();
			thread.Join();
			// The quit Application.Exit posts is taken off the queue, so later tests' windows run.
			System.Windows.Forms.Application.DoEvents();
			ApplicationManager.ShuttingDown = false;
			Assert.Equal(mLayouts.AvailableLayouts, ((System.Collections.ArrayList)mState["LayoutList"]).ToArray());
		}

		/// <summary>
		/// View > Rotation Mode sets the focused view's mode (Alt+R steps it) and the view turns
		/// to the course as positions come; F5/F6 keep and restore where the view is; Charts >
		/// Single/Multiple Chart Mode switch the view's mode. The checks follow each action.
		/// </summary>
		[Fact]
		public void ViewMenuActions_RotateSaveAndSwitchTheFocusedView()
		{
			IViewState view = mViews.FocusedView.ViewState;
			Assert.True(On("Action.TrueNorthUp"));
			Assert.True(Run("Action.HeadingUp"));
			Assert.Equal(RotationMode.HeadingUp, mViews.GetRotationMode(mViews.FocusedView));
			Assert.True(On("Action.HeadingUp"));
			Assert.False(On("Action.TrueNorthUp"));
			Assert.True(Run("Action.RotationToggle"));
			Assert.True(On("Action.TrueNorthUp"));
			Assert.False(On("Action.RotationToggle"));
			Assert.True(Run("Action.RotationToggle"));
			Assert.True(On("Action.CourseUp"));
			Assert.True(On("Action.RotationToggle"));

			// Course up: heading east, east is up.
			NavigationController gps = ((NavigationControllerManager)ComponentToolbox.GetComponent("NavigationControllerManager")).RealTimeNavigationController;
			DateTime now = DateTime.UtcNow;
			gps.SetPosition(new Coordinate(47.6, -122.3), now);
			gps.SetPosition(new Coordinate(47.6, -122.29), now.AddSeconds(60));
			Assert.Equal(90.0, view.RotationAngle.ToDegree(), 1);

			Assert.False(Binder.GetAction("Action.LoadView").Enabled);
			Coordinate centre = view.CenterCoordinate;
			double scale = view.MetersPerPixel;
			Assert.True(Run("Action.SaveView"));
			view.CenterCoordinate = new Coordinate(10, 10);
			view.MetersPerPixel = scale * 4;
			Assert.True(Run("Action.LoadView"));
			Assert.Equal(centre.LatitudeD, view.CenterCoordinate.LatitudeD, 9);
			Assert.Equal(centre.LongitudeD, view.CenterCoordinate.LongitudeD, 9);
			Assert.Equal(scale, view.MetersPerPixel, 9);

			Assert.True(Run("Action.MultipleChartMode"));
			Assert.True(((MapView)mViews.FocusedView).InMultipleChartMode);
			Assert.True(On("Action.MultipleChartMode"));
			Assert.False(On("Action.SingleChartMode"));
			Assert.True(Run("Action.SingleChartMode"));
			Assert.False(On("Action.MultipleChartMode"));
			Assert.True(On("Action.SingleChartMode"));
		}

		/// <summary>
		/// The reminder shows on the first run and when its day is past, until the user registers
		/// or asks never to be reminded; "Remind Me Later" sets it 14 days on. Demo builds never
		/// show it; asked for from the menu it always shows.
		/// </summary>
		[Fact]
		public void RegistrationReminder_ShowsOnFirstRunAndWhenDue_UntilNeverAsked()
		{
			mInfo.Registered = false;
			mInfo.DoNotRegister = false;
			mInfo.ReminderDate = DateTime.MinValue;
			ProductRegistrar registrar = new ProductRegistrar();

			Assert.Equal(1, Answer(registrar.Register, "mRegisterLaterBtn"));
			Assert.Equal(DateTime.Today.AddDays(14), Convert.ToDateTime(ProductInfo.ReminderDate));
			Assert.Equal(0, Answer(registrar.Register, "mRegisterLaterBtn"));

			ProductInfo.ReminderDate = DateTime.Today.AddDays(-1).ToString();
			mInfo.SerialNumber = "DEMO";
			Assert.Equal(0, Answer(registrar.Register, "mCancel"));
			mInfo.SerialNumber = mSerial;
			Assert.Equal(1, Answer(registrar.Register, "mCancel"));
			Assert.True(ProductInfo.IsNeverRegister);
			Assert.Equal(0, Answer(registrar.Register, "mCancel"));
			Assert.Equal(1, Answer(() => registrar.Register(false), "mRegisterLaterBtn"));
		}

		/// <summary>
		/// The free charts are offered once installed, not yet imported and found on disk, until
		/// the user ticks "Don't Show Again" (kept even when declining). Accepting opens the import
		/// progress dialog through ApplicationManager.ShowDialog, which also handles WPF windows
		/// and so can't run on Mono.
		/// </summary>
		[Fact]
		public void FreeChartsOffer_OnlyForInstalledChartsNotImported_UntilDeclinedForGood()
		{
			FreeChartImporter importer = new FreeChartImporter();
			mInfo.ChartsInstalled = false;
			mInfo.ChartsImported = false;
			mInfo.ChartDirectory = Path.Combine(mDir, "Free charts");
			Assert.Equal(0, Answer(importer.ImportCommonCharts, "mNo"));
			mInfo.ChartsInstalled = true;
			Assert.Equal(0, Answer(importer.ImportCommonCharts, "mNo"));   // the folder is gone

			Directory.CreateDirectory(mInfo.ChartDirectory);
			Assert.Equal(1, Answer(importer.ImportCommonCharts, "mNo", "mDontShow"));
			Assert.Equal(true, mState["DontAskAboutFreeCharts"]);
			Assert.False(ProductInfo.AreChartsImported());
			Assert.Equal(0, Answer(importer.ImportCommonCharts, "mNo"));

			mState["DontAskAboutFreeCharts"] = false;
			mInfo.ChartsImported = true;
			Assert.Equal(0, Answer(importer.ImportCommonCharts, "mNo"));
		}
	}
}
