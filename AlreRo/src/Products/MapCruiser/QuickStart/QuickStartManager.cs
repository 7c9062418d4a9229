/*
 * Builds and runs the quick-start task menu of wizards and tutorials for a layout controller's
 * form. DoTaskManager and DoTask each build a fresh TaskManager through LoadTasks, which adds the
 * built-in and module wizards and then the tutorial files. ExecuteTaskManager first deals with any
 * task that is already active. When the menu is not run and the toolbar exists, a background
 * thread shows a balloon pointing at the toolbar's quick-start button, and the form's Move and
 * Closing handlers keep it in place and tear it down. mThread and mBalloon are shared between that
 * thread and those handlers.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Globalization;

using AlreRo.Components.QuickStart;
using AlreRo.Common.Fundamental;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility.Modules;
using AlreRo.Components.QuickStart.Tutorials;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Components.QuickStart.Wizards.DeviceFinder;
using AlreRo.Common.Interactive.Importer;
using AlreRo.Components.QuickStart.Wizards;
using AlreRo.Components.QuickStart.Wizards.ChartImporter;
using AlreRo.Components.QuickStart.Wizards.ObjectImporter;

using AlreRo.Products.MapCruiser.Application;
using AlreRo.Application;
using AlreRo.Application.Layouts;
using AlreRo.Application.QuickStart.Tutorials.RichText;
using BCToolbar = AlreRo.Products.MapCruiser.Application.ToolbarPanel.BCToolbar;

namespace AlreRo.Products.MapCruiser.QuickStart
{
	public class QuickStartManager 
	{
		private Thread mThread;
		private TutorialBalloon mBalloon;
		private LayoutController mController;
		
		/// <summary>
		/// Static, so one instance is shared by every caller of ActiveQuickStartManager.
		/// </summary>
		private static QuickStartManager mQuickStartManager;

		public QuickStartManager( LayoutController controller)
		{
			this.mController = controller;
		}

		// This is the ActiveQuickStartManager.
		public static QuickStartManager ActiveQuickStartManager
		{
			get
			{
				return mQuickStartManager;
			}
			set
			{
				mQuickStartManager = value;
			}
		}

		public LayoutController Controller
		{
			get
			{
				return mController;
			}
			set
			{
				mController = value;
			}
		}

		public void DoTaskManager()
		{
			// A balloon still shown by a running balloon thread is closed before the menu is
			// rebuilt.
			if (mThread != null)
			{
				if (mThread.ThreadState == ThreadState.Running)
				{
					if (mBalloon != null)
					{
						mBalloon.AllowClose = true;
						mBalloon.Close();
					}
				}
			}

			try
			{
				TaskManager taskManager = new TaskManager( mController.Form );
				LoadTasks( taskManager );
				// The balloon thread starts only when the menu call returns false and the toolbar
				// control is found.
				bool execQuickStartMenu = taskManager.ExecuteQuickStartMenu( );
				BCToolbar bctoolbar = mController.FindControl("Custom.Toolbar") as BCToolbar;
				
				if (!execQuickStartMenu && (bctoolbar != null))
				{
					mThread = new Thread(new ThreadStart(ShowBalloon));
					// As a background thread, it does not keep the process alive; its culture and
					// name are set before Start.
					mThread.CurrentCulture = CultureInfo.InvariantCulture;
					mThread.Name = "QuickStart Balloon";
					mThread.IsBackground = true;
					mThread.Start();
				}
			}
			catch ( Exception ex )
			{
				// Any failure while building or running the menu is logged and swallowed, so
				// callers get no exception.
				ErrorLog.Add(ex, "QuickStartManager.DoTaskManager");
			}
		}

		public void DoTask( string taskName)
		{
			if (mThread != null)
			{
				if (mThread.ThreadState == ThreadState.Running)
				{
					if (mBalloon != null)
					{
						mBalloon.AllowClose = true;
						mBalloon.Close();
					}
				}
			}
			TaskManager taskManager = new TaskManager( mController.Form );
			LoadTasks( taskManager );
			// Runs only the named task, with no quick-start menu and no balloon.
			taskManager.ExecuteNoQuickStart( taskName );
			
		}

		private void LoadWizards(TaskManager taskManager)
		{
			// The chart importer wizard and the object importer wizard share one FileImporter.
			FileImporter fileImporter = new FileImporter(mController.Manager);
			taskManager.AddTaskToQuickStartMenu(new ChartImporterWizard(fileImporter, mController.Manager.Active.Form));
			taskManager.AddTaskToQuickStartMenu(new DeviceFinderWizard(mController.Manager.Active.Form));
			taskManager.AddTaskToQuickStartMenu(new ObjectImporterWizard(fileImporter,				mController.Manager.Active.Form));

			// if there are any Module Wizards, add these so they may be run.
			object[] ModuleWizards = ModuleManager.GetAllWizards();
			if( ModuleWizards != null)
				for(int i=0; i < ModuleWizards.Length;i++)
				{
					// The as-cast skips entries that are not Wizard instances.
					Wizard wizard = ModuleWizards[i] as Wizard;
					if (wizard != null)
						taskManager.AddTaskToQuickStartMenu(wizard);
				}
		}

		private void LoadTutorials( TaskManager taskManager, LayoutManager mgr )
		{
			// A null path, a missing directory or a missing Tutorials folder each simply returns,
			// which leaves the menu without tutorials.
			string currentDirectory = ProductInfo.ExecutablePath;
			if (currentDirectory == null)
				return;

			if (!Directory.Exists(currentDirectory))
				return;

			string tutorialsDirectory = Path.Combine(currentDirectory, "Tutorials");
			if (!Directory.Exists(tutorialsDirectory))
				return;

			string[] tutorialFiles = Directory.GetFiles(tutorialsDirectory, "*.xml");

			for(int i=0,c=tutorialFiles.Length; i < c; i++)
				if (!tutorialFiles[i].Contains("Simulation.xml") || "Argus".Equals("NavCruiser3Pro") )
				{
					taskManager.AddTaskToQuickStartMenu(
						new RichTextTutorial( Path.Combine(tutorialsDirectory, tutorialFiles[i]),
						ApplicationManager.ActiveForm));
				}
		}

		private void LoadTasks( TaskManager taskManager )
		{
			LoadWizards( taskManager );
			LoadTutorials( taskManager, mController.Manager );
		}

		private void ShowBalloon()
		{
			// The ThreadAbortException catch covers the abort issued by mainForm_Closing; after an
			// abort, the rest of the method, including detaching the form handlers, is skipped.
			try
			{
				Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;

				LayoutController mgr = this.mController;
				BCToolbar tools = mgr.FindControl("Custom.Toolbar") as BCToolbar;
				if( tools == null)
					return;

				mBalloon = new TutorialBalloon();
				mBalloon.Text = "Wizards Menu";
				mBalloon.Content = "You can access the Wizards menu here\n" +
					"in the future.";

				mBalloon.Icon = System.Drawing.SystemIcons.Information;
				mBalloon.ShowCancelButton = false;
				mBalloon.Timeout = true;

				// The Move and Closing handlers are attached only while the balloon is shown and
				// are detached once ShowDialog returns.
				Form form = mgr.Form;
				Control c = tools.GetToolbarButtonByAction("Action.QuickStart.Show");
				form.Move += new EventHandler(mainForm_Move);
				form.Closing += new
					CancelEventHandler(mainForm_Closing);

				mBalloon.AnchorPoint = Balloon.AnchorPointFromControl(c);
				mBalloon.FocusedControl = form;
				// ShowDialog blocks this thread until the balloon closes through its timeout, the
				// user or mainForm_Closing.
				DialogResult result = mBalloon.ShowDialog(c);

				form.Move -= new EventHandler(mainForm_Move);
				form.Closing -= new
					CancelEventHandler(mainForm_Closing);

				// Clearing mBalloon makes later calls to mainForm_Move and DoTaskManager skip it.
				mBalloon = null;
			}
			catch (ThreadAbortException)
			{
			}
		}

		private void mainForm_Move(object sender, EventArgs e)
		{
			// When the form moves, the anchor is recomputed from the quick-start button so that
			// the balloon follows the window.
			if (mBalloon != null)
			{
				LayoutController mgr = this.mController;
				BCToolbar tools = mgr.FindControl("Custom.Toolbar") as BCToolbar;
				if (tools != null)
				{
					Control c = tools.GetToolbarButtonByAction("Action.QuickStart.Show");
					mBalloon.AnchorPoint = Balloon.AnchorPointFromControl(c);
				}
			}
		}

		private void mainForm_Closing(object sender, CancelEventArgs e)
		{
			// ShowBalloon runs on mThread and attaches this handler there, so mThread is set here.
			// The thread is aborted and joined before the balloon is closed.
			if (mThread.IsAlive)
			{
				mThread.Abort();
				mThread.Join();
			}
			if (mBalloon != null)
			{
				mBalloon.Close();
				mBalloon = null;
			}
		}

		#region Public Methods
		public void ExecuteTaskManager()
		{
			ExecuteTaskManager(null);
		}

		public void ExecuteTaskManager(string taskName)
		{
			// A running tutorial can be cancelled after the user confirms, and the request then
			// goes ahead; any other active task blocks the request with a message.
			if (TaskManager.IsTaskActive)
			{
				Task activeTask = TaskManager.ActiveTask;
				if (activeTask is Tutorial)
				{

					string message = "The tutorial " + activeTask.Name + " is active.  Do you wish to cancel?";
					DialogResult result =  MessageBox.Show(message, "Cancel Tutorial",
						MessageBoxButtons.YesNo, MessageBoxIcon.Question);
					if (result == DialogResult.Yes)
					{
						TaskManager.CancelCurrentTask();
					}
					else
						return;
				}
				else
				{
					DialogResult result = 
						MessageBox.Show("A task is currently active, please end this task first.");
					return;
				}
			}
			// A null name opens the full quick-start menu, and a non-null name runs that task
			// directly.
			if (taskName == null)
				DoTaskManager();
			else
				DoTask(taskName);
		}
		#endregion
	}
}
