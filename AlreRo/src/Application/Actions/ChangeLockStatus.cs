using System;
using System.Windows;
using System.Windows.Controls;
using AlreRo.Application.Layouts;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Interactive.Layouts;
using AlreRo.Common.Fundamental.Foundation;
using Action = AlreRo.Common.Fundamental.Actions.Action;

namespace AlreRo.Application.Actions
{
   /// <summary>
   /// Represents an action that will change the lock status of a layout
   /// </summary>
   [ActionBinder("Action.ChangeLockStatus")]
   public class ChangeLockStatus : Action
   {
      /// <summary>
      /// Performs the ChangeLockStatus action.
      /// </summary>
      /// <param name="sender">The object passed to action to use in performing the action. (Default = null)</param>
      /// <param name="e">ActionEventArgs that contains information for the Action (Default = ActionEventArgs.Empty)</param>
      /// <returns>True if successful. False otherwise.</returns>
      public override bool Execute(object sender, ActionEventArgs args)
      {
          try
          {
              LayoutManager manager = ComponentToolbox.GetComponent("LayoutManager") as LayoutManager;
              LayoutController controller = manager.Active;

              //save the layout
              controller.SaveLayout();
              manager.UpdateTabs();

              Label mLabel = sender as Label;
              LayoutManager.LayoutElement layoutElement = manager.GetLayoutElement(mLabel.Content.ToString());

              // Toggling is the same for lock and unlock; tabs are refreshed again so the new lock
              // state shows.
              layoutElement.Locked = !layoutElement.Locked;
              manager.UpdateTabs();
              manager.ReloadAll(false, layoutElement.Name);
              return true;
          }
          catch
          {
              return false;
          }
      }
   }
}
