/*
 * Edits one Corridor's name, description and offset in a modal window, and OK writes back only the
 * values that changed. The offset is shown and entered in metres in the current culture. Text that
 * does not parse, or a negative value, keeps the window open with a warning.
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
	/// The properties of a cautionary corridor: its name, description and offset (in metres).
	/// OK writes them into the corridor; a changed offset becomes the offset of every section.
	/// </summary>
	public class CautionaryCorridorProperties : Window
	{
		#region Data Area
		private Corridor mCorridor;
		private TextBox mNameBox;
		private TextBox mDescriptionBox;
		private TextBox mOffsetBox;
		#endregion

		public CautionaryCorridorProperties(Corridor corridor)
		{
			mCorridor = corridor;
			Title = "Corridor Properties";
			Width = 360;
			SizeToContent = SizeToContent.Height;
			ResizeMode = ResizeMode.NoResize;
			WindowStartupLocation = WindowStartupLocation.CenterScreen;

			StackPanel panel = new StackPanel();
			mNameBox = AddField(panel, "Name:", corridor.Name);
			mDescriptionBox = AddField(panel, "Description:", corridor.Description);
			mOffsetBox = AddField(panel, "Offset (m):", FormatOffset());
			TextBlock source = new TextBlock();
			source.Margin = new Thickness(8, 0, 8, 8);
			source.Text = "Sections: " + corridor.SectionCount + "    Source: " + corridor.Source;
			panel.Children.Add(source);

			panel.Children.Add(EnterTextControl.MakeOkCancelButtons(new RoutedEventHandler(OK_Click)));
			Content = panel;
		}

		private static TextBox AddField(StackPanel panel, string label, string text)
		{
			TextBlock caption = new TextBlock();
			caption.Text = label;
			caption.Margin = new Thickness(8, 8, 8, 2);
			TextBox box = new TextBox();
			box.Text = text;
			box.Margin = new Thickness(8, 0, 8, 0);
			panel.Children.Add(caption);
			panel.Children.Add(box);
			return box;
		}

		private string FormatOffset()
		{
			// "0.##" shows at most two decimals and drops trailing zeros, so 7.5 shows as "7.5"
			// and 100 as "100".
			return mCorridor.Offset.ToMeter().ToString("0.##", CultureInfo.CurrentCulture);
		}

		private void OK_Click(object sender, RoutedEventArgs e)
		{
			double meters;
			// Zero is accepted; only text that is not a number and negative values are refused.
			if (!double.TryParse(mOffsetBox.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out meters) || meters < 0)
			{
				MessageBox.Show(this, "Please enter the offset in metres.", Title, MessageBoxButton.OK, MessageBoxImage.Warning);
				return;
			}
			if (mNameBox.Text != mCorridor.Name)
				mCorridor.Name = mNameBox.Text;
			if (mDescriptionBox.Text != mCorridor.Description)
				mCorridor.Description = mDescriptionBox.Text;
			// The box text is compared with the formatted current offset, so an untouched box
			// never reassigns the offset and never resets every section's offset. For example, an
			// offset of 12.345 m shows as "12.35". Leaving the box alone keeps 12.345 m, while
			// typing "12.350" differs as text and sets 12.35 m.
			if (mOffsetBox.Text != FormatOffset())
				mCorridor.Offset = new Length.Meter(meters);
			DialogResult = true;
		}
	}
}
