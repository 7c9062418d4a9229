using System;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Interactive.Importer;
using AlreRo.Application.Layouts;
using System.Collections;
using AlreRo.Components.QuickStart.Wizards.ChartImporter;
using AlreRo.ChartUpdaterLibrary.Classes;
using AlreRo.ChartUpdaterLibrary.Controls;
using Action = AlreRo.Common.Fundamental.Actions.Action;

namespace AlreRo.Application.Actions
{
    /// <summary>
    /// Represents an action that will import multiple charts
    /// </summary>
    [ActionBinder("Action.ImportMultipleChart")]
    public class ImportMultipleCharts : Action
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public ImportMultipleCharts()
            : base()
        { 
        }

        /// <summary>
        /// Imports multiple charts in a folder (and subfolders).
        /// </summary>
        /// <param name="sender">The object passed to action to use in performing the action. (Default = string of file to import)</param>
        /// <param name="e">ActionEventArgs that contains information for the Action (Default = ActionEventArgs.Empty)</param>
        /// <returns>TRUE if any chart was imported. FALSE otherwise.</returns>
        public override bool Execute(object sender, ActionEventArgs e)
        {
            try
            {
                string folder = sender as string;
                bool imported = false;

                // Every file in the folder and all subfolders is collected, so a large tree means
                // one import attempt per file.
                string[] fileList = System.IO.Directory.GetFiles(folder, "*", System.IO.SearchOption.AllDirectories);

                bool rename = false;
                bool replaceAllFiles = false;
                FileImporter fileImporter = new FileImporter(LayoutManager.ActiveLayoutManager);

                // Files are put into the importer's order before trimming, so the listing helper
                // sees them already sorted.
                fileList = Importer.SortFiles(fileList);

                ArrayList tFileList = new ArrayList(fileList);

                tFileList = FindChartsPageBase.TrimChartListing(tFileList);

                // The updater control is fetched but not used in the loop.
                ChartUpdaterMainControl cUListView = (ChartUpdaterMainControl)ComponentToolbox.GetComponent("ChartUpdaterManager");

                //import right to left -- all the chart stuff (used to be different for odet files, but 
                //that is now taken care of internal to ODET charts)
                foreach (string file in tFileList)
                {
                    // Files ending in TXT or BSB are skipped by suffix alone, compared without
                    // regard to case or culture.
                    if (!file.EndsWith("TXT", StringComparison.InvariantCultureIgnoreCase) && (!file.EndsWith("BSB", StringComparison.InvariantCultureIgnoreCase)))
                    {
                        try
                        {
                            // Each file runs in its own try, so one bad chart is logged and the
                            // rest still import; rename and replace choices carry over between
                            // files through the ref flags.
                            imported |= fileImporter.ImportSingleFile(new System.IO.FileInfo(file), null, true, ref rename, ref replaceAllFiles);
                        }
                        catch (Exception ex)
                        {
                            ErrorLog.Add(ex, "Actions.ImportMultipleCharts - Single Import Fail");
                        }
                    }
                }

                return imported;
            }
            catch (Exception ex)
            {
                // A failure outside the per-file loop, such as a missing folder, is logged and
                // makes the action return false.
                ErrorLog.Add(ex, "Actions.ImportMultipleCharts");
                return false;
            }
        }
    }
}
