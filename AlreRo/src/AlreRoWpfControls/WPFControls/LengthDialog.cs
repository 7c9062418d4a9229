/*
 * Builds its layout in code, prefilled with the given length, and reports only through the
 * delegate. OK parses the box, passes a Length.Meter to the delegate and closes. Cancel or the
 * close button shut the window without calling it.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.AlreRoWpfControls.WPFControls
{
	/// <summary>
	/// A small window asking for one distance of a shape in metres, with OK/Cancel: OK hands the
	/// distance entered to the apply delegate and closes. Shown modal or modeless.
	/// </summary>
	public class LengthDialog : Window
	{
		#region Data Area
		private TextBox mValueBox;
		private Action<Length> mApply;
		#endregion

		protected LengthDialog(string title, string prompt, ProjectedShape shape, Length value, Action<Length> apply)
		{
			mApply = apply;
			Title = title;
			Width = 320;
			SizeToContent = SizeToContent.Height;
			ResizeMode = ResizeMode.NoResize;
			WindowStartupLocation = WindowStartupLocation.CenterOwner;

			TextBlock promptText = new TextBlock();
			promptText.Text = prompt + " (m):";
			promptText.TextWrapping = TextWrapping.Wrap;
			promptText.Margin = new Thickness(8);

			mValueBox = new TextBox();
			mValueBox.Margin = new Thickness(8, 0, 8, 8);
			// Formatting here and parsing in OK_Click both use the current culture, so the text
			// parses back. "0.##" drops trailing zeros, so 12.0 m shows as 12.
			mValueBox.Text = value.ToMeter().ToString("0.##", CultureInfo.CurrentCulture);

			Button ok = new Button();
			ok.Content = "OK";
			ok.IsDefault = true;
			ok.Width = 75;
			ok.Margin = new Thickness(4);
			ok.Click += new RoutedEventHandler(OK_Click);

			Button cancel = new Button();
			cancel.Content = "Cancel";
			cancel.Width = 75;
			cancel.Margin = new Thickness(4);
			cancel.Click += delegate { Close(); };

			StackPanel buttons = new StackPanel();
			buttons.Orientation = Orientation.Horizontal;
			buttons.HorizontalAlignment = HorizontalAlignment.Right;
			buttons.Margin = new Thickness(4);
			buttons.Children.Add(ok);
			buttons.Children.Add(cancel);

			StackPanel panel = new StackPanel();
			panel.Children.Add(promptText);
			panel.Children.Add(mValueBox);
			panel.Children.Add(buttons);
			Content = panel;

			// Selecting all once the window is loaded lets typing replace the old value.
			Loaded += delegate { mValueBox.Focus(); mValueBox.SelectAll(); };
		}

		private void OK_Click(object sender, RoutedEventArgs e)
		{
			double meters;
			// NumberStyles.Float accepts a sign, a decimal point and an exponent but no group
			// separators. In an English culture "1,000" fails while "1e3" gives 1000. Zero passes
			// and negatives are refused.
			if (!double.TryParse(mValueBox.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out meters) || meters < 0)
			{
				MessageBox.Show(this, "Please enter a distance in metres.", Title, MessageBoxButton.OK, MessageBoxImage.Warning);
				return;
			}
			// The delegate runs while the dialog is still open, and Close follows only after it
			// returns.
			mApply(new Length.Meter(meters));
			Close();
		}
	}
}
