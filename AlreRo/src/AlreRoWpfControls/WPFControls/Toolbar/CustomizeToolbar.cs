/*
 * Builds a window with two lists. On the left are the main toolbar's entries in their order; on
 * the right are the buttons from BCToolbar.AllButtons that the toolbar does not hold. Each entry
 * is a ListBoxItem whose Tag holds the action name, or "-" for a separator. The command buttons
 * change only the two lists. Nothing reaches the toolbar until OK, when Apply writes the left
 * list's order to the toolbar; Cancel just closes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using AlreRo.AlreRoWpfControls.WPFControlWrappers;
using AlreRo.Products.MapCruiser.Application.ToolbarPanel;

namespace AlreRo.AlreRoWpfControls.WPFControls.Toolbar
{
	/// <summary>
	/// Tools > Customize Toolbar: the main toolbar's buttons in order beside the buttons it can
	/// take. Buttons and separators are added, removed and moved; OK gives the toolbar the new
	/// order (its customize string, which the profile saves).
	/// </summary>
	public class CustomizeToolbar : Window
	{
		#region Data Area
		/// <summary>
		/// Tag of a separator entry; a toolbar item whose button has no action name is read in as
		/// this value, so Apply writes it back as "-".
		/// </summary>
		private const string SEPARATOR = "-";
		/// <summary>
		/// Prefix shared by the display-category action names; those buttons are offered as a
		/// single group in the available list.
		/// </summary>
		private const string CATEGORY = "Action.DisplayCategory.";
		/// <summary>
		/// Its order is exactly the order Apply gives the toolbar.
		/// </summary>
		private ListBox mToolbarList = new ListBox();
		private ListBox mAvailableList = new ListBox();
		#endregion

		#region Constructor
		public CustomizeToolbar()
		{
			Title = "Customize Toolbar";
			Width = 560;
			Height = 420;
			WindowStartupLocation = WindowStartupLocation.CenterScreen;

			// Without a toolbar instance the left list starts empty, so the available list offers
			// all buttons (one per category group), and Apply later does nothing.
			BCToolbar toolbar = WPFToolbarWrapper.ToolBarInstance;
			List<string> onToolbar = new List<string>();
			if (toolbar != null)
			{
				foreach (ToolbarItem item in toolbar.Items)
				{
					string name = item.CurrentButton.ActionName == null ? SEPARATOR : item.CurrentButton.ActionName;
					onToolbar.Add(name);
					mToolbarList.Items.Add(MakeEntry(name, item.CurrentButton.Description));
				}
			}
			// The display categories share one toolbar place: one of them stands for the group.
			bool categories = onToolbar.Exists(delegate(string name) { return name.StartsWith(CATEGORY); });
			foreach (ToolbarButton button in BCToolbar.AllButtons)
			{
				bool category = button.ActionName.StartsWith(CATEGORY);
				if (!onToolbar.Contains(button.ActionName) && !(category && categories))
				{
					mAvailableList.Items.Add(MakeEntry(button.ActionName, button.Description));
					categories |= category;
				}
			}

			StackPanel commands = new StackPanel();
			commands.VerticalAlignment = VerticalAlignment.Center;
			// Add and Remove are the same Move with the lists swapped; an added entry goes to the
			// end of the toolbar list.
			commands.Children.Add(MakeButton("<- Add", delegate { Move(mAvailableList, mToolbarList); }));
			commands.Children.Add(MakeButton("Remove ->", delegate { Move(mToolbarList, mAvailableList); }));
			commands.Children.Add(MakeButton("Add Separator", delegate { AddSeparator(); }));
			commands.Children.Add(MakeButton("Move Up", delegate { Shift(-1); }));
			commands.Children.Add(MakeButton("Move Down", delegate { Shift(1); }));

			StackPanel answer = new StackPanel();
			answer.Orientation = Orientation.Horizontal;
			answer.HorizontalAlignment = HorizontalAlignment.Right;
			// OK answers Enter and Cancel answers Escape; only OK calls Apply, so Cancel leaves
			// the toolbar as it was.
			Button ok = MakeButton("OK", delegate { Apply(); Close(); });
			ok.IsDefault = true;
			Button cancel = MakeButton("Cancel", delegate { Close(); });
			cancel.IsCancel = true;
			answer.Children.Add(ok);
			answer.Children.Add(cancel);

			// The two list columns share the width equally while the middle one sizes to the
			// command buttons; OK and Cancel sit in the auto-sized bottom row under the available
			// list.
			Grid grid = new Grid();
			grid.Margin = new Thickness(8);
			grid.ColumnDefinitions.Add(new ColumnDefinition());
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			grid.ColumnDefinitions.Add(new ColumnDefinition());
			grid.RowDefinitions.Add(new RowDefinition());
			grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			Place(grid, mToolbarList, 0, 0);
			Place(grid, commands, 1, 0);
			Place(grid, mAvailableList, 2, 0);
			Place(grid, answer, 2, 1);
			Content = grid;
		}

		private static ListBoxItem MakeEntry(string actionName, string description)
		{
			ListBoxItem entry = new ListBoxItem();
			entry.Tag = actionName;
			entry.Content = actionName == SEPARATOR ? "---- Separator ----" : description;
			return entry;
		}

		private static Button MakeButton(string text, RoutedEventHandler click)
		{
			Button button = new Button();
			button.Content = text;
			button.MinWidth = 90;
			button.Margin = new Thickness(4);
			button.Click += click;
			return button;
		}

		private static void Place(Grid grid, UIElement element, int column, int row)
		{
			Grid.SetColumn(element, column);
			Grid.SetRow(element, row);
			grid.Children.Add(element);
		}
		#endregion

		#region Editing
		/// <summary>Moves the selected entry to the other list; a removed separator is dropped.</summary>
		private void Move(ListBox from, ListBox to)
		{
			ListBoxItem entry = from.SelectedItem as ListBoxItem;
			if (entry == null)
				return;
			from.Items.Remove(entry);
			// Only a separator leaving the toolbar list is dropped, so the available list never
			// holds separators.
			if ((string)entry.Tag != SEPARATOR || to == mToolbarList)
				to.Items.Add(entry);
		}

		private void AddSeparator()
		{
			// Example: with the entry at index 2 selected, the separator goes in at index 3.
			int index = mToolbarList.SelectedIndex < 0 ? mToolbarList.Items.Count : mToolbarList.SelectedIndex + 1;
			mToolbarList.Items.Insert(index, MakeEntry(SEPARATOR, null));
		}

		private void Shift(int step)
		{
			int index = mToolbarList.SelectedIndex;
			int target = index + step;
			// Does nothing with no selection or at either end, e.g. Move Up on index 0 gives
			// target -1.
			if (index < 0 || target < 0 || target >= mToolbarList.Items.Count)
				return;
			object entry = mToolbarList.Items[index];
			mToolbarList.Items.RemoveAt(index);
			mToolbarList.Items.Insert(target, entry);
			// Reselecting keeps the moved entry selected, so repeated clicks keep moving it.
			mToolbarList.SelectedIndex = target;
		}

		/// <summary>Gives the main toolbar the order of the toolbar list.</summary>
		private void Apply()
		{
			BCToolbar toolbar = WPFToolbarWrapper.ToolBarInstance;
			if (toolbar == null)
				return;
			List<string> names = new List<string>();
			foreach (ListBoxItem entry in mToolbarList.Items)
				names.Add((string)entry.Tag);
			// Example: tags Action.A, -, Action.B become "Action.A;-;Action.B". The string is set
			// before ReorderCustomize is called.
			toolbar.CustomizeString = String.Join(";", names.ToArray());
			toolbar.ReorderCustomize();
		}
		#endregion
	}
}
