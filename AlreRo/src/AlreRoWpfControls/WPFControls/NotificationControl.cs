using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace AlreRo.AlreRoWpfControls.WPFControls
{
	/// <summary>
	/// The notification balloon's content: a rounded box with the title and text. The first value
	/// is the kind of notice the callers pass (0 done, 1 warning, 2 failed, 3 in progress, as
	/// ReconnectDevices passes it); it colours the title. The balloon hides its window when
	/// clicked or after CLOSE_SECONDS (the action closes it when the next notice comes); a notice
	/// in progress stays until the next one replaces it.
	/// </summary>
	public class NotificationControl : UserControl
	{
		#region Data Area
		private const int CLOSE_SECONDS = 10;
		private const int IN_PROGRESS = 3;
		private DispatcherTimer mTimer;
		#endregion

		public NotificationControl(int interval, string title, string text)
		{
			TextBlock titleText = new TextBlock();
			titleText.Text = title;
			titleText.FontWeight = FontWeights.Bold;
			titleText.Foreground = interval == 2 ? Brushes.DarkRed : interval == 1 ? Brushes.DarkOrange : Brushes.Black;
			titleText.Margin = new Thickness(0, 0, 0, 6);

			TextBlock bodyText = new TextBlock();
			bodyText.Text = text;
			bodyText.TextWrapping = TextWrapping.Wrap;

			StackPanel panel = new StackPanel();
			panel.Children.Add(titleText);
			panel.Children.Add(bodyText);

			Border border = new Border();
			border.CornerRadius = new CornerRadius(8);
			border.BorderBrush = Brushes.Gray;
			border.BorderThickness = new Thickness(1);
			border.Background = Brushes.LightYellow;
			border.Padding = new Thickness(12);
			border.Width = 300;
			border.Child = panel;
			Content = border;

			MouseLeftButtonUp += delegate { HideWindow(); };
			if (interval != IN_PROGRESS)
			{
				mTimer = new DispatcherTimer();
				mTimer.Interval = TimeSpan.FromSeconds(CLOSE_SECONDS);
				mTimer.Tick += delegate { HideWindow(); };
				mTimer.Start();
			}
		}

		/// <summary>Hides the window holding the balloon.</summary>
		private void HideWindow()
		{
			if (mTimer != null)
				mTimer.Stop();
			Window window = Window.GetWindow(this);
			if (window != null)
				window.Hide();
		}
	}
}
