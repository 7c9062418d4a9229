/*
 * Keeps the local help file current. It asks the update server for the newest help version and its
 * download URL, compares that version with ProductInfo.HelpVersion, and downloads a newer file
 * when one exists. Execute runs Update, which prompts the user, shows a progress window and
 * downloads Help.chm into the install folder asynchronously with WebClient; the completion handler
 * then stores the new version. DownloadHelpFile offers a second route through FileDownloader and
 * records the version only when its window closes after a successful download. mHelpVersion
 * carries the target version from the start of a download to whichever handler finishes it.
 */
using System;
using System.IO;

using AlreRo.Common.Fundamental.Binders;

namespace AlreRo.Application.Actions
{
    [
      ActionBinderAttribute("Action.AutoUpateHelp")
    ]
    public class AutoUpdateHelp : Common.Fundamental.Actions.Action
    {

        // (the WPF progress window kept as an object: a field of a WPF type would keep the whole
        // class, DownloadHelpFile too, from loading where WPF can't)
        private object ProgWindow;
        private Common.AutoUpdate.FileDownloader mFileDownloader;
        private string mHelpVersion;

        public AutoUpdateHelp()
            : base("Action.AutoUpateHelp")
        {
        }

        /// <summary>
        /// Compares dotted versions numerically part by part; e.g. current 3.2.1 against latest
        /// 3.10 compares 2 with 10 and returns true. A missing latest gives false and a missing
        /// current gives true. When all shared parts are equal the result is false, so 3.2 against
        /// 3.2.1 means no update. A non-numeric part throws inside the try, is logged, and gives
        /// false.
        /// </summary>
        public static bool UpdateNeeded(string current, string latest)
        {
            try
            {
                if ((latest is null) || latest.Length == 0)
                    return false;

                if ((current is null) || current.Length == 0)
                    return true;
                
                string[] lArray = latest.Split('.');


                if (lArray is null || lArray.Length == 0)
                    return false;

                string[] cArray = current.Split('.');
                

                if (cArray is null || cArray.Length == 0)
                    return true;


                int length = Math.Min(lArray.Length, cArray.Length);
                for (int i = 0; i < length; i++)
                {
                    // cArray holds the current version and lArray the latest, so l is the current
                    // part and o is the latest part.
                    int l = int.Parse(cArray[i]);
                    int o = int.Parse(lArray[i]);
                    if (l < o)
                        return true;
                    else if (l > o)
                        return false;
                }
            }
            catch (Exception ex)
            {
                Common.Fundamental.Foundation.ErrorLog.Add(ex);
            }
            return false;
        }

        /// <summary>
        /// Stores the target version before the download starts, because the Closed handler reads
        /// it to decide what to record.
        /// </summary>
        public void DownloadHelpFile(string url, string downloadPath, string version)
        {
            this.mHelpVersion = version;

            this.mFileDownloader = new Common.AutoUpdate.FileDownloader("Argus",
                "AlreRo Argus 3.3",
                "3.3.0.758",
                url,
                downloadPath);
            this.mFileDownloader.Show();
            this.mFileDownloader.Closed += mFileDownloader_Closed;
        }

        private string GetLatestHelpFileUrl(Common.AutoUpdate.AutoUpdate au)
        {
            Common.AutoUpdate.AutoUpdate.StringResource sr = new Common.AutoUpdate.AutoUpdate.StringResource();
            // Both lookups download a short text reply from the update server into a
            // StringResource; any error code yields null.
            var Url = Common.AutoUpdate.AutoUpdate.ServerUrl + "latestv3helpurl.php?ProductName=" + "Argus";
            var err = au.DownloadFile(Url, "./", sr);
            if (err != Common.AutoUpdate.AutoUpdate.Error.NSE_NoError)
                return null;
            return sr.ToString();
        }

        private string GetLatestHelpVersion(Common.AutoUpdate.AutoUpdate au)
        {
            Common.AutoUpdate.AutoUpdate.StringResource sr = new Common.AutoUpdate.AutoUpdate.StringResource();
            var Url = Common.AutoUpdate.AutoUpdate.ServerUrl + "latestv3helpversion.php?ProductName=" + "Argus";
            var err = au.DownloadFile(Url, "./", sr);
            if (err != Common.AutoUpdate.AutoUpdate.Error.NSE_NoError)
                return null;
            return sr.ToString();
        }

        /// <summary>
        /// Makes two server requests, for the version and then the URL, and reports the install
        /// folder as path. A failed version lookup leaves latest null, which makes the result
        /// false.
        /// </summary>
        public bool UpdateNeeded(out string url, out string path, out string latest)
        {
            var au = new Common.AutoUpdate.AutoUpdate();
            latest = GetLatestHelpVersion(au);
            url = GetLatestHelpFileUrl(au);

            var current = Common.Fundamental.Foundation.ProductInfo.HelpVersion;
            var ret = UpdateNeeded(current, latest);
            path = Common.Fundamental.Foundation.ProductInfo.InstallPath;
            return ret;
        }

        public bool Update()
        {
            var au = new Common.AutoUpdate.AutoUpdate();
            var latest = GetLatestHelpVersion(au);
            var url = GetLatestHelpFileUrl(au);
            // The URL is parsed before the versions are compared. If the lookup failed, url is
            // null, the Uri constructor throws, and Execute logs the failure and returns false.
            Uri u = new Uri(url);
            
            
            var currentVersion = Common.Fundamental.Foundation.ProductInfo.HelpVersion;
            bool needsUpdate = UpdateNeeded(currentVersion, latest);
            if (needsUpdate)
            {
                //there is an update
                System.Windows.Forms.DialogResult result = System.Windows.Forms.MessageBox.Show("There is a help update available. Would you like to download it now?\r\n(Make sure the help file is closed before clicking yes!)",
                    "Help Update Available", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question);
                if (result != System.Windows.Forms.DialogResult.Yes)
                    return true;

                // The download overwrites Help.chm in the install folder, which is why the prompt
                // asks for the help file to be closed.
                var path = Common.Fundamental.Foundation.ProductInfo.InstallPath + @"\Help.chm";
                this.mHelpVersion = latest;

                AlreRoWpfControls.WPFControls.ProgressBarWindow progWindow = new AlreRoWpfControls.WPFControls.ProgressBarWindow();
                // The window is also kept in the object field so the WebClient handlers can reach
                // it.
                ProgWindow = progWindow;
                progWindow.SetTitleText("Downloading Help File");
                progWindow.SetMsgBoxText("Please wait while the newest help file downloads.");
                progWindow.Show();

                System.Net.WebClient webClient = new System.Net.WebClient();
                webClient.DownloadFileCompleted += new System.ComponentModel.AsyncCompletedEventHandler(WebClient_DownloadFileCompleted);
                webClient.DownloadProgressChanged += new System.Net.DownloadProgressChangedEventHandler(WebClient_DownloadProgressChanged);
                // DownloadFileAsync returns immediately, so Update returns true while the download
                // continues, and the two handlers finish the work.
                webClient.DownloadFileAsync(u, path);
            }
            else
            {
                System.Windows.Forms.DialogResult res = System.Windows.Forms.MessageBox.Show("There is no help update available at this time", "No Help Update Available");
            }
            return true;
        }

        /// <summary>
        /// Runs when the download ends; it fills the progress window and records mHelpVersion as
        /// the installed help version.
        /// </summary>
        void WebClient_DownloadFileCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            ((AlreRoWpfControls.WPFControls.ProgressBarWindow)ProgWindow).UpdateProgressWindow(100, "Download Complete!");
            Common.Fundamental.Foundation.ProductInfo.HelpVersion = this.mHelpVersion;
        }

        void WebClient_DownloadProgressChanged(object sender, System.Net.DownloadProgressChangedEventArgs e)
        {
            ((AlreRoWpfControls.WPFControls.ProgressBarWindow)ProgWindow).UpdateProgressWindow(e.ProgressPercentage, "Downloading...");
        }

        public override bool Execute(object sender, Common.Fundamental.Actions.ActionEventArgs e)
        {
            try
            {
                return this.Update();
            }
            catch (Exception ex)
            {
                Common.Fundamental.Foundation.ErrorLog.Add(ex, "Auto Update Help Failed");
                return false;
            }
        }

        public override bool Enabled
        {
            get
            {
                return true;
            }
        }

        void mFileDownloader_Closed(object sender, EventArgs e)
        {
            this.mFileDownloader.Closed -= mFileDownloader_Closed;
            if (this.mFileDownloader.DownloadSuccessful)
            {
                // The version is recorded only when FileDownloader reports success. The handler
                // detaches itself first, so it fires once per download.
                Common.Fundamental.Foundation.ProductInfo.HelpVersion = this.mHelpVersion;
            }
        }

    }
}
