using System;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.AlreRoWpfControls.WPFControls;
using System.Windows.Forms.Integration;
using System.Windows.Interop;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Foundation;
using Action = AlreRo.Common.Fundamental.Actions.Action;

namespace AlreRo.Application.Actions
{
    /// <summary>
    /// Action to show the ETA calculator for a waypoint
    /// </summary>
    [ActionBinder("Action.ETACalculator")]
    public class ShowETACalculator : Action
    {
        public ShowETACalculator()
            : base()
        { }

        /// <summary>
        ///  Performs the ShowETACalculator action.
        /// </summary>
        /// <param name="sender">The Waypoint object.</param>
        /// <param name="e">(unused).</param>
        /// <returns>True if successful. False otherwise.</returns>
        public override bool Execute(object sender, ActionEventArgs e)
        {
            // Only a Waypoint sender is accepted; anything else returns false.
            Common.Modeling.Orienteering.Waypoint waypoint = sender as AlreRo.Common.Modeling.Orienteering.Waypoint;
            if (waypoint == null)
                return false;

            try
            {
                ETACalculator calc = new ETACalculator(waypoint);

                // Allow for the use of SendKeys in the .NET forms hosted by WPF window.
                ElementHost.EnableModelessKeyboardInterop(calc);

                WindowInteropHelper interop = new WindowInteropHelper(calc);
                try
                {
                    // Bug #214806 - Added try/catch to prevent exception
                    // parent window will cause the calc to be modal and topmost above main window
                    interop.Owner = System.Windows.Forms.Application.OpenForms[0].Handle;
                }
                catch (Exception ex)
                {
                    ErrorLog.Add(ex, "Error setting parent window of ETA Calculator.");
                }

                //allow multiple ETA Calculators
                calc.Show();
            }

            catch (Exception ex)
            {
                ErrorLog.Add(ex, "Error showing ETA Calculator.");
                return false;
            }
            return true;
        }
    }

}
