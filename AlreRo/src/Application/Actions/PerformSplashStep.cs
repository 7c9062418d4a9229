using System;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using Action = AlreRo.Common.Fundamental.Actions.Action;

namespace AlreRo.Application.Actions
{
    /// <summary>
    /// Represents an action which performs the next step on the Splash screen.
    /// </summary>
    [ActionBinder("Action.PerformSplashStep")]
    public class PerformSplashStep : Action
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public PerformSplashStep()
            : base()
        { }

        /// <summary>
        /// Performs the PerformSplashStep action.
        /// </summary>
        /// <param name="sender">The object passed to action to use in performing the action. (Default = null)</param>
        /// <param name="e">ActionEventArgs that contains information for the Action (Default = ActionEventArgs.Empty)</param>
        /// <returns>True</returns>
        public override bool Execute(object blank, ActionEventArgs e)
        {
            // No step is performed; the action always returns true so the splash sequence keeps
            // going.
            bool success = false;

            // return true to ensure we continue
            success = true;

            return success;
        }
    }
}
