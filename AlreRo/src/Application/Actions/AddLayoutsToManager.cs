using System;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Interactive.Importer;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Interactive.Layouts;
using System.Windows;
using AlreRo.AlreRoWpfControls.DataSets;
using AlreRo.AlreRoWpfControls.WPFControls;
using AlreRo.Application.Layouts;
using AlreRo.Common.Interactive.Objects;
using AlreRo.AlreRoWpfControls.WPFControlWrappers;
using Action = AlreRo.Common.Fundamental.Actions.Action;

namespace AlreRo.Application.Actions
{
   /// <summary>
   /// Action to add all the layouts to the layout manager.
   /// </summary>
   [ActionBinder("Action.AddLayoutsToManager")]
   public class AddLayoutsToManager : Action
   {
      public AddLayoutsToManager()
         : base()
      { }

      /// <summary>
      /// Performs the AddLayoutsToManager action.
      /// </summary>
      /// <param name="sender">The object passed to action to use in performing the action. (Default = null)</param>
      /// <param name="e">ActionEventArgs that contains information for the Action (Default = ActionEventArgs.Empty)</param>
      /// <returns>True if successful. False otherwise.</returns>
      public override bool Execute(object sender, ActionEventArgs e)
      {
         // Sender must not be null, since it is turned into the layout file name with ToString.
         string fileName = sender.ToString();
         // Test for Authorized Vessel for Layout
         bool normalOpen = true;
         bool authVessel = false;
         bool showDuplicateVessel = false;

         LayoutManager layoutManager = ComponentToolbox.GetComponent("LayoutManager") as LayoutManager;
         // Both ref flags start as normal open and no authorised vessel, and duplicate-vessel
         // display is off for this import path.
         bool success = layoutManager.ImportLayout(fileName, ref normalOpen, ref authVessel, showDuplicateVessel);

         return success;
      }
   }
}
