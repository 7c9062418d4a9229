using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Interactive.CPA.AIS;

namespace AlreRo.AlreRoWpfControls.WPFControls.CellWPFs
{
	/// <summary>
	/// The AIS target list cell: one row per target, refreshed every two seconds. The column
	/// layout (order, width, shown or hidden), the sort, the font size and the watch list are
	/// static, so the profile saves and restores them whether or not a list is shown; the list
	/// shown (mInstance) takes them on when they are set. A click on a header sorts by it.
	/// </summary>
	public class AISTargetListControl : UserControl
	{
		#region Fields
		/// <summary>The list shown, or null.</summary>
		public static AISTargetListControl mInstance;

		/// <summary>Header text, property shown, property sorted by.</summary>
		private static readonly string[,] mColumns =
		{
			{ "Name", "Name", "Name" }, { "MMSI", "MMSI", "MMSI" }, { "Class", "IsClassB", "IsClassB" },
			{ "Age", "LastUpdate", "LastUpdate" }, { "BRG", null, null }, { "Distance", null, null },
			{ "CPA", "CPA", "CPA.Value" }, { "TCPA", "TCPA", "TCPA.Value" }, { "COG", "COG", "COG.Value" }, { "SOG", "SOG", "SOG.Value" },
			{ "Heading", "Heading", "Heading.Value" }, { "ROT", "RateOfTurn", "RateOfTurn" },
			{ "Position", "Position", "Position.LatitudeD" }, { "Nav. Status", "NavigationStatus", "NavigationStatus" },
			{ "Call Sign", null, null }, { "Draft", null, null }, { "Length", null, null }, { "Width", null, null },
			{ "Type", null, null }, { "Cargo", null, null }, { "Position Acc.", null, null }, { "IMO Num.", null, null },
			{ "Destination", null, null }, { "ETA to Dest.", null, null }, { "MP", "MeetingPlace", null },
			{ "MP Time/Date", null, null },
		};

		private static ColumnState[] mColumnStates;
		private static List<GridViewColumn> mRemovedColumns = new List<GridViewColumn>();
		private static string mSortBy = "Name";
		private static bool mAscendingSort = true;
		private static double mFont = 12;
		private static bool mWatchListHidden;
		private static List<int> mWatchListMMSIs = new List<int>();

		private ListView mListView = new ListView();
		private GridView mGridView = new GridView();
		private List<GridViewColumn> mAllColumns = new List<GridViewColumn>();
		private DispatcherTimer mTimer = new DispatcherTimer();
		#endregion

		public AISTargetListControl()
		{
			NameScope.SetNameScope(this, new NameScope());
			RegisterName("TargetsListView", mListView);
			RegisterName("TargetsGV", mGridView);
			for (int i = 0; i < mColumns.GetLength(0); i++)
			{
				GridViewColumn column = new GridViewColumn();
				TextBlock header = new TextBlock();
				header.Text = mColumns[i, 0];
				column.Header = header;
				if (mColumns[i, 1] != null)
					column.DisplayMemberBinding = new Binding(mColumns[i, 1]);
				mAllColumns.Add(column);
			}
			mListView.View = mGridView;
			mListView.AddHandler(GridViewColumnHeader.ClickEvent, new RoutedEventHandler(Header_Click));
			Content = mListView;
			mTimer.Interval = TimeSpan.FromSeconds(2);
			mTimer.Tick += delegate { RefreshTargets(); };
			Loaded += delegate { mInstance = this; Apply(); RefreshTargets(); mTimer.Start(); };
			Unloaded += delegate { mTimer.Stop(); if (mInstance == this) mInstance = null; };
			mInstance = this;
			Apply();
		}

		#region Properties
		/// <summary>The columns the list has but does not show.</summary>
		public static List<GridViewColumn> RemovedColumns
		{
			get { return mRemovedColumns; }
		}

		/// <summary>The column layout the profile restored; the list shown takes it on.</summary>
		public static ColumnState[] ColumnStates
		{
			get { return mColumnStates; }
			set { mColumnStates = value; ApplyToInstance(); }
		}

		/// <summary>The header text of the column sorted by.</summary>
		public static string SortBy
		{
			get { return mSortBy; }
			set { mSortBy = value; ApplyToInstance(); }
		}

		public static bool AscendingSort
		{
			get { return mAscendingSort; }
			set { mAscendingSort = value; ApplyToInstance(); }
		}

		/// <summary>The font size of the list.</summary>
		public static double Font
		{
			get { return mFont; }
			set { mFont = value; ApplyToInstance(); }
		}

		public static bool WatchListHidden
		{
			get { return mWatchListHidden; }
			set { mWatchListHidden = value; }
		}

		/// <summary>The MMSIs of the targets on the watch list.</summary>
		public static List<int> WatchListMMSIs
		{
			get { return mWatchListMMSIs; }
		}
		#endregion

		#region Methods
		private static void ApplyToInstance()
		{
			if (mInstance != null)
				mInstance.Dispatcher.BeginInvoke(new System.Action(mInstance.Apply));
		}

		/// <summary>
		/// Orders, sizes and shows or hides the columns by the column states (columns without a
		/// state keep their place after them), then sets the sort and the font size.
		/// </summary>
		private void Apply()
		{
			List<GridViewColumn> ordered = new List<GridViewColumn>(mAllColumns);
			Dictionary<GridViewColumn, ColumnState> states = new Dictionary<GridViewColumn, ColumnState>();
			if (mColumnStates != null)
			{
				foreach (ColumnState state in mColumnStates)
				{
					GridViewColumn column = ColumnOf(state.mHeader);
					if (column != null)
						states[column] = state;
				}
			}
			ordered.Sort(delegate (GridViewColumn a, GridViewColumn b)
			{
				int ia = states.ContainsKey(a) ? states[a].mIndex : int.MaxValue;
				int ib = states.ContainsKey(b) ? states[b].mIndex : int.MaxValue;
				return ia != ib ? ia.CompareTo(ib) : mAllColumns.IndexOf(a).CompareTo(mAllColumns.IndexOf(b));
			});
			mGridView.Columns.Clear();
			mRemovedColumns = new List<GridViewColumn>();
			foreach (GridViewColumn column in ordered)
			{
				ColumnState state;
				if (states.TryGetValue(column, out state))
				{
					if (state.mWidth > 0)
						column.Width = state.mWidth;
					if (!state.mVisible)
					{
						mRemovedColumns.Add(column);
						continue;
					}
				}
				mGridView.Columns.Add(column);
			}

			mListView.Items.SortDescriptions.Clear();
			for (int i = 0; i < mColumns.GetLength(0); i++)
			{
				if (mColumns[i, 0] == mSortBy && mColumns[i, 2] != null)
					mListView.Items.SortDescriptions.Add(new SortDescription(mColumns[i, 2],
						mAscendingSort ? ListSortDirection.Ascending : ListSortDirection.Descending));
			}
			mListView.FontSize = mFont;
		}

		private GridViewColumn ColumnOf(string header)
		{
			foreach (GridViewColumn column in mAllColumns)
			{
				if (((TextBlock)column.Header).Text == header)
					return column;
			}
			return null;
		}

		private void RefreshTargets()
		{
			AISManager manager = ComponentToolbox.GetComponent("AISManager") as AISManager;
			mListView.ItemsSource = manager == null ? null : manager.Targets;
		}

		/// <summary>A click on the sorted column turns the order round; on another sorts by it.</summary>
		private void Header_Click(object sender, RoutedEventArgs e)
		{
			GridViewColumnHeader header = e.OriginalSource as GridViewColumnHeader;
			if (header == null || header.Column == null)
				return;
			string text = ((TextBlock)header.Column.Header).Text;
			mAscendingSort = text == mSortBy ? !mAscendingSort : true;
			mSortBy = text;
			Apply();
		}
		#endregion
	}
}
