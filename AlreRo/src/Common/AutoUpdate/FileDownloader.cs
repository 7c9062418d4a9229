using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.Common.AutoUpdate
{
	/// <summary>
	/// A small window that downloads one file into a folder and shows its progress. It closes when
	/// the download ends; DownloadSuccessful tells how it went. Closing it first (Cancel) stops the
	/// download.
	/// </summary>
	public class FileDownloader : Form
	{
		#region Fields
		private string mUrl;
		private string mFile;
		private bool mDownloadSuccessful;
		private WebClient mClient = new WebClient();
		private ProgressBar mProgress = new ProgressBar();
		#endregion

		/// <summary>
		/// Downloads the address into the folder for the product: its name and version go to the
		/// server as the user agent, its title into the caption.
		/// </summary>
		public FileDownloader(string productName, string productTitle, string version, string url, string downloadPath)
		{
			mUrl = url;
			mFile = Path.Combine(downloadPath, Path.GetFileName(new Uri(url).LocalPath));
			mClient.Headers[HttpRequestHeader.UserAgent] = productName + "/" + version;
			mClient.DownloadProgressChanged += delegate(object sender, DownloadProgressChangedEventArgs e) { mProgress.Value = e.ProgressPercentage; };
			mClient.DownloadFileCompleted += new AsyncCompletedEventHandler(Client_DownloadFileCompleted);

			Text = productTitle;
			ClientSize = new Size(360, 100);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterScreen;
			Label label = new Label();
			label.SetBounds(12, 12, 336, 20);
			label.Text = "Downloading " + Path.GetFileName(mFile) + "...";
			mProgress.SetBounds(12, 36, 336, 20);
			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.SetBounds(273, 66, 75, 23);
			cancel.Click += delegate { Close(); };
			Controls.AddRange(new Control[] { label, mProgress, cancel });
		}

		#region Properties
		/// <summary>True once the whole file was downloaded.</summary>
		public bool DownloadSuccessful
		{
			get { return mDownloadSuccessful; }
		}
		#endregion

		#region Implementation
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			mClient.DownloadFileAsync(new Uri(mUrl), mFile);
		}

		protected override void OnClosed(EventArgs e)
		{
			if (mClient.IsBusy)
				mClient.CancelAsync();
			base.OnClosed(e);
		}

		private void Client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
		{
			mDownloadSuccessful = !e.Cancelled && e.Error == null;
			if (e.Error != null)
				ErrorLog.Add(e.Error, "FileDownloader " + mUrl);
			mClient.Dispose();
			if (!IsDisposed)
				Close();
		}
		#endregion
	}
}
