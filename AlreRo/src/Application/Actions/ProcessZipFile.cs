using System;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Interactive.Importer;
using AlreRo.Application.Layouts;
using AlreRo.Common.Fundamental.Foundation;
using Action = AlreRo.Common.Fundamental.Actions.Action;

namespace AlreRo.Application.Actions
{
   /// <summary>
   /// Represents an action which Processes a zip file. Unzips the file and adds all extracted files.
   /// </summary>
   [ActionBinder("Action.ProcessZipFile")]
   public class ProcessZipFile : Action
   {
      /// <summary>
      /// Constructor.
      /// </summary>
      public ProcessZipFile()
         : base()
      {
      }

      /// <summary>
      /// Performs the ProcessZipFileAction.
      /// </summary>
      /// <param name="sender">The object passed to action to use in performing the action. (Default = string of file to process)</param>
      /// <param name="e">ActionEventArgs that contains information for the Action (Default = ActionEventArgs.Empty - first parameter is startup screen)</param>
      /// <returns>True</returns>
      public override bool Execute(object sender, ActionEventArgs e)
      {
         string file = sender as string;
         FileImporter fi = new FileImporter(LayoutManager.ActiveLayoutManager);
         bool returnValue = true;

         try
         {
            string[] extractedFileNames;
            // Only the first parameter is read and passed on as text, so any object given there is
            // converted with ToString before reaching the importer.
            if ((e != null) && (e.Parameters.Length > 0))
            {
                string showStartUpScreens = e.Parameters[0].ToString();
                extractedFileNames = fi.ProcessZipFile(file, null, false, showStartUpScreens);
            }
            else
            {
                extractedFileNames = fi.ProcessZipFile(file, null, false);
            }

            // A null result from the importer counts as failure; an empty array still counts as
            // success and is handed back to the caller.
            if (extractedFileNames != null)
            {
                // The extracted file names go back through mReturnValue rather than the boolean
                // result.
                mReturnValue = extractedFileNames;
            }
            else
            {
                returnValue = false;
            }
         }
         catch (Exception exception)
         {
            // Any exception is logged with the file name and turned into a false return, so
            // callers never see it thrown.
            ErrorLog.Add(exception, "PROCESSZIPFILE - Error processing the file: " + file + ".");
            returnValue = false;
         }
         return returnValue;
      }
   }
}
