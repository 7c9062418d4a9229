/*
 * Offers to import the chart files that came with the product. ImportCommonCharts first asks
 * ChartsNeedImport whether charts are installed, not yet imported and in an existing directory,
 * then checks a remembered don't-ask flag and shows the FreeCharts dialog. On Yes it collects
 * matching files under that directory recursively, hands them to the import progress dialog and
 * marks the charts as imported.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;

using AlreRo;
using AlreRo.Common;
using AlreRo.Common.Fundamental;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Fundamental.Utility.IO;
using AlreRo.Application.Dialogs;

namespace AlreRo.Application
{
    public class FreeChartImporter
    {
        /// <summary>
        /// ProgramState key that holds the bool from the dialog's don't-show-again box.
        /// </summary>
        private const string KEY = "DontAskAboutFreeCharts";

        public FreeChartImporter()
        {
           
        }

        public void ImportCommonCharts()
        {
            string directory = null;

            if (!ChartsNeedImport(ref directory))
            {
                return;
            }

            ProgramState state = (ProgramState)ComponentToolbox.GetComponent("ProgramState");
            bool dontAsk;

            if (state.Contains(KEY))
            {
                dontAsk = (bool)state[KEY];

                if (dontAsk)
                {
                    return;
                }
            }

            FreeCharts dialog = new FreeCharts();
            DialogResult result = dialog.ShowDialog();

            //Save dontAskAgain
            state[KEY] = dialog.DontShowAgain;

            if (result == DialogResult.Yes)
            {
               string extensions = ValidExtensions.ValidChartExtensionsString;

               ArrayList files = FileFinder.FindFiles(directory, extensions, true);

               ApplicationManager.ShowDialog("Dialogs.ImportProgress", files.ToArray());

               ProductInfo.SetChartsImported();
            }
        }

        /// <summary>
        /// Fills directory only after the installed and not-yet-imported checks pass; the caller
        /// reads it only when this returns true.
        /// </summary>
        private bool ChartsNeedImport(ref string directory)
        {
            if (!ProductInfo.AreChartsInstalled())
            {
               return false;
           }

            //Have they been imported already 
            if (ProductInfo.AreChartsImported())
            {
               return false;
           }
            
            //Find the directory
            directory = ProductInfo.GetChartDirectory();

            if (directory == null)
            {
               return false;
           }

            DirectoryInfo info = new DirectoryInfo(directory);

            if (!info.Exists)
            {
               return false;
           }

            return true;
        }
    }
}
