using System;
using System.Windows;
using System.Windows.Controls;
using AlreRo.Application.Actions;
using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.AlreRoWpfControls.WPFControls
{
	/// <summary>
	/// The demo/trial reminder StartupManager's trial timer shows: the days left, Continue (not
	/// when none are left), Buy and Exit. TrialExpired is true when no days are left or the user
	/// chose to leave (Buy, Exit or closing the window); the program then ends.
	/// </summary>
	public class TimeTrialDialog : Window
	{
		#region Data Area
		private bool mTrialExpired = true;
		#endregion

		public TimeTrialDialog(int daysRemaining)
		{
			Title = "AlreRo Argus 3.3";
			Width = 360;
			SizeToContent = SizeToContent.Height;
			ResizeMode = ResizeMode.NoResize;
			WindowStartupLocation = WindowStartupLocation.CenterScreen;

			TextBlock time = new TextBlock();
			time.Margin = new Thickness(16);
			time.FontSize = 16;
			// Singular only for exactly 1, e.g. "1 day remaining" but "3 days remaining".
			time.Text = daysRemaining == 0 ? "Program has expired!" :
				daysRemaining.ToString() + (daysRemaining != 1 ? " days" : " day") + " remaining";

			Button continueButton = new Button();
			continueButton.Content = "Continue";
			continueButton.IsEnabled = daysRemaining > 0;
			continueButton.Click += delegate
			{
				mTrialExpired = false;
				DialogResult = true;
			};
			Button buyButton = new Button();
			buyButton.Content = "Buy";
			buyButton.Click += delegate
			{
				// In beta builds Buy does nothing and the dialog stays open.
				if (!ProductInfo.IsBeta)
				{
					UpgradeToBC2.Buy();
					DialogResult = false;
				}
			};
			Button exitButton = new Button();
			exitButton.Content = "Exit";
			exitButton.IsCancel = true;

			StackPanel buttons = new StackPanel();
			buttons.Orientation = Orientation.Horizontal;
			buttons.HorizontalAlignment = HorizontalAlignment.Center;
			foreach (Button button in new Button[] { continueButton, buyButton, exitButton })
			{
				button.Width = 80;
				button.Margin = new Thickness(8);
				buttons.Children.Add(button);
			}
			StackPanel panel = new StackPanel();
			panel.Children.Add(time);
			panel.Children.Add(buttons);
			Content = panel;
		}

		/// <summary>
		/// True unless the user continued a trial that has days left.
		/// </summary>
		public bool TrialExpired
		{
			get { return mTrialExpired; }
		}
	}
}
