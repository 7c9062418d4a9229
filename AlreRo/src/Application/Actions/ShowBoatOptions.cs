using System;

using Xenocode.Client.Attributes.AssemblyLevel;

using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Resources;


namespace AlreRo.Application.Actions
{
    /// <summary>
    /// Invokes the Dash
    /// </summary>
    [UsesType(typeof(ActionBinderAttribute))]
    [UsesType(typeof(PilotDash))]
    [UsesType(typeof(CommonIcon))]
    [ActionBinder("Action.ShowOptions.Boat")]
    public class ShowBoatOptions : Common.Fundamental.Actions.Action
    {
        /// <summary>
        /// Initializes a new instance of this control
        /// </summary>
        public ShowBoatOptions()
            : base("Action.ShowOptions.Boat")
        {
        }

        /// <summary>
        /// Executes this action
        /// </summary>
        /// <param name="sender">Sender of the action</param>
        /// <param name="e">Action event arguments</param>
        /// <returns>True if successful, false otherwise</returns>
        public override bool Execute(object sender, ActionEventArgs e)
        {
            // Boat options are shown by running the on-board quick action; its result is ignored
            // and the action always reports success.
            PilotDash dash = (PilotDash)Common.Fundamental.Binders.Binder.GetAction("Action.OnBoardQuick");
            bool didIt = dash.Execute(sender, e);

            return true;
        }
    }
}
