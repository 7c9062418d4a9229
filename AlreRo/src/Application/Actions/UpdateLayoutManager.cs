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
   /// Represents an action that will update the layout manager.
   /// </summary>
   [ActionBinder("Action.UpdateLayoutManager")]
   public class UpdateLayoutManager : Action
   {
      /// <summary>
      /// Performs the UpdateLayoutManager action.
      /// </summary>
      /// <param name="sender">The object passed to action to use in performing the action. (Default = null)</param>
      /// <param name="e">ActionEventArgs that contains information for the Action (Default = ActionEventArgs.Empty)</param>
      /// <returns>True if successful. False otherwise.</returns>
      public override bool Execute(object sender, ActionEventArgs arg)
      {
         LayoutManager layoutManager = ComponentToolbox.GetComponent("LayoutManager") as LayoutManager;
         if (layoutManager == null)
            return false;

         // The order is list, then tabs, then a full reload without naming a layout.
         layoutManager.UpdateList(false);
         layoutManager.UpdateTabs();
         layoutManager.ReloadAll(false);
         return true;
      }
   }
}
