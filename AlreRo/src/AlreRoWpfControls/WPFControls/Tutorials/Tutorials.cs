/*
 * Shows a tutorial as numbered PNG pictures, one page at a time. The constructor builds the image
 * and the button row, then calls ShowPage(1). ShowPage alone sets the current page, the picture,
 * the label and the button states. The Previous and Next handlers only pass it a page number. Page
 * n is read from pageName + n + ".png" in a Tutorials folder under ProductInfo.ExecutablePath.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.AlreRoWpfControls.WPFControls.Tutorials
{
	/// <summary>
	/// Picture tutorial opened from the QuickStart menu: the pages pageName1 … pageNameN
	/// (pictures in the Tutorials folder beside the program), turned with Previous and Next.
	/// </summary>
	public class Tutorials : Window
	{
		#region Data Area
		private string mPageName;
		private int mPageCount;
		/// <summary>
		/// 1-based current page, written only by ShowPage.
		/// </summary>
		private int mPage = 1;
		private Image mImage;
		private TextBlock mPageLabel;
		private Button mPreviousButton;
		private Button mNextButton;
		#endregion

		#region Constructor
		public Tutorials(string title, string pageName, int pageCount)
		{
			mPageName = pageName;
			mPageCount = pageCount;

			Title = title;
			Width = 820;
			Height = 680;
			ResizeMode = ResizeMode.NoResize;
			WindowStartupLocation = WindowStartupLocation.CenterScreen;

			mPageLabel = new TextBlock();
			mPageLabel.VerticalAlignment = VerticalAlignment.Center;
			mPageLabel.Margin = new Thickness(0, 0, 16, 0);

			mPreviousButton = NewButton("Previous");
			// There is no lower bound check because ShowPage disables Previous on page 1.
			mPreviousButton.Click += delegate { ShowPage(mPage - 1); };
			mNextButton = NewButton("Next");
			// On the last page this button reads Finish and closes the window.
			mNextButton.Click += delegate { if (mPage < mPageCount) ShowPage(mPage + 1); else Close(); };
			Button closeButton = NewButton("Close");
			closeButton.IsCancel = true;
			closeButton.Click += delegate { Close(); };

			StackPanel buttons = new StackPanel();
			buttons.Orientation = Orientation.Horizontal;
			buttons.HorizontalAlignment = HorizontalAlignment.Right;
			buttons.Margin = new Thickness(8);
			buttons.Children.Add(mPageLabel);
			buttons.Children.Add(mPreviousButton);
			buttons.Children.Add(mNextButton);
			buttons.Children.Add(closeButton);
			// Docked to the bottom before the image is added, so the image fills the remaining
			// space.
			DockPanel.SetDock(buttons, Dock.Bottom);

			mImage = new Image();
			mImage.Margin = new Thickness(8);

			DockPanel panel = new DockPanel();
			panel.Children.Add(buttons);
			panel.Children.Add(mImage);
			Content = panel;

			// Must run after every control exists, since ShowPage sets all of them.
			ShowPage(1);
		}
		#endregion

		#region Methods
		private static Button NewButton(string text)
		{
			Button button = new Button();
			button.Content = text;
			button.MinWidth = 75;
			button.Margin = new Thickness(4, 0, 0, 0);
			return button;
		}

		/// <summary>
		/// Shows the page (1 … page count); a page without its picture shows blank.
		/// </summary>
		private void ShowPage(int page)
		{
			mPage = page;
			// Cleared first, so a missing file shows blank instead of the previous page.
			mImage.Source = null;
			if (ProductInfo.ExecutablePath != null)
			{
				// Example: pageName "Route" and page 3 give Tutorials\Route3.png under the program
				// folder.
				string file = Path.Combine(Path.Combine(ProductInfo.ExecutablePath, "Tutorials"), mPageName + page + ".png");
				if (File.Exists(file))
				{
					mImage.Source = new BitmapImage(new Uri(file));
				}
			}
			mPageLabel.Text = "Page " + page + " of " + mPageCount;
			mPreviousButton.IsEnabled = page > 1;
			// Example with 4 pages: page 4 shows "Page 4 of 4" and Finish. With one page, the
			// first page already shows Finish.
			mNextButton.Content = page < mPageCount ? "Next" : "Finish";
		}
		#endregion
	}
}
