using System;
using System.Windows;
using System.Windows.Controls;
using AlreRo.Common.Fundamental.Foundation;
using V3SerialLibrary;

namespace AlreRo.AlreRoWpfControls.WPFControls.SerialDialogs
{
	/// <summary>
	/// Activates the serial on this computer through the web activation service
	/// (V3SerialInterface.GetActivationCodeFromWeb). The code the service gives is kept only when
	/// it activates the serial (the same check ProductInfo.ValidActivationCode makes); anything
	/// else is an error message.
	/// </summary>
	public class ProdActivationWindow : Window
	{
		#region Data Area
		private string mSerial;
		private string mError = string.Empty;
		private TextBlock mStatus;
		#endregion

		private ProdActivationWindow(string serial)
		{
			mSerial = serial;
			Title = "Product Activation";
			Width = 400;
			SizeToContent = SizeToContent.Height;
			ResizeMode = ResizeMode.NoResize;
			WindowStartupLocation = WindowStartupLocation.CenterScreen;

			TextBlock text = new TextBlock();
			text.TextWrapping = TextWrapping.Wrap;
			text.Margin = new Thickness(12);
			text.Text = "Argus must be activated on this computer before it can be used.\r\nSerial Number: " + serial +
				"\r\nActivate connects to the activation service.";
			mStatus = new TextBlock();
			mStatus.TextWrapping = TextWrapping.Wrap;
			mStatus.Margin = new Thickness(12, 0, 12, 0);

			Button activate = new Button();
			activate.Content = "Activate";
			activate.IsDefault = true;
			activate.Click += delegate
			{
				if (TryActivate(mSerial, out mError))
					DialogResult = true;
				else
					mStatus.Text = mError;
			};
			Button cancel = new Button();
			cancel.Content = "Cancel";
			cancel.IsCancel = true;

			StackPanel buttons = new StackPanel();
			buttons.Orientation = Orientation.Horizontal;
			buttons.HorizontalAlignment = HorizontalAlignment.Right;
			foreach (Button button in new Button[] { activate, cancel })
			{
				button.Width = 80;
				button.Margin = new Thickness(8);
				buttons.Children.Add(button);
			}
			StackPanel panel = new StackPanel();
			panel.Children.Add(text);
			panel.Children.Add(mStatus);
			panel.Children.Add(buttons);
			Content = panel;
		}

		/// <summary>
		/// Activates the serial: in the window when showWindow (the user starts it and may
		/// cancel), else at once. False with the reason in error when not activated.
		/// </summary>
		public static bool ActivateSerial(string serial, out string error, bool showWindow)
		{
			if (!showWindow)
				return TryActivate(serial, out error);

			ProdActivationWindow window = new ProdActivationWindow(serial);
			bool? result = window.ShowDialog();
			error = window.mError;
			return result == true;
		}

		/// <summary>
		/// Asks the activation service for the serial's code on this computer and keeps it when
		/// it activates the serial.
		/// </summary>
		private static bool TryActivate(string serial, out string error)
		{
			error = string.Empty;
			try
			{
				string code = V3SerialInterface.GetActivationCodeFromWeb(serial, WebsiteSerialLibrary.Hardware.GetComputerID(),
					ProductInfo.PRODUCT_NAME, typeof(ProductInfo).Assembly.GetName().Version.ToString());
				if (code != null && code.Length > 0 && V3SerialInterface.ActivationCodeValid(serial, code))
				{
					ProductInfo.ActivationCode = code;
					return true;
				}
				error = (code == null || code.Length == 0) ? "The serial number could not be activated." : code;
			}
			catch (Exception e)
			{
				ErrorLog.Add(e, "ProdActivationWindow.ActivateSerial");
				error = e.Message;
			}
			return false;
		}
	}
}
