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
   /// Action to reload all layouts when the layout order changes.
   /// </summary>
   [ActionBinder("Action.UpdateLayoutOrder")]
   public class UpdateLayoutOrder : Action
   {
      /// <summary>
      /// Performs the ReloadLayouts action.
      /// </summary>
      /// <param name="sender">The object passed to action to use in performing the action. (Default = null)</param>
      /// <param name="e">ActionEventArgs that contains information for the Action (Default = ActionEventArgs.Empty)</param>
      /// <returns>True if successful. False otherwise.</returns>
      public override bool Execute(object sender, ActionEventArgs arg)
      {
         LayoutManager layoutManager = ComponentToolbox.GetComponent("LayoutManager") as LayoutManager;
         // Both the manager and an active controller are needed, otherwise false.
         if ((layoutManager == null) || (layoutManager.Active == null))
            return false;
         layoutManager.Active.UpdateLayoutOrder();

         return true;
      }
   }
}
