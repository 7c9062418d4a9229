using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace AlreRo.AlreRoWpfControls.WPFControls.CellWPFs
{
	/// <summary>
	/// The quad chart view's four corners, each picked from the stored positions in its drop-down
	/// (a "Go" button centres the chart on it). The picks are static, so the profile keeps them
	/// whether or not the control is shown.
	/// </summary>
	public class QuadChartViewControl : UserControl
	{
		#region Fields
		private static ObservableCollection<StoredPosition> mPositions = new ObservableCollection<StoredPosition>();
		private static StoredPosition[] mCorners = new StoredPosition[4];
		private static QuadChartViewControl mInstance;
		private ComboBox[] mCombos = new ComboBox[4];
		#endregion

		public QuadChartViewControl()
		{
			Grid grid = new Grid();
			for (int i = 0; i < 2; i++)
			{
				grid.RowDefinitions.Add(new RowDefinition());
				grid.ColumnDefinitions.Add(new ColumnDefinition());
			}
			for (int corner = 0; corner < 4; corner++)
			{
				int index = corner;
				ComboBox combo = new ComboBox();
				combo.ItemsSource = mPositions;
				combo.SelectionChanged += delegate { mCorners[index] = combo.SelectedItem as StoredPosition ?? mCorners[index]; };
				Button go = new Button();
				go.Content = "Go";
				go.Click += delegate { if (mCorners[index] != null) mCorners[index].GoTo(); };
				DockPanel panel = new DockPanel();
				DockPanel.SetDock(go, Dock.Right);
				panel.Children.Add(go);
				panel.Children.Add(combo);
				panel.VerticalAlignment = VerticalAlignment.Top;
				Grid.SetRow(panel, index / 2);
				Grid.SetColumn(panel, index % 2);
				grid.Children.Add(panel);
				mCombos[index] = combo;
			}
			Content = grid;
			mInstance = this;
			for (int i = 0; i < 4; i++)
				SetCorner(i, mCorners[i]);
		}

		#region Properties
		public static StoredPosition TopLeftStoredPosition
		{
			get { return mCorners[0]; }
			set { SetCorner(0, value); }
		}

		public static StoredPosition TopRightStoredPosition
		{
			get { return mCorners[1]; }
			set { SetCorner(1, value); }
		}

		public static StoredPosition BotLeftStoredPosition
		{
			get { return mCorners[2]; }
			set { SetCorner(2, value); }
		}

		public static StoredPosition BotRightStoredPosition
		{
			get { return mCorners[3]; }
			set { SetCorner(3, value); }
		}
		#endregion

		#region Methods
		/// <summary>
		/// Fills the drop-downs with the positions again. A corner keeps its pick even when the
		/// list no longer holds it.
		/// </summary>
		public static void ResetStoredPositions(IEnumerable<StoredPosition> positions)
		{
			mPositions.Clear();
			foreach (StoredPosition position in positions)
				mPositions.Add(position);
			for (int i = 0; i < 4; i++)
				SetCorner(i, mCorners[i]);
		}

		/// <summary>Offers a newly stored position in the drop-downs.</summary>
		public static void AddStoredPosition(StoredPosition position)
		{
			mPositions.Add(position);
		}

		/// <summary>
		/// Sets the corner; its drop-down shows the listed position of the same name (a restored
		/// corner is a copy of it).
		/// </summary>
		private static void SetCorner(int index, StoredPosition position)
		{
			mCorners[index] = position;
			if (mInstance == null)
				return;
			StoredPosition shown = position;
			foreach (StoredPosition listed in mPositions)
			{
				if (position != null && listed.Name == position.Name)
					shown = listed;
			}
			mInstance.mCombos[index].SelectedItem = shown;
		}
		#endregion
	}
}
