using System;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Application.Profiles;
using AlreRo.AlreRoWpfControls.WPFControls;
using AlreRo.AlreRoWpfControls.DataSets;
using AlreRo.Common.Fundamental.Foundation;
using Action = AlreRo.Common.Fundamental.Actions.Action;


namespace AlreRo.Application.Actions
{
    /// <summary>
    /// Performs the action to open a profile
    /// </summary>
    [ActionBinder("Action.OpenProfile")]
    public class OpenProfile : Action
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public OpenProfile() : base()
        {}

        /// <summary>
        /// Executes the OpenProfile action
        /// </summary>
        /// <returns>True if successful, False otherwise</returns>
        public override bool Execute(object sender, ActionEventArgs e)
        {
            // A missing profile manager is reported as false rather than an exception.
            ProfileManager profile = ComponentToolbox.GetComponent("ProfileManager") as ProfileManager;

            //if we somehow don't have a profile manager, return false
            if(profile == null)
                return false;

            //try to open our profile
            try
            {
                //open the Profile, this is loaded in ApplicationStartUp
                profile.Open(true);

                if (ProductInfo.ChartUpdaterModuleAssociated)
                {
                    //make sure the profilelayoutmanager is updated
                    AlreRo.Common.Fundamental.Actions.IAction updateAction = AlreRo.Common.Fundamental.Binders.Binder.GetAction("Action.UpdateProfileLayoutManagerDataset");
                    // The layout manager dataset is refreshed before the chart list so it reflects
                    // the newly opened profile.
                    updateAction.Execute(null, ActionEventArgs.Empty);
                    ChartUpdaterLibrary.Controls.ChartUpdaterMainControl cUListView = (ChartUpdaterLibrary.Controls.ChartUpdaterMainControl)ComponentToolbox.GetComponent("ChartUpdaterManager");

                    //clear any chart update settings for any cleanup from profile switching
                    if (ChartUpdaterLibrary.Classes.ChartUpdaterGlobals.ChartManagement != null)
                        ChartUpdaterLibrary.Classes.ChartUpdaterGlobals.ChartManagement.CHSInterface.CHS_Charts = null;

                    cUListView.UpdateChartList();
                }
            }
            //catch the errors
            catch(Exception ex)
            {
                ErrorLog.Add(ex, "Error opening profile " + profile.Name + ".");
                // A message box is shown as well as logging the error, so this path blocks until
                // the user closes it.
                System.Windows.Forms.MessageBox.Show("Error opening profile " + profile.Name + ".");
                return false;
            }

            return true;
        }
    }
}
