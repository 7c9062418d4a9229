using System;
using System.Windows.Forms.Integration;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Windows;
using System.Windows.Controls;

using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.AlreRoWpfControls.WPFControls;
using AlreRo.Application.Layouts;
using AlreRo.AlreRoWpfControls.WPFControlWrappers;
using AlreRo.AlreRoWpfControls.UtilityClasses;
using AlreRo.Common.Fundamental.Foundation;
using Action = AlreRo.Common.Fundamental.Actions.Action;

namespace AlreRo.Application.Actions
{
    /// <summary>
    /// Action to show the ETA Manager in its own window
    /// </summary>
    [ActionBinder("Action.ETAManager")]
    public class ShowETAManager : Action
    {
        public ShowETAManager()
            : base()
        { }
       
        /// <summary>
        /// Performs the ShowETAManager action.
        /// </summary>
        /// <param name="sender">Not Used.</param>
        /// <param name="e">Not Used.</param>
        /// <returns>True if successful. False otherwise.</returns>
        public override bool Execute(object sender, ActionEventArgs e)
        {
            try
            {
                // The manager is a single shared instance; it is detached from its element host
                // first because a WPF element can have only one parent.
                ETAManager manager = ETAManagerWrapper.Instance.ETAManagerInstance;
                ETAManagerWrapper.Instance.DisconnectFromElementHost();

                System.Windows.Window w = new Window();
                w.Width = 700;
                w.Height = 300;
                w.Title = "ETA Manager";
                // The close handler must return the control to its host, so it is attached before
                // the window is shown.
                w.Closed += new EventHandler(window_Closed);
                w.Content = manager;

                WindowInteropHelper wInterop = new WindowInteropHelper(w);
                LayoutManager layoutManager = (LayoutManager)ComponentToolbox.GetComponent("LayoutManager");
                // A missing layout manager or active layout throws here, and the error is logged
                // and gives false.
                wInterop.Owner = layoutManager.Active.Form.Handle;

                // Allow for the use of SendKeys in the .NET forms hosted by WPF window.
                ElementHost.EnableModelessKeyboardInterop(w);

                // Saved dimensions are loaded after the 700 by 300 defaults, so they replace them
                // when present.
                WPFGlobals.LoadDimensions(w);
                w.Show();
            }
            catch (Exception ex)
            {
                ErrorLog.Add(ex, "Error showing ETA Manager.");
                return false;
            }
            return true;
        }
        void window_Closed(object sender, EventArgs e)
        {
            Window w = sender as Window;
            if (w == null) 
                return;

            // Dimensions are saved before the content is cleared, while the window still has its
            // final size.
            WPFGlobals.SaveDimensions(w);

            //need to free the content of the window so it can be then loaded into the host later
            w.Content = null;

            //reconnect the hosted control (this will just make the add Waypoint hide grid, etc to work when the wpf window is just hidden, like before)
            ETAManagerWrapper.Instance.ConnectToElementHost();
        }
    }
}
