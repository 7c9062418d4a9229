using System;
using System.Windows;
using System.Windows.Media;

using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.AlreRoWpfControls.WPFControls;

namespace AlreRo.Application.Actions
{
	[ActionBinder("Action.NotificationBalloon.Show")]
	public class TriggerNotificationBalloon : AlreRo.Common.Fundamental.Actions.Action
	{
		/// <summary>
		/// Static, so every instance of this action shares one balloon slot.
		/// </summary>
		private static Window mPreviousWindow;

		public TriggerNotificationBalloon() { }

		public override bool Execute(object sender, ActionEventArgs e)
		{
			if (e == null)
			{
				ErrorLog.Add("TriggerNotificationBalloon", "Warning: e was null");
				return false;
			}

			if (e.Parameters == null)
			{
				ErrorLog.Add("TriggerNotificationBalloon", "Warning: e.Parameters was null");
				return false;
			}

			// Parameters are interval (int), title and text, in that order; extra entries are
			// ignored.
			if (e.Parameters.Length < 3)
			{
				ErrorLog.Add("TriggerNotificationBalloon", "Warning: e.Parameters.Length was " + e.Parameters.Length + "; expected 3");
				return false;
			}

			try
			{
				//Previous activity window needs to be closed on the Bridge configuration - more than one notification balloon was showing at a time
				if (mPreviousWindow != null)
				{
					mPreviousWindow.Close();
					mPreviousWindow = null;
				}
				// Unboxing throws InvalidCastException unless the element is a boxed int; it is
				// caught below and returns false.
				int interval = (int) e.Parameters[0];
				string title = (string) e.Parameters[1];
				string text = (string) e.Parameters[2];

				NotificationControl notification = new NotificationControl(interval, title, text);

				Window w = new Window();
				// Stored before Show so the next call can close this window even if showing or
				// positioning throws.
				mPreviousWindow = w;

				w.Content = notification;
				w.SizeToContent = SizeToContent.WidthAndHeight;
				w.MaxWidth = 500;
				//The System.Windows.Window Width and Height properties specify the width and height of the window as measured in 
				//device-independent units (1/96th inch per unit). If the operating system is not using standard DPI, 
				//the values will be changed accordingly. The actual number of pixels will be different for monitors 
				//with higher DPI(and will still be proportional to each other). 
				System.Windows.Forms.Form formMain = ApplicationManager.MainForm;

				w.WindowStyle = WindowStyle.None;
				w.ResizeMode = ResizeMode.NoResize;
				w.AllowsTransparency = true;
				w.Background = Brushes.Transparent;
				w.Topmost = true;
				w.ShowInTaskbar = false;
				// Shown before positioning because ActualWidth and ActualHeight are zero until
				// layout runs.
				w.Show();

				//relative location of the window depends on the DPI settings.
				int xLocation = formMain.Left + formMain.Width;
				int yLocation = formMain.Top + formMain.Height;
				// At 144 DPI the factor is 1.5. A 300-unit-wide balloon plus its 26-unit margin
				// spans 489 pixels, so its left edge sits 489 pixels left of the form's right edge
				// and is converted back to units.
				double dpiOnScreen = formMain.CreateGraphics().DpiX / 96.0;
				int xOffset = xLocation - (int) (dpiOnScreen * (w.ActualWidth + 26));
				int yOffset = yLocation - (int) (dpiOnScreen * (w.ActualHeight + 25));
				w.Top = yOffset / dpiOnScreen;
				w.Left = xOffset / dpiOnScreen;
			}
			catch (InvalidCastException ex)
			{
				ErrorLog.Add(ex, "TriggerNotificationBalloon");
				return false;
			}
			catch (InvalidOperationException ex)
			{
				ErrorLog.Add(ex, "TriggerNotificationBalloon");
				return false;
			}

			return true;
		}
	}
}
