using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using AlreRo.Common.Interactive.Mapping;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.AlreRoWpfControls.WPFControls.ObjectSelector
{
	/// <summary>
	/// The hidden objects in a view (Action.ShowAllInView), each with a tick box: "Show" makes the
	/// ticked ones visible again, "Show All" all of them; the views redraw. One such window is
	/// open at a time (WindowIsOpen).
	/// </summary>
	public class ObjectSelector : Window
	{
		#region Data Area
		private static bool mWindowIsOpen;
		private List<ProjectedShape> mShapes;
		private List<CheckBox> mBoxes = new List<CheckBox>();
		#endregion

		#region Constructor
		public ObjectSelector(List<ProjectedShape> shapes)
		{
			mShapes = shapes;
			Title = "Show Hidden Objects";
			Width = 320;
			Height = 360;
			WindowStartupLocation = WindowStartupLocation.CenterOwner;

			StackPanel list = new StackPanel();
			foreach (ProjectedShape shape in shapes)
			{
				CheckBox box = new CheckBox();
				box.Content = shape.Name;
				box.Margin = new Thickness(4, 2, 4, 2);
				mBoxes.Add(box);
				list.Children.Add(box);
			}
			ScrollViewer scroll = new ScrollViewer();
			scroll.Content = list;
			scroll.Margin = new Thickness(8);

			StackPanel buttons = new StackPanel();
			buttons.Orientation = Orientation.Horizontal;
			buttons.HorizontalAlignment = HorizontalAlignment.Right;
			buttons.Margin = new Thickness(4);
			buttons.Children.Add(MakeButton("Show", delegate { ShowObjects(false); }));
			buttons.Children.Add(MakeButton("Show All", delegate { ShowObjects(true); }));
			buttons.Children.Add(MakeButton("Close", delegate { Close(); }));

			DockPanel panel = new DockPanel();
			DockPanel.SetDock(buttons, Dock.Bottom);
			panel.Children.Add(buttons);
			panel.Children.Add(scroll);
			Content = panel;

			mWindowIsOpen = true;
			Closed += delegate { mWindowIsOpen = false; };
		}
		#endregion

		#region Properties
		/// <summary>True while an object selector window is open.</summary>
		public static bool WindowIsOpen
		{
			get { return mWindowIsOpen; }
		}
		#endregion

		#region Methods
		private static Button MakeButton(string text, RoutedEventHandler click)
		{
			Button button = new Button();
			button.Content = text;
			button.Width = 75;
			button.Margin = new Thickness(4);
			button.Click += click;
			return button;
		}

		/// <summary>Makes the ticked objects (all with all) visible, redraws the views and closes.</summary>
		private void ShowObjects(bool all)
		{
			for (int i = 0; i < mShapes.Count; i++)
				if (all || mBoxes[i].IsChecked == true)
					mShapes[i].IsVisible = true;
			ViewManager viewManager = ViewManager.Instance;
			if (viewManager != null)
				viewManager.Redraw(true);
			Close();
		}
		#endregion
	}
}
