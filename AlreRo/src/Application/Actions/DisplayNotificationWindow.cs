/*
 * Shows a topmost, non-modal notification with read-only wrapped text above an OK button, and logs
 * when it is shown and closed. Execute keeps the window and text in fields so the click and Closed
 * handlers can reach them.
 */
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.AlreRoWpfControls.WPFControls;
using AlreRo.Common.Fundamental.Foundation;


namespace AlreRo.Application.Actions
{
	[ActionBinder("Action.NotificationWindow.Show")]
	public class DisplayNotificationWindow : AlreRo.Common.Fundamental.Actions.Action
	{
		/// <summary>
		/// Each Execute replaces this, so OK closes only the most recently shown window.
		/// </summary>
		AlreRo.AlreRoWpfControls.WPFControls.DisplayWindow notificationDisplay;
		string originalText;

		public DisplayNotificationWindow() : base("Action.NotificationWindow.Show") { }

		public override bool Execute(object sender, ActionEventArgs e)
		{
			object[] parameters = e.Parameters;

			// Both parameters are cast directly, so each must be a string or null; the first goes
			// to DisplayWindow with the layout and the second is the body text.
			string message = (string) parameters[0];
			string text = (string) parameters[1];
			originalText = text;

			ScrollViewer scrollViewer = new ScrollViewer();
			scrollViewer.Background = System.Windows.Media.Brushes.Transparent;
			// Horizontal scrolling is off so text wraps within the 500-wide cap, and long text
			// scrolls vertically instead.
			scrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
			scrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;

			TextBox txtBox = new TextBox();
			txtBox.Background = System.Windows.Media.Brushes.Transparent;
			txtBox.TextWrapping = TextWrapping.Wrap;
			txtBox.Text = text;
			txtBox.IsReadOnly = true;
			txtBox.TextAlignment = TextAlignment.Center;
			txtBox.VerticalContentAlignment = VerticalAlignment.Center;

			DockPanel dock = new DockPanel();
			dock.Background = System.Windows.Media.Brushes.Transparent;
			dock.HorizontalAlignment = HorizontalAlignment.Stretch;
			dock.VerticalAlignment = VerticalAlignment.Stretch;

			Button okBut = new Button();
			okBut.Name = "OK";
			okBut.Content = "OK";
			okBut.Background = System.Windows.Media.Brushes.Transparent;
			okBut.Click += new RoutedEventHandler(OKButton_Click);
			okBut.Padding = new Thickness(32.0, 2.0, 32.0, 2.0);
			okBut.Margin = new Thickness(0.0, 16.0, 0.0, 8.0);
			okBut.HorizontalAlignment = HorizontalAlignment.Center;
			okBut.SetValue(DockPanel.DockProperty, Dock.Bottom);

			scrollViewer.SetValue(DockPanel.DockProperty, Dock.Top);
			scrollViewer.Content = txtBox;

			// The button is added first so it takes the bottom strip; the scroll viewer, as last
			// child, fills what remains.
			dock.Children.Add(okBut);
			dock.Children.Add(scrollViewer);

			this.notificationDisplay = new DisplayWindow(dock, message);
			this.notificationDisplay.Closed += new EventHandler(OnClose);
			this.notificationDisplay.Topmost = true;
			this.notificationDisplay.MaxWidth = 500;
			// A working area 1000 high caps the window at 950, keeping the OK button on screen.
			this.notificationDisplay.MaxHeight = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height * 0.95;
			this.notificationDisplay.Show();
			ErrorLog.Add("Notification dialog with text: \"" + originalText + "\" was presented to the user on: " + DateTime.Now.ToString());

			return true;
		}

		private void OKButton_Click(object sender, RoutedEventArgs e)
		{
			if (this.notificationDisplay != null)
			{
				this.notificationDisplay.Close();
			}
		}

		/// <summary>
		/// Runs however the window closes, not only after OK.
		/// </summary>
		private void OnClose(object sender, EventArgs e)
		{
			ErrorLog.Add("Notification dialog with text: \"" + originalText + "\" was closed on: " + DateTime.Now.ToString());
		}
	}
}
