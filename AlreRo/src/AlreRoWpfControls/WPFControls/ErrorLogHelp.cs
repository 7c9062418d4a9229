using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace AlreRo.AlreRoWpfControls.WPFControls
{
	/// <summary>
	/// The error-log help dialog (Action.ErrorLogs): tells where the error log is, for sending it
	/// to support, and asks for the user's name and e-mail to go with it. OK keeps them; the
	/// profile saves them with its user info.
	/// </summary>
	public class ErrorLogHelp : Window
	{
		#region Fields
		private static string mNameOfUser = string.Empty;
		private static string mUserEmail = string.Empty;
		private TextBox mName = new TextBox();
		private TextBox mEmail = new TextBox();
		#endregion

		public ErrorLogHelp()
		{
			Title = "Error Logs";
			Width = 420;
			SizeToContent = SizeToContent.Height;
			WindowStartupLocation = WindowStartupLocation.CenterScreen;

			StackPanel panel = new StackPanel();
			panel.Margin = new Thickness(8);
			TextBlock info = new TextBlock();
			info.TextWrapping = TextWrapping.Wrap;
			info.Text = "Please send the error log to support with your name and e-mail address:" + Environment.NewLine +
				Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "AlreRo Technology Inc"), "ErrorLog.txt");
			panel.Children.Add(info);
			AddField(panel, "Name", mName, mNameOfUser);
			AddField(panel, "E-mail", mEmail, mUserEmail);

			Button ok = new Button();
			ok.Content = "OK";
			ok.IsDefault = true;
			ok.MinWidth = 75;
			ok.Margin = new Thickness(0, 8, 0, 0);
			ok.HorizontalAlignment = HorizontalAlignment.Right;
			ok.Click += delegate
			{
				mNameOfUser = mName.Text;
				mUserEmail = mEmail.Text;
				DialogResult = true;
			};
			panel.Children.Add(ok);
			Content = panel;
		}

		#region Properties
		public static string NameOfUser
		{
			get { return mNameOfUser; }
			set { mNameOfUser = value; }
		}

		public static string UserEmail
		{
			get { return mUserEmail; }
			set { mUserEmail = value; }
		}
		#endregion

		private static void AddField(StackPanel panel, string label, TextBox box, string text)
		{
			Label title = new Label();
			title.Content = label;
			box.Text = text;
			panel.Children.Add(title);
			panel.Children.Add(box);
		}
	}
}
