using System;
using System.Windows;
using System.Windows.Controls;

namespace AlreRo.AlreRoWpfControls.WPFControls
{
	/// <summary>
	/// A small window showing how a job (the help file download) goes: a message, a progress bar
	/// and the job's status; the user closes it.
	/// </summary>
	public class ProgressBarWindow : Window
	{
		#region Data Area
		private TextBlock mMessage = new TextBlock();
		private ProgressBar mProgress = new ProgressBar();
		private TextBlock mStatus = new TextBlock();
		#endregion

		#region Constructor
		public ProgressBarWindow()
		{
			Width = 360;
			SizeToContent = SizeToContent.Height;
			ResizeMode = ResizeMode.NoResize;
			WindowStartupLocation = WindowStartupLocation.CenterScreen;

			mMessage.TextWrapping = TextWrapping.Wrap;
			mMessage.Margin = new Thickness(8);
			mProgress.Height = 18;
			mProgress.Margin = new Thickness(8, 0, 8, 0);
			mStatus.Margin = new Thickness(8);

			StackPanel panel = new StackPanel();
			panel.Children.Add(mMessage);
			panel.Children.Add(mProgress);
			panel.Children.Add(mStatus);
			Content = panel;
		}
		#endregion

		#region Methods
		public void SetTitleText(string text)
		{
			Title = text;
		}

		public void SetMsgBoxText(string text)
		{
			mMessage.Text = text;
		}

		/// <summary>Shows the job's progress (0–100) and its status.</summary>
		public void UpdateProgressWindow(int percent, string status)
		{
			mProgress.Value = percent;
			mStatus.Text = status;
		}
		#endregion
	}
}
