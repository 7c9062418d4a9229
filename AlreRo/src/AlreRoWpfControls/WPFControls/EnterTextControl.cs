using System;
using System.Windows;
using System.Windows.Controls;

namespace AlreRo.AlreRoWpfControls.WPFControls
{
	/// <summary>
	/// A small window with a prompt, a text box and OK/Cancel: asks the user for a name (layout
	/// rename, export name). With the text box and buttons hidden it serves as a "please wait"
	/// message while a long export runs.
	/// </summary>
	public class EnterTextControl : Window
	{
		#region Data Area
		private TextBox mTextBox;
		private StackPanel mButtons;
		private bool mWasOKClicked;
		#endregion

		#region Constructors
		/// <summary>
		/// The right-aligned OK/Cancel row of the program's small windows: OK is the default
		/// button and runs okClick, Cancel is the cancel button.
		/// </summary>
		internal static StackPanel MakeOkCancelButtons(RoutedEventHandler okClick)
		{
			Button ok = new Button();
			ok.Content = "OK";
			ok.IsDefault = true;
			ok.Width = 75;
			ok.Margin = new Thickness(4);
			ok.Click += okClick;

			Button cancel = new Button();
			cancel.Content = "Cancel";
			cancel.IsCancel = true;
			cancel.Width = 75;
			cancel.Margin = new Thickness(4);

			StackPanel buttons = new StackPanel();
			buttons.Orientation = Orientation.Horizontal;
			buttons.HorizontalAlignment = HorizontalAlignment.Right;
			buttons.Margin = new Thickness(4);
			buttons.Children.Add(ok);
			buttons.Children.Add(cancel);
			return buttons;
		}

		public EnterTextControl(string prompt, string title)
			: this(prompt, title, Visibility.Visible)
		{
		}

		/// <summary>showTextBox false shows the prompt only.</summary>
		public EnterTextControl(string prompt, string title, bool showTextBox)
			: this(prompt, title, showTextBox ? Visibility.Visible : Visibility.Collapsed)
		{
		}

		public EnterTextControl(string prompt, string title, Visibility textBoxVisibility)
		{
			Title = title;
			Width = 380;
			SizeToContent = SizeToContent.Height;
			ResizeMode = ResizeMode.NoResize;
			WindowStartupLocation = WindowStartupLocation.CenterScreen;

			TextBlock promptText = new TextBlock();
			promptText.Text = prompt;
			promptText.TextWrapping = TextWrapping.Wrap;
			promptText.Margin = new Thickness(8);

			mTextBox = new TextBox();
			mTextBox.Margin = new Thickness(8, 0, 8, 8);
			mTextBox.Visibility = textBoxVisibility;

			mButtons = MakeOkCancelButtons(new RoutedEventHandler(OK_Click));

			StackPanel panel = new StackPanel();
			panel.Children.Add(promptText);
			panel.Children.Add(mTextBox);
			panel.Children.Add(mButtons);
			Content = panel;

			Loaded += delegate { mTextBox.Focus(); };
		}
		#endregion

		#region Properties
		/// <summary>True when the window was left with OK.</summary>
		public bool WasOKClicked
		{
			get { return mWasOKClicked; }
		}

		/// <summary>The text entered, or null when the window was cancelled or closed.</summary>
		public string UserEnteredText
		{
			get { return mWasOKClicked ? mTextBox.Text : null; }
		}
		#endregion

		/// <summary>Hides OK and Cancel (a message the program closes itself).</summary>
		public void HideButtons()
		{
			mButtons.Visibility = Visibility.Collapsed;
		}

		private void OK_Click(object sender, RoutedEventArgs e)
		{
			mWasOKClicked = true;
			Close();
		}
	}
}
