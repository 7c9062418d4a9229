using System;
using System.Windows;
using System.Windows.Controls;

namespace AlreRo.AlreRoWpfControls.WPFControls
{
	/// <summary>
	/// The AIS device status window: the transponder's latest alarm and safety-message lines, newest
	/// last; closing only hides it.
	/// </summary>
	public class AISAlarmDialog : Window
	{
		#region Data Area
		private TextBlock mText;
		#endregion

		public AISAlarmDialog()
		{
			Title = "AIS Device Status";
			Width = 420;
			Height = 300;
			Topmost = true;
			mText = new TextBlock();
			mText.TextWrapping = TextWrapping.Wrap;
			mText.Margin = new Thickness(8);
			ScrollViewer scroll = new ScrollViewer();
			scroll.Content = mText;
			Content = scroll;
			Closing += delegate(object sender, System.ComponentModel.CancelEventArgs e)
			{
				e.Cancel = true;
				Hide();
			};
		}

		/// <summary>Shows the lines, one a row.</summary>
		public void UpdateTextLines(string[] lines)
		{
			mText.Text = String.Join(Environment.NewLine, lines);
		}
	}
}
