/*
 * Collects a name, a position text and a description in a fixed-size modal window. The caller sets
 * WaypointCoord, and optionally Scale and the title, before showing it, and reads the results
 * after it closes. Add parses the position into a Coordinate and requires a non-blank name; only
 * then does it set AddedNew and close the window with a true DialogResult. Cancel closes it with
 * AddedNew still false, so callers test AddedNew before using the values.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.AlreRoWpfControls.WPFControls
{
	/// <summary>
	/// Asks for the name, position and description of a position to add (Action.StorePosition
	/// stores the chart centre this way), the position starting at WaypointCoord. AddedNew tells
	/// whether the user added it; WaypointCoord is then the position as edited.
	/// </summary>
	public class AddWaypoint : Window
	{
		#region Data Area
		private TextBox mNameBox = new TextBox();
		private TextBox mPositionBox = new TextBox();
		private TextBox mDescriptionBox = new TextBox();
		private TextBlock mScaleText = new TextBlock();
		private Coordinate mWaypointCoord;
		private bool mAddedNew;
		#endregion

		public AddWaypoint()
		{
			Title = "Add Waypoint";
			Width = 340;
			SizeToContent = SizeToContent.Height;
			ResizeMode = ResizeMode.NoResize;
			WindowStartupLocation = WindowStartupLocation.CenterScreen;
			// The default name uses the current culture's short date and time pattern ("g"), so
			// positions stored in different minutes get different names.
			mNameBox.Text = "Position " + DateTime.Now.ToString("g");
			mDescriptionBox.TextWrapping = TextWrapping.Wrap;
			mDescriptionBox.AcceptsReturn = true;
			mDescriptionBox.Height = 60;

			StackPanel panel = new StackPanel();
			// Each pair holds a label text and its box; the loop puts every box under its label,
			// in this order.
			foreach (object[] field in new object[][] { new object[] { "Name:", mNameBox }, new object[] { "Position:", mPositionBox }, new object[] { "Description:", mDescriptionBox } })
			{
				TextBlock label = new TextBlock();
				label.Text = (string)field[0];
				label.Margin = new Thickness(8, 8, 8, 0);
				((TextBox)field[1]).Margin = new Thickness(8, 2, 8, 0);
				panel.Children.Add(label);
				panel.Children.Add((TextBox)field[1]);
			}
			mScaleText.Margin = new Thickness(8);
			panel.Children.Add(mScaleText);

			Button add = new Button();
			add.Content = "Add";
			add.IsDefault = true;
			add.Click += new RoutedEventHandler(Add_Click);
			Button cancel = new Button();
			cancel.Content = "Cancel";
			cancel.IsCancel = true;
			StackPanel buttons = new StackPanel();
			buttons.Orientation = Orientation.Horizontal;
			buttons.HorizontalAlignment = HorizontalAlignment.Right;
			foreach (Button button in new Button[] { add, cancel })
			{
				button.Width = 75;
				button.Margin = new Thickness(4, 8, 8, 8);
				buttons.Children.Add(button);
			}
			panel.Children.Add(buttons);
			Content = panel;
		}

		#region Properties
		public Coordinate WaypointCoord
		{
			get { return mWaypointCoord; }
			set
			{
				mWaypointCoord = value;
				// A null coordinate empties the box, which Add then rejects unless the user types
				// a position.
				mPositionBox.Text = value == null ? "" : value.ToString();
			}
		}

		/// <summary>The chart scale (1:Scale) shown with the position.</summary>
		public int Scale
		{
			// "N0" groups thousands in the current culture, so 25000 shows as "Scale: 1:25,000"
			// under an English culture.
			set { mScaleText.Text = "Scale: 1:" + value.ToString("N0"); }
		}

		public bool AddedNew
		{
			get { return mAddedNew; }
		}

		public string WaypointName
		{
			get { return mNameBox.Text; }
		}

		public string WaypointDescription
		{
			get { return mDescriptionBox.Text; }
		}
		#endregion

		public void SetTitle(string title)
		{
			Title = title;
		}

		private void Add_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				// Only a FormatException is caught here. The parsed value is stored at once, so it
				// stays in WaypointCoord even if the name check below then keeps the window open.
				mWaypointCoord = Coordinate.Parse(mPositionBox.Text);
			}
			catch (FormatException)
			{
				MessageBox.Show(this, "Please enter a position as latitude, longitude.", Title, MessageBoxButton.OK, MessageBoxImage.Warning);
				return;
			}
			if (mNameBox.Text.Trim().Length == 0)
			{
				MessageBox.Show(this, "Please enter a name.", Title, MessageBoxButton.OK, MessageBoxImage.Warning);
				return;
			}
			mAddedNew = true;
			// Setting DialogResult closes a window shown with ShowDialog. The Cancel button, being
			// IsCancel, closes it without touching mAddedNew.
			DialogResult = true;
		}
	}
}
