/*
 * Opens a store web page when the action runs. If starting the URL directly throws, it retries by
 * passing the URL to iexplore.exe. A second failure is silently ignored, so Execute reports true
 * either way. Buy is static, so it can be called without the action.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;
using Action = AlreRo.Common.Fundamental.Actions.Action;

namespace AlreRo.Application.Actions
{
    [ActionBinder("Action.UpgradeToBC2")]
    public class UpgradeToBC2 : Action
    {
        public UpgradeToBC2()
            : base("Action.UpgradeToBC2")
        {
        }

        public override bool Execute(object sender, ActionEventArgs e)
        {
            Buy();
            return true;
        }

        public static void Buy()
        {
            string url = "http://www.chartstore.example/store";
            try
            {
                Process.Start(url);
            }
            catch
            {
                try
                {
                    Process.Start("iexplore.exe", url);
                }
                catch
                {
                }
            }
        }
    }
}
