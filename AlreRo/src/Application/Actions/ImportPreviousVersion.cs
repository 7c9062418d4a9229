using System;
using System.Windows;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.AlreRoWpfControls.WPFControls;
using Action = AlreRo.Common.Fundamental.Actions.Action;

namespace AlreRo.Application.Actions
{
    /// <summary>
    /// Action that shows the dialog for importing a previous database
    /// </summary>
    [ActionBinder("Action.ImportPreviousVersion")]
    public class ImportPreviousVersion : Action
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ImportPreviousVersion() : base()
        { }
        /// <summary>
        /// Performs the ImportPreviousVersion action
        /// </summary>
        /// <param name="sender">The object passed to action to use in performing the action. (Default = null)</param>
        /// <param name="e">ActionEventArgs that contains information for the Action (Default = ActionEventArgs.Empty)</param>
        /// <returns>TRUE = Successful (Default), FALSE = otherwise</returns>
        public override bool Execute(object sender, ActionEventArgs e)
        {
            // The dialog's result is not inspected; this action reports success whether the user
            // completes or cancels the import.
            ImportPreviousDatabase eula = new ImportPreviousDatabase();
            bool? result = eula.ShowDialog();
            // Callers cannot tell a cancelled import from a finished one by this return value.
            return true;
        }
    }
}
