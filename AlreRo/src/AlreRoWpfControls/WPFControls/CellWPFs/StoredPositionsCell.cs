using System;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Input;

namespace AlreRo.AlreRoWpfControls.WPFControls.CellWPFs
{
	/// <summary>
	/// The layout cell listing the stored positions (name, description, scale); a double click
	/// centres the chart on one. The list is shared by every cell and kept with the profile.
	/// </summary>
	public class StoredPositionsCell : UserControl
	{
		#region Fields
		private static ObservableCollection<StoredPosition> mStoredPositions = new ObservableCollection<StoredPosition>();
		private ListBox mList = new ListBox();
		#endregion

		public StoredPositionsCell()
		{
			mList.ItemsSource = mStoredPositions;
			mList.MouseDoubleClick += List_MouseDoubleClick;
			Content = mList;
		}

		/// <summary>The stored positions, in the order they were stored.</summary>
		public static ObservableCollection<StoredPosition> StoredPositions
		{
			get { return mStoredPositions; }
		}

		private void List_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			StoredPosition position = mList.SelectedItem as StoredPosition;
			if (position != null)
				position.GoTo();
		}
	}
}
