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
   /// Represents an action that will update layouts in the layout manager.
   /// </summary>
   [ActionBinder("Action.UpdateLayouts")]
   public class UpdateLayouts : Action
   {
      /// <summary>
      /// Performs the UpdateLayouts action.
      /// </summary>
      /// <param name="fileToCopy">The object passed to action that may contain the file name of overlay to show.</param>
      /// <param name="e">ActionEventArgs that contains information for the Action (Default = ActionEventArgs.Empty)</param>
      /// <returns>True if successful. False otherwise.</returns>
      public override bool Execute(object fileToCopy, ActionEventArgs args)
      {
         LayoutManager layoutManager = ComponentToolbox.GetComponent("LayoutManager") as LayoutManager;
         if (layoutManager == null)
            return false;

         // The list is rebuilt before tabs are updated, so tabs reflect the current layout files.
         layoutManager.UpdateList(false);
         layoutManager.UpdateTabs();
         // With no file name, tabs are refreshed but no layout is reloaded.
         if (fileToCopy != null)
             layoutManager.ReloadAll(false, fileToCopy.ToString());
         return true;
      }
   }
}
