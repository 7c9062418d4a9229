/*
 * Builds the running program's services for the tests that derive from it, in a fresh temporary
 * folder: the constructor opens the databases, reads the program state from the primary one, loads
 * option objects from that state and registers each service with ComponentToolbox under a string
 * name, so later lookups by name reach these instances. Along the way it wires the objects to one
 * another: navigation controllers to their manager, gyro and recorder, and views to the map and
 * object managers. The layout manager loads the state near the end, and the binders from the
 * application assembly are added last. Dispose undoes the shared static state: it disposes the
 * layout windows, unhooks the layout manager from LayoutController's static events, closes and
 * deletes the databases and clears the manager actions again. The helpers move the profiles folder
 * aside and back, drive an action while a WinForms timer answers the windows it opens, and walk a
 * control tree.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using AlreRo.Application;
using AlreRo.Application.Layouts;
using AlreRo.Application.Profiles;
using AlreRo.Common.Fundamental.Actions;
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
using Xunit;
using Binder = AlreRo.Common.Fundamental.Binders.Binder;
using FormatterBinder = AlreRo.Common.Fundamental.Database.Formatter.Binder;
using Timer = System.Windows.Forms.Timer;

namespace AlreRo.Tests
{
	/// <summary>
	/// StartupManager.Initialize after its licence check, without its WPF splash (which Mono can't
	/// load): the databases, the managers registered under the names it uses and the LayoutManager that
	/// opens the main window (Operative's constructor reaches the splash, so it is left out).
	/// </summary>
	public abstract class StartFixture : IDisposable
	{
		/// <summary>
		/// Each fixture gets its own randomly named folder under the temp path, so its database
		/// files never meet another run's; Dispose deletes it with everything in it.
		/// </summary>
		protected readonly string mDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		protected readonly DatabaseManager mDatabases;
		protected readonly ProgramState mState;
		protected readonly Option mOptions;
		protected readonly ViewManager mViews;
		protected readonly LayoutManager mLayouts;

		protected StartFixture()
		{
			// Cleared before anything is registered, so the actions this start makes bind to the
			// managers registered below and not to an earlier fixture's.
			ForgetManagerActions();
			FormatterBinder.Product = "Argus";
			FormatterBinder.Version = new Version(3, 3, 0, 758);
			FormatterBinder.AddAssembly(typeof(ProgramState).Assembly);
			Directory.CreateDirectory(mDir);
			// Three database files in mDir: Primary holds the program state and most managers'
			// objects, and Tracks is handed to TrackManager. They are opened here because
			// ProgramState.Initialize reads mDatabases.Primary.
			mDatabases = new DatabaseManager(Path.Combine(mDir, "Argus.nsd"), Path.Combine(mDir, "Charts.nsd"), Path.Combine(mDir, "Tracks.nsd"));
			mDatabases.Open();
			Register("DatabaseManager", mDatabases);
			Register("TimeManager", new TimeManager());
			// Every OnLoad and Load call below takes mState, so the state must be read first.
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
			// The manager and the real-time controller share this one Recorder.
			NavigationControllerManager navigation = new NavigationControllerManager(recorder);
			Register("NavigationControllerManager", navigation);
			// Both controllers point back at the same manager, which receives them again in
			// navigation.Initialize further down.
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
			// Two views, one built with true and one with false; the same pair goes to SetMapViews
			// and to the ObjectManager.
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
			// Set as the active manager before OnLoad reads the state.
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
			// Directory.Move throws if the aside folder already exists, or if the profiles folder
			// does not, so a run that never called RestoreProfiles leaves the next call failing
			// here.
			string aside = ProductInfo.ProfilesPath + ".test-aside";
			Directory.Move(ProductInfo.ProfilesPath, aside);
			return aside;
		}

		protected static void RestoreProfiles(string aside)
		{
			string profiles = ProductInfo.ProfilesPath;   // (the property makes the folder again)
			// Whatever the test left in the profiles folder is deleted recursively before the
			// saved folder takes its place.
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
			// Reads Binder's private static table by reflection. If the field is not found,
			// GetField returns null and the GetValue call throws.
			System.Collections.Hashtable actions = (System.Collections.Hashtable)typeof(Binder).GetField("mActions", hidden).GetValue(null);
			// The keys are copied first, because removing from a Hashtable while enumerating its
			// Keys throws.
			foreach (object name in new System.Collections.ArrayList(actions.Keys))
				if (actions[name] is AlreRo.Application.Actions.ManagerAction)
					actions.Remove(name);
			// The toolbar's button cache and the NavManagerControl instance are set to null, so
			// the next use does not reach objects made for an earlier fixture.
			typeof(BCToolbar).GetField("mAllButtons", hidden).SetValue(null, null);
			typeof(AlreRo.Application.Dialogs.NavManager.NavManagerControl).GetField("mInstance", hidden).SetValue(null, null);
		}

		/// <summary>
		/// Runs the action; each window it opens is handed, once shown, to the answer (closed when
		/// there is none); a window still open after 30 s is closed. Returns the windows shown; what
		/// an answer threw is thrown here.
		/// </summary>
		protected static List<Form> Run(string name, ActionEventArgs e, Action<Form> answer)
		{
			// Both lists start with the windows already open. Those never count as answered, and
			// 'before' keeps them out of the result.
			List<Form> shown = System.Windows.Forms.Application.OpenForms.Cast<Form>().ToList(), before = shown.ToList();
			Exception thrown = null;
			Stopwatch clock = Stopwatch.StartNew();
			// A WinForms timer ticks on the UI thread's message loop, so it runs both inside the
			// modal loops Execute enters and during DoEvents below.
			using (Timer timer = new Timer { Interval = 100 })
			{
				timer.Tick += delegate
				{
					foreach (Form form in System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToArray())
					{
						if (shown.Contains(form))
						{
							// A window seen on an earlier tick is closed once 30 s have passed
							// since the call began, on every tick after that.
							if (clock.Elapsed.TotalSeconds > 30)
								form.Close();
							continue;
						}
						shown.Add(form);
						// (a window the answer opens is answered in its turn: the timer ticks on in its modal loop)
						if (answer != null)
							form.BeginInvoke((MethodInvoker)delegate
							{
								// The answer is posted to the form's message queue rather than run
								// inside the tick, so this tick returns first.
								try
								{
									answer(form);
								}
								catch (Exception ex)
								{
									// Only the first exception is kept. The failing window is
									// closed so the wait below can end.
									thrown = thrown ?? ex;
									form.Close();
								}
							});
						else
							form.Close();
					}
				};
				timer.Start();
				// The action must report success. If this assertion fails, the using block still
				// disposes the timer.
				Assert.True(Binder.GetAction(name).Execute(null, e));
				// Pumps messages until no visible window remains that was not open before, or
				// until 30 s have passed. For example, a dialog that the answer closes on the
				// first tick ends the loop after roughly 100 ms.
				while (clock.Elapsed.TotalSeconds < 30 && System.Windows.Forms.Application.OpenForms.Cast<Form>().Any(f => f.Visible && !before.Contains(f)))
					System.Windows.Forms.Application.DoEvents();
			}
			// ExceptionDispatchInfo rethrows the answer's exception with its original stack trace,
			// not one starting here.
			if (thrown != null)
				ExceptionDispatchInfo.Capture(thrown).Throw();
			// The windows seen during the call, in the order first seen, without those already
			// open.
			return shown.Except(before).ToList();
		}

		/// <summary>The controls within the parent, at any depth.</summary>
		internal static IEnumerable<Control> AllControls(Control parent)
		{
			// Depth first, each control before its children: a panel holding a button yields the
			// panel, then the button.
			foreach (Control control in parent.Controls)
			{
				yield return control;
				foreach (Control child in AllControls(control))
					yield return child;
			}
		}

		protected static void Register(string name, object component)
		{
			ComponentToolbox.RegisterComponent(name, component);
		}

		private LayoutController.LayoutDelegate Handler(string method)
		{
			// Builds a delegate bound to mLayouts for the named method; it throws if the method
			// can't be bound. Two delegates with the same target and method are equal, so -= with
			// a newly built one removes the handler the layout manager attached.
			return (LayoutController.LayoutDelegate)Delegate.CreateDelegate(typeof(LayoutController.LayoutDelegate), mLayouts, method);
		}

		public virtual void Dispose()
		{
			// Each layout controller's window is disposed, so no form from this test stays alive
			// for the next.
			foreach (LayoutController controller in mLayouts.GetAll())
				controller.Form.Dispose();
			// Disposed windows own no later test's dialogs.
			ApplicationManager.Forms = null;
			// The program has one LayoutManager; the next test's must be the only one the
			// controllers' static events reach.
			LayoutController.Loaded -= Handler("LayoutController_Loaded");
			LayoutController.Closed -= Handler("LayoutController_Closed");
			LayoutController.Activated -= Handler("LayoutController_Activated");
			// The databases are closed before their folder is deleted, since the files lie in
			// mDir.
			mDatabases.Close();
			Directory.Delete(mDir, true);
			// Cleared again so actions bound to this fixture's managers don't reach the next test.
			ForgetManagerActions();
		}
	}
}
