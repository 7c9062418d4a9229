using System;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Interactive.Importer;
using AlreRo.Application.Layouts;
using System.IO;
using AlreRo.Components.QuickStart.Wizards.ChartImporter;
using AlreRo.Common.Fundamental.Foundation;
using Action = AlreRo.Common.Fundamental.Actions.Action;

namespace AlreRo.Application.Actions
{
    /// <summary>
    /// Represents an action which imports a database.
    /// </summary>
    [ActionBinder("Action.ImportDatabase")]
    public class ImportDatabase : Action
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public ImportDatabase()
            : base()
        { 
        }

        /// <summary>
        /// Performs the ImportDatabase action. 
        /// </summary>
        /// <param name="sender">The object passed to action to use in performing the action. (Default = string of database to import)</param>
        /// <param name="e">ActionEventArgs that contains information for the Action (Default = ActionEventArgs.Empty)</param>
        /// <returns>TRUE when every file handed to the importer was imported</returns>
        public override bool Execute(object sender, ActionEventArgs e)
        {
            FileImporter fileImporter = new FileImporter(LayoutManager.ActiveLayoutManager);

            //Setup the wizard page
            ImportChartsPage importPage = new ImportChartsPage(fileImporter);

            bool myCancel = false;
            bool renamefiles = false;
            int successfulImports = 0;
            int numberCharts = 0;
            // Sender must be a FileInfo array; any other type leaves files null and the next line
            // throws.
            System.IO.FileInfo[] files = sender as System.IO.FileInfo[];

            int max = files.Length;

            // Null entries and entries with an empty path are passed over without being counted.
            foreach(FileInfo fi in files)
            {
                if(fi != null)
                {
                    string file = fi.FullName;
                    if(null != file && ("" != file))
                    {
                        // The file named Charts.nsd is always skipped, matched by exact case.
                        if(Path.GetFileName(file) == "Charts.nsd")
                            continue;
                        bool imported = false;
                        string importMessage = string.Empty; 
                        try
                        {                                
                            // numberCharts counts the files handed to the importer; the flag marks the last.
                            imported = fileImporter.ImportSingleFile(file, importPage, false, ref renamefiles, ref myCancel, (numberCharts++ == max -1), null);
                            if (!imported)
                                importMessage = fileImporter.ImportError;
                            else
                                successfulImports++;
                        }
                        catch(AlreRo.Common.Fundamental.Foundation.AlreRoException nex)
                        {
                            // Errors from one file are logged, shown below, and the loop moves
                            // on.
                            ErrorLog.Add(nex, "ImportObjectsPage.ImportObjects");
                            importMessage = nex.Message;
                        }
                        catch(Exception ex)
                        {
                            ErrorLog.Add(ex, "ImportObjectsPage.ImportObjects");
                            importMessage = ex.Message;
                        }
                        if (importMessage != string.Empty)
                            System.Windows.Forms.MessageBox.Show(Path.GetFileName(file) + ": " + importMessage, "Import Database");
                    }
                }
            }
            return successfulImports == numberCharts;
        }
    }
}
