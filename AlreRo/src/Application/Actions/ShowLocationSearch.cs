/*
 * A Ctrl+F action that shows a coordinate entry dialog inside a modal property window, building a
 * new GotoCoordinate and a new window on every run.
 */
using System;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using System.Windows.Forms;
using AlreRo.AlreRoWpfControls.WPFControls.CellWPFs;
using AlreRo.Application.Dialogs.Inputs;

namespace AlreRo.Application.Actions
{
  [ActionBinder("Action.LocationSearch")]
  public class ShowLocationSearch : Common.Fundamental.Actions.Action
  {
    private PropertyDisplayWindow mPropertyWindow;

    public ShowLocationSearch()
      : base("Action.LocationSearch")
    {
      Shortcut = Shortcut.CtrlF;
    }

    #region IAction Members

    public override bool Execute(object sender, ActionEventArgs e)
    {
      // The using block disposes the dialog after ShowDialog returns, which is once the modal
      // window has closed.
      using (GotoCoordinate goto_dialog = new GotoCoordinate())
      {
        PropertyDisplayWindow propertyWindow = new PropertyDisplayWindow();
        // The window takes its title from the dialog's Name.
        propertyWindow.UpdateTitleName(goto_dialog.Name);
        propertyWindow.Load(goto_dialog);
        propertyWindow.ShowDialog();
      }
      // Always reports success, whatever the user did in the window.
      return true;
    }

    #endregion

    private void gotoDialog_FormClosing(object sender, FormClosingEventArgs e)
    {
      mPropertyWindow.Hide();
    }
  }
}
