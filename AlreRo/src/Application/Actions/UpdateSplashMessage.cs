using System;
using System.Windows;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.AlreRoWpfControls.WPFControls;
using AlreRo.Common.Fundamental.Foundation;
using Action = AlreRo.Common.Fundamental.Actions.Action;

namespace AlreRo.Application.Actions
{
    /// <summary>
    /// Represents an action which updates the splash screen message.
    /// </summary>
    [ActionBinder("Action.UpdateSplashMessage")]
    public class UpdateSplashMessage : Action
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public UpdateSplashMessage()
            : base()
        { }
        /// <summary>
        /// Performs the UpdateSplashMessage action.
        /// </summary>
        /// <param name="sender">The object that contains the action string to use to update the message. (Default = null)</param>
        /// <param name="e">ActionEventArgs that contains information for the Action (Default = ActionEventArgs.Empty)</param>
        /// <returns>True</returns>
        public override bool Execute(object status, ActionEventArgs e)
        {
            try
            {
            // The splash screen is looked up on every call, and a missing or wrong-typed component
            // is caught below and returns false.
            WPFSplash wpfSplashScreen = (WPFSplash)ComponentToolbox.GetComponent("SplashScreen");
            // The message is posted to the splash screen's dispatcher, so this returns true before
            // the text changes, and errors inside the delegate are not caught here.
            wpfSplashScreen.Dispatcher.BeginInvoke(new MethodInvoker(
            delegate()
            {
                    // Status must not be null; ToString runs later on the splash thread.
                    wpfSplashScreen.UpdateSplashScreenMessage(status.ToString());
            }), null);
          
            return true;
                
            }
           
            catch(Exception ex)
            {
             
                ErrorLog.Add(ex);
                return false;
            }
        }
    }
}
