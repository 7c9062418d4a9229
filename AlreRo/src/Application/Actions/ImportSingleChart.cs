using System;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Interactive.Importer;
using AlreRo.Application.Layouts;
using AlreRo.Common.Fundamental.Foundation;
using System.IO;
using Action = AlreRo.Common.Fundamental.Actions.Action;

namespace AlreRo.Application.Actions
{
    /// <summary>
    /// Represents an action which imports a single chart.
    /// </summary>
    [ActionBinder("Action.ImportSingleChart")]
    public class ImportSingleChart : Action
    {
        /// <summary>
        /// Public Constructor
        /// </summary>
        public ImportSingleChart()
            : base()
        {
        }

        /// <summary>
        /// Performs the ImportSingleChart action.
        /// </summary>
        /// <param name="sender">The object passed to action to use in performing the action. (Default = string of file to import)</param>
        /// <param name="e">ActionEventArgs that contains information for the Action (Default = ActionEventArgs.Empty)</param>
        /// <returns>TRUE if successful. FALSE otherwise.</returns>
        public override bool Execute(object sender, ActionEventArgs e)
        {
            string file = sender as string;
            bool replaceAllFiles = false;
            bool rename = false;

            FileImporter fileImporter = new FileImporter(LayoutManager.ActiveLayoutManager);

            // The overload used here takes an extra trailing true that the folder and database
            // imports do not pass.
            bool success = fileImporter.ImportSingleFile(new FileInfo(file), null, true, ref rename, ref replaceAllFiles, true);

            //If the extension is zip, we need to delete the extracted files
            if (Path.GetExtension(file).ToLower().Equals(".zip"))
            {
                //get the "New Charts" path
                if (file.Contains(ProductInfo.DataPath))
                {
                    //delete extracted file
                    try
                    {
                        // A failed delete is logged and does not affect the result.
                        File.Delete(file);
                    }
                    catch (Exception ex)
                    {
                        ErrorLog.Add(ex, "ImportSingleChart Deleting Zip file error");
                    }
                }
            }
            // An import failure is logged and returned.
            if (!success) ErrorLog.Add(string.Format("Import error with {0}. Error message: {1}", file, fileImporter.ImportError));
            return success;
        }
    }
}
