using System;
using System.Windows;
using System.Windows.Controls;

namespace AlreRo.AlreRoWpfControls.WPFControls.SerialDialogs
{
	/// <summary>
	/// Asks for a new serial number (Action.SerialUpgrade). It only takes the text: clickOK tells
	/// whether the user pressed OK, newSerialText is the serial entered. The action checks the
	/// serial and activates it through ProdActivationWindow.
	/// </summary>
	public class UpdateSerial : Window
	{
		#region Data Area
		private TextBox mSerialBox = new TextBox();
		private bool mClickOK;
		#endregion

		public UpdateSerial()
		{
			Title = "Upgrade Serial Number";
			Width = 360;
			SizeToContent = SizeToContent.Height;
			ResizeMode = ResizeMode.NoResize;
			WindowStartupLocation = WindowStartupLocation.CenterScreen;

			TextBlock text = new TextBlock();
			text.Text = "Enter the new serial number:";
			text.Margin = new Thickness(8, 8, 8, 2);
			mSerialBox.Margin = new Thickness(8, 0, 8, 0);

			Button ok = new Button();
			ok.Content = "OK";
			ok.IsDefault = true;
			ok.Click += delegate
			{
				mClickOK = true;
				DialogResult = true;
			};
			Button cancel = new Button();
			cancel.Content = "Cancel";
			cancel.IsCancel = true;
			StackPanel buttons = new StackPanel();
			buttons.Orientation = Orientation.Horizontal;
			buttons.HorizontalAlignment = HorizontalAlignment.Right;
			foreach (Button button in new Button[] { ok, cancel })
			{
				button.Width = 75;
				button.Margin = new Thickness(4, 8, 8, 8);
				buttons.Children.Add(button);
			}

			StackPanel panel = new StackPanel();
			panel.Children.Add(text);
			panel.Children.Add(mSerialBox);
			panel.Children.Add(buttons);
			Content = panel;
			Loaded += delegate { mSerialBox.Focus(); };
		}

		#region Properties
		public bool clickOK
		{
			get { return mClickOK; }
		}

		public string newSerialText
		{
			get { return mSerialBox.Text.Trim(); }
		}
		#endregion
	}
}
