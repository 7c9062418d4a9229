using System;
using AlreRo.Application.Layouts;
using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.Application
{
    /// <summary>
    /// The program's start: builds the StartupManager, stops with its ErrorCodes when the start
    /// fails, else shows the main window and runs until the last window closes. The command line
    /// is handled once the main window is up (StartupManager.OnMainFormLoaded calls StartTimer).
    /// </summary>
    public sealed class EntryPoint
    {
        #region Fields
        private static StartupManager mStartupManager;
        private static string[] mArgs = new string[0];
        private static System.Windows.Forms.Timer mCommandLineTimer;
        #endregion

        private EntryPoint()
        {
        }

        [STAThread]
        public static int Main(string[] args)
        {
            mArgs = args;
            mStartupManager = new StartupManager();
            ErrorCodes code = mStartupManager.Initialize();
            if (code != ErrorCodes.OK)
                return (int)code;

            mStartupManager.Run();
            return Environment.ExitCode;
        }

        /// <summary>
        /// Starts the timer whose first tick hands the command line to the StartupManager, from
        /// the message loop once the main window has loaded.
        /// </summary>
        public static void StartTimer()
        {
            mCommandLineTimer = new System.Windows.Forms.Timer();
            mCommandLineTimer.Interval = 100;
            mCommandLineTimer.Tick += delegate
            {
                mCommandLineTimer.Stop();
                mStartupManager.ParseMultiCommandLineArgs(mArgs);
            };
            mCommandLineTimer.Start();
        }

        /// <summary>
        /// Ends the program as the user would: every layout window is closed, so Operative saves
        /// and the message loop ends (AutoUpdate calls it once the updater runs, also from the
        /// start's update thread: the windows are then closed on the main window's thread).
        /// </summary>
        public static void ShutDown(object sender, EventArgs e)
        {
            System.Windows.Forms.Form mainForm = ApplicationManager.MainForm;
            if (mainForm != null && !mainForm.IsDisposed && mainForm.InvokeRequired)
            {
                mainForm.Invoke(new EventHandler(ShutDown), sender, e);
                return;
            }
            if (LayoutManager.ActiveLayoutManager != null)
                LayoutManager.ActiveLayoutManager.CloseAll();
            else
                System.Windows.Forms.Application.Exit();
        }
    }
}
