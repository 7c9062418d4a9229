using System;
using System.Windows;
using System.Windows.Controls;
using AlreRo.AlreRoWpfControls.DataSets;

namespace AlreRo.AlreRoWpfControls.WPFControls
{
	/// <summary>
	/// Asks for the password of a protected profile before it opens. A profile without protection
	/// data, with an empty password, or the default profile (whose data holds the trial record, not
	/// a password) counts as verified at once. The answer to the profile's question opens it too.
	/// </summary>
	public class PasswordControl : Window
	{
		#region Data Area
		private const string DEFAULT_PROFILE_NAME = "Default";
		private string mPassword;
		private string mAnswer;
		private PasswordBox mPasswordBox;
		private Label mMessage;
		private bool mVerified;
		#endregion

		#region Constructor
		/// <param name="profileName">The profile being opened.</param>
		/// <param name="data">The profile's protection data (Password.EncodeData), or null.</param>
		public PasswordControl(string profileName, string data)
		{
			if (String.IsNullOrEmpty(data) || profileName == DEFAULT_PROFILE_NAME)
			{
				mVerified = true;
				return;
			}
			try
			{
				mPassword = Password.ParsePassword(data);
				mAnswer = Password.ParseAnswer(data);
			}
			catch (FormatException)
			{
				// Data that is no protection data protects nothing.
				mVerified = true;
				return;
			}
			mVerified = mPassword.Length == 0;

			Title = "Profile Password";
			Width = 320;
			SizeToContent = SizeToContent.Height;
			ResizeMode = ResizeMode.NoResize;
			WindowStartupLocation = WindowStartupLocation.CenterScreen;

			StackPanel panel = new StackPanel();
			panel.Margin = new Thickness(8);
			Label prompt = new Label();
			prompt.Content = "Enter the password (or the answer to its question) of profile \"" + profileName + "\":";
			panel.Children.Add(prompt);
			mPasswordBox = new PasswordBox();
			panel.Children.Add(mPasswordBox);
			mMessage = new Label();
			panel.Children.Add(mMessage);
			Button ok = new Button();
			ok.Content = "OK";
			ok.IsDefault = true;
			ok.MinWidth = 75;
			ok.HorizontalAlignment = HorizontalAlignment.Right;
			ok.Click += delegate { Check(); };
			panel.Children.Add(ok);
			Content = panel;
		}
		#endregion

		/// <summary>
		/// Whether the profile may open.
		/// </summary>
		public bool Verified
		{
			get { return mVerified; }
		}

		private void Check()
		{
			string entered = mPasswordBox.Password;
			mVerified = entered == mPassword || (mAnswer.Length > 0 && entered == mAnswer);
			if (mVerified)
				Close();
			else
				mMessage.Content = "Wrong password.";
		}
	}
}
