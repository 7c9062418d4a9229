using System;
using System.Windows;

namespace AlreRo.AlreRoWpfControls.WPFControls
{
	/// <summary>
	/// A plain window around content built in code (the keyboard shortcut list, a notification
	/// text): sized to its content up to MaxWidth/MaxHeight, centred on the screen.
	/// </summary>
	public class DisplayWindow : Window
	{
		public DisplayWindow(UIElement content, string title)
		{
			Title = title;
			Content = content;
			SizeToContent = SizeToContent.WidthAndHeight;
			WindowStartupLocation = WindowStartupLocation.CenterScreen;
			ShowInTaskbar = false;
		}
	}
}
