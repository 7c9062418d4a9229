using System;
using System.IO;
using AlreRo.Application;
using AlreRo.Application.Layouts;
using AlreRo.Application.Profiles;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Database;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Resources;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Interactive.Boat;
using AlreRo.Common.Interactive.CPA.AIS;
using AlreRo.Common.Interactive.GPS;
using AlreRo.Common.Interactive.GyroManager;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Interactive.Mapping;
using AlreRo.Common.Interactive.Navigation;
using AlreRo.Common.Interactive.Objects;
using AlreRo.Common.Interactive.Options;
using AlreRo.Common.Modeling.Orienteering.Alarms;
using AlreRo.Products.MapCruiser.Application.ToolbarPanel;
using AlreRo.Products.MapCruiser.Views.Mapping;
using FormatterBinder = AlreRo.Common.Fundamental.Database.Formatter.Binder;

namespace AlreRo.Tests
{
	/// <summary>
	/// StartupManager.Initialize after its licence check, without its WPF splash (which Mono can't
	/// load): the databases, the managers registered under the names it uses and the LayoutManager that
	/// opens the main window (Operative's constructor reaches the splash, so it is left out).
	/// </summary>
	public abstract class StartFixture : IDisposable
	{
		protected readonly string mDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		protected readonly DatabaseManager mDatabases;
		protected readonly ProgramState mState;
		protected readonly Option mOptions;
		protected readonly ViewManager mViews;
		protected readonly LayoutManager mLayouts;

		protected StartFixture()
		{
			ForgetManagerActions();
			FormatterBinder.Product = "Argus";
			FormatterBinder.Version = new Version(3, 3, 0, 758);
			FormatterBinder.AddAssembly(typeof(ProgramState).Assembly);
			Directory.CreateDirectory(mDir);
			mDatabases = new DatabaseManager(Path.Combine(mDir, "Argus.nsd"), Path.Combine(mDir, "Charts.nsd"), Path.Combine(mDir, "Tracks.nsd"));
			mDatabases.Open();
			Register("DatabaseManager", mDatabases);
			Register("TimeManager", new TimeManager());
			mState = ProgramState.Initialize(mDatabases.Primary);
			Register("ProgramState", mState);
			UnitSystem units = UnitSystem.Load(mState);
			Register("UnitSystem", units);
			ResourceManager resources = new ResourceManager(new string[] { ".bmp", ".ico", ".jpg", ".png", ".cur" });
			resources.AddSearchPrefix("AlreRo.Resources");
			resources.SearchIfNotFound = true;
			resources.AddAssembly(typeof(Operative).Assembly);
			Register("ResourceManager", resources);
			Register("IconManager", new IconManager("AlreRo.Products.MapCruiser.Resource.ob", "AlreRo.Products.MapCruiser.Resource.markers", "AlreRo.Products.MapCruiser.Resource.waypoints"));
			ProgramColors colors = ProgramColors.OnLoad(mState);
			Register("ProgramColors", colors);
			mOptions = Option.Load(mState);
			Register("GeneralOptions", mOptions);
			Register("DeadReckoningOptions", DeadReckoningOptions.OnLoad(mState));
			AlarmManager alarms = new AlarmManager();
			Register("AlarmManager", alarms);
			AlreRo.Common.Interactive.Boat.Options.Load(mState);
			TrackToRouteConverterOptions.OnLoad(mState);
			Recorder recorder = new Recorder();
			NavigationControllerManager navigation = new NavigationControllerManager(recorder);
			Register("NavigationControllerManager", navigation);
			RealTimeNavigationController realTime = new RealTimeNavigationController(alarms, recorder);
			realTime.NavigationControllerManager = navigation;
			PlaybackNavigationController playBack = new PlaybackNavigationController(alarms);
			playBack.NavigationControllerManager = navigation;
			GyroManager gyro = new GyroManager();
			Register("GyroManager", gyro);
			realTime.Gyro = gyro;
			Register("DepthFinderManager", new AlreRo.Common.Interactive.DepthFinder.DepthFinderManager());
			Register("WindInstrumentManager", new AlreRo.Common.Interactive.WindInstrumentManager.WindInstrumentManager());
			Register("AutopilotManager", new AlreRo.Common.Interactive.Autopilot.AutopilotManager());
			Register("ARPAManager", new AlreRo.Common.Interactive.CPA.ARPA.ARPAManager());
			Register("RemovableStorageManager", new AlreRo.Common.Interactive.Managers.RemovableStorage.RemovableStorageManager());
			// A fresh state's data sources (other tests change these statics).
			ApplicationManager.PrimaryDataSource = "Default";
			ApplicationManager.SecondaryDataSource = "Default";
			MapManager maps = new MapManager();
			mViews = new ViewManager(maps);
			Register("ViewManager", mViews);
			Register("MapManager", maps);
			Primary primary = new Primary(true, mViews), secondary = new Primary(false, mViews);
			mViews.SetMapViews(primary, secondary);
			Register("ExportBin", new AlreRo.Common.Interactive.ExportBin.ExportBin(mViews));
			Register("TrashBin", new AlreRo.Common.Interactive.Objects.TrashBin.TrashBin(mViews));
			NumberServer numbers = new NumberServer(mDatabases.Primary);
			Register("NumberServer", numbers);
			Register("RouteManager", new RouteManager(mDatabases.Primary, numbers));
			Register("MeetingPlaceManager", new MeetingPlaceManager());
			Register("CorridorManager", new CorridorManager(mDatabases.Primary, numbers));
			Register("MarkerManager", new MarkerManager(mDatabases.Primary, numbers));
			Register("ZoneManager", new ZoneManager(mDatabases.Primary, numbers));
			Register("TrackManager", new TrackManager(mDatabases.Tracks, numbers));
			Register("TextAnnotationManager", new TextAnnotationManager(mDatabases.Primary, numbers));
			Register("CircleAnnotationManager", new CircleAnnotationManager(mDatabases.Primary, numbers));
			Register("LineAnnotationManager", new LineAnnotationManager(mDatabases.Primary, numbers));
			Register("ChartNoteManager", new ChartNoteManager());
			Register("BSBNoteLinkManager", new BSBNoteLinkManager());
			Register("MarinaLocationManager", new MarinaLocationManager());
			Register("PhotoLocationManager", new PhotoLocationManager());
			Register("Printer", new AlreRo.Common.Fundamental.Utility.IO.Printer());
			mViews.ObjectManager = new ObjectManager(mViews, primary, secondary);
			mViews.VectorChartManager = new VectorChartManager(mViews);
			mLayouts = new LayoutManager();
			Register("LayoutManager", mLayouts);
			Register("ProfileManager", new ProfileManager());
			LayoutManager.ActiveLayoutManager = mLayouts;
			mLayouts.OnLoad(mState);
			InitialStateManager initialState = new InitialStateManager();
			Register("BoatRecordingOptions", RecordingOptions.OnLoad(mState));
			GPSManager gps = new GPSManager();
			gps.NavigationController = realTime;
			Register("GPSManager", gps);
			AISManager ais = new AISManager();
			ais.NavigationController = realTime;
			Register("AISManager", ais);
			ais.OnLoad(mState);
			Register("PPNManager", new PPNManager());
			mViews.Initialize();
			DeadReckoningManager deadReckoning = new DeadReckoningManager();
			deadReckoning.NavigationController = realTime;
			Register("DeadReckoningManager", deadReckoning);
			PlaybackManager playback = new PlaybackManager();
			playback.NavigationController = playBack;
			Register("PlaybackManager", playback);
			Register("SimulationManager", new SimulationManager());
			Register("RangeAlarmOptions", RangeAlarmOptions.Load(mState));
			navigation.Initialize(realTime, playBack);
			BCToolbar toolbar = new BCToolbar();
			toolbar.OnLoad(mState);
			Register("MainToolbar", toolbar);
			Binder.AddBinders(new[] { typeof(Operative).Assembly });
		}

		/// <summary>
		/// Moves the user's profiles folder aside, so a test's profiles start from none; the
		/// returned folder goes back with RestoreProfiles.
		/// </summary>
		protected static string MoveProfilesAside()
		{
			string aside = ProductInfo.ProfilesPath + ".test-aside";
			Directory.Move(ProductInfo.ProfilesPath, aside);
			return aside;
		}

		protected static void RestoreProfiles(string aside)
		{
			string profiles = ProductInfo.ProfilesPath;   // (the property makes the folder again)
			Directory.Delete(profiles, true);
			Directory.Move(aside, profiles);
		}

		/// <summary>
		/// The Binder makes each action once, and a ManagerAction keeps the manager registered when
		/// it was made (a toolbar button its action): a start makes them afresh, bound to its own
		/// managers, as the program's one start does; so do the tests after it, and ObjectTests with
		/// its own managers.
		/// </summary>
		internal static void ForgetManagerActions()
		{
			System.Reflection.BindingFlags hidden = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static;
			System.Collections.Hashtable actions = (System.Collections.Hashtable)typeof(Binder).GetField("mActions", hidden).GetValue(null);
			foreach (object name in new System.Collections.ArrayList(actions.Keys))
				if (actions[name] is AlreRo.Application.Actions.ManagerAction)
					actions.Remove(name);
			typeof(BCToolbar).GetField("mAllButtons", hidden).SetValue(null, null);
			typeof(AlreRo.Application.Dialogs.NavManager.NavManagerControl).GetField("mInstance", hidden).SetValue(null, null);
		}

		/// <summary>
		/// Runs the action, which opens a modal window: the job is done on that window once it is
		/// up, then the window is closed; what the job threw is thrown here.
		/// </summary>
		protected static void RunOnModal(string action, Action<System.Windows.Forms.Form> job)
		{
			Exception thrown = null;
			bool ran = false;
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				foreach (System.Windows.Forms.Form form in System.Windows.Forms.Application.OpenForms)
					if (form.Modal)
					{
						timer.Stop();
						try
						{
							job(form);
						}
						catch (Exception e)
						{
							thrown = e;
						}
						ran = true;
						form.Close();
						return;
					}
			};
			timer.Start();
			Binder.GetAction(action).Execute(null, new AlreRo.Common.Fundamental.Actions.ActionEventArgs());
			timer.Dispose();
			if (thrown != null)
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(thrown).Throw();
			Xunit.Assert.True(ran, action + " opened no window");
		}

		/// <summary>The first control of the type within the control, at any depth.</summary>
		protected static T Find<T>(System.Windows.Forms.Control within) where T : System.Windows.Forms.Control
		{
			foreach (System.Windows.Forms.Control control in within.Controls)
			{
				T found = control as T ?? Find<T>(control);
				if (found != null)
					return found;
			}
			return null;
		}

		protected static void Register(string name, object component)
		{
			ComponentToolbox.RegisterComponent(name, component);
		}

		private LayoutController.LayoutDelegate Handler(string method)
		{
			return (LayoutController.LayoutDelegate)Delegate.CreateDelegate(typeof(LayoutController.LayoutDelegate), mLayouts, method);
		}

		public virtual void Dispose()
		{
			foreach (LayoutController controller in mLayouts.GetAll())
				controller.Form.Dispose();
			// Disposed windows own no later test's dialogs.
			ApplicationManager.Forms = null;
			// The program has one LayoutManager; the next test's must be the only one the
			// controllers' static events reach.
			LayoutController.Loaded -= Handler("LayoutController_Loaded");
			LayoutController.Closed -= Handler("LayoutController_Closed");
			LayoutController.Activated -= Handler("LayoutController_Activated");
			mDatabases.Close();
			Directory.Delete(mDir, true);
			ForgetManagerActions();
		}
	}
}
