using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace AlreRo.AlreRoWpfControls.WPFControls
{
	/// <summary>
	/// The start-up splash: the program's name and version and the step the start is at.
	/// StartupManager and Operative send each step through UpdateSplashScreenMessage; the
	/// splash is hidden once the main window is up.
	/// </summary>
	public class WPFSplash : Window
	{
		#region Data Area
		private TextBlock mVersion;
		private TextBlock mMessage;
		private int mMessageCount;
		#endregion

		public WPFSplash()
		{
			WindowStyle = WindowStyle.None;
			ResizeMode = ResizeMode.NoResize;
			WindowStartupLocation = WindowStartupLocation.CenterScreen;
			ShowInTaskbar = false;
			Width = 420;
			Height = 180;
			Background = new SolidColorBrush(Color.FromRgb(0, 51, 102));

			TextBlock title = new TextBlock();
			title.Text = "AlreRo Argus";
			title.FontSize = 28;
			title.Foreground = Brushes.White;
			title.Margin = new Thickness(16, 16, 16, 0);
			mVersion = new TextBlock();
			mVersion.Foreground = Brushes.White;
			mVersion.Margin = new Thickness(16, 0, 16, 0);
			mMessage = new TextBlock();
			mMessage.Foreground = Brushes.White;
			mMessage.Margin = new Thickness(16, 32, 16, 16);

			StackPanel panel = new StackPanel();
			panel.Children.Add(title);
			panel.Children.Add(mVersion);
			panel.Children.Add(mMessage);
			Content = panel;
		}

		/// <summary>
		/// The number of messages shown so far.
		/// </summary>
		public int MessageCount
		{
			get { return mMessageCount; }
		}

		/// <summary>
		/// Shows the program's version.
		/// </summary>
		public void Initialize(string version)
		{
			mVersion.Text = "Version " + version;
		}

		/// <summary>
		/// Shows the step the start is at (call on the splash's thread; other threads go
		/// through its Dispatcher).
		/// </summary>
		public void UpdateSplashScreenMessage(string message)
		{
			mMessageCount++;
			mMessage.Text = message;
		}
	}
}
