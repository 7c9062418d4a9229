using System;
using System.Data;
using AlreRo.ChartUpdaterLibrary.Controls;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;
using Action = AlreRo.Common.Fundamental.Actions.Action;

namespace AlreRo.ChartUpdaterLibrary.Classes
{
	/// <summary>
	/// Shows or hides the outlines of the chart updater's charts (the toolbar's toggle button
	/// runs it). A bool sender comes from Action.ToggleShowChartBoundariesButton after the layout
	/// set the outlines' state (true: the chart updater's overlay): the state is kept and the
	/// button told to follow it. On while the outlines are shown.
	/// </summary>
	[ActionBinder("Action.ShowChartUpdaterChartOutlines")]
	public class ShowChartUpdaterChartOutlines : Action
	{
		public ShowChartUpdaterChartOutlines()
			: base("Action.ShowChartUpdaterChartOutlines")
		{
		}

		private static ChartBoundaryManager Boundaries
		{
			get { return ComponentToolbox.GetComponent("ChartBoundaryManager") as ChartBoundaryManager; }
		}

		public override bool Enabled
		{
			get { return Boundaries != null; }
		}

		public override bool On
		{
			get { return Boundaries != null && Boundaries.IsVisible; }
		}

		public override bool Execute(object sender, ActionEventArgs e)
		{
			ChartBoundaryManager boundaries = Boundaries;
			if (boundaries == null)
				return false;
			if (!(sender is bool))
				boundaries.IsVisible = !boundaries.IsVisible;
			OnPropertyChanged();
			return sender is bool ? (bool)sender : true;
		}
	}

	/// <summary>The base of the Chart Updater menu's actions: enabled while the chart updater is registered.</summary>
	public abstract class ChartUpdaterAction : Action
	{
		protected ChartUpdaterAction(string name)
			: base(name)
		{
		}

		protected static ChartUpdaterMainControl ChartUpdater
		{
			get { return ComponentToolbox.GetComponent("ChartUpdaterManager") as ChartUpdaterMainControl; }
		}

		public override bool Enabled
		{
			get { return ChartUpdater != null; }
		}
	}

	/// <summary>
	/// Downloads the charts of the selected outlines (ChartBoundaryPieMenu); true when any was
	/// downloaded.
	/// </summary>
	[ActionBinder("Action.DownloadChart")]
	public class DownloadChart : ChartUpdaterAction
	{
		public DownloadChart()
			: base("Action.DownloadChart")
		{
		}

		public override bool Execute(object sender, ActionEventArgs e)
		{
			ChartBoundaryManager boundaries = ComponentToolbox.GetComponent("ChartBoundaryManager") as ChartBoundaryManager;
			if (ChartUpdater == null || boundaries == null)
				return false;
			bool downloaded = false;
			foreach (ChartBoundary boundary in boundaries.SelectedObjectList)
				downloaded |= ChartUpdater.DownloadChart(boundary.Number);
			return downloaded;
		}
	}

	/// <summary>Chart Updater, General Settings...: the chart source and the update server.</summary>
	[ActionBinder("Action.ShowSettingsWindow")]
	public class ShowSettingsWindow : ChartUpdaterAction
	{
		public ShowSettingsWindow()
			: base("Action.ShowSettingsWindow")
		{
		}

		public override bool Execute(object sender, ActionEventArgs e)
		{
			return ChartUpdater != null && ChartUpdaterWindows.ShowSettings(ChartUpdater);
		}
	}

	/// <summary>Chart Updater, CHS Settings...: the Canadian Hydrographic Service's chart list.</summary>
	[ActionBinder("Action.ShowCHSSettingsWindow")]
	public class ShowCHSSettingsWindow : ChartUpdaterAction
	{
		public ShowCHSSettingsWindow()
			: base("Action.ShowCHSSettingsWindow")
		{
		}

		public override bool Execute(object sender, ActionEventArgs e)
		{
			ChartManagement charts = ChartUpdaterGlobals.ChartManagement;
			DataTable chs = charts == null ? null : charts.CHSInterface.CHS_Charts;
			if (chs == null)
			{
				System.Windows.Forms.MessageBox.Show("No CHS chart list is kept yet: use Update Chart Lists.", "CHS Settings");
				return false;
			}
			ChartUpdaterWindows.ShowTable("CHS Settings - CHS Charts", chs);
			return true;
		}
	}

	/// <summary>Chart Updater, Download History: the charts downloaded.</summary>
	[ActionBinder("Action.ShowDownloadHistory")]
	public class ShowDownloadHistory : ChartUpdaterAction
	{
		public ShowDownloadHistory()
			: base("Action.ShowDownloadHistory")
		{
		}

		public override bool Execute(object sender, ActionEventArgs e)
		{
			if (ChartUpdater == null)
				return false;
			ChartUpdaterWindows.ShowTable("Download History", ChartUpdater.DownloadHistory);
			return true;
		}
	}

	/// <summary>Chart Updater, Clear Downloads List: empties the download history.</summary>
	[ActionBinder("Action.ClearDownloadsList")]
	public class ClearDownloadsList : ChartUpdaterAction
	{
		public ClearDownloadsList()
			: base("Action.ClearDownloadsList")
		{
		}

		public override bool Execute(object sender, ActionEventArgs e)
		{
			if (ChartUpdater == null)
				return false;
			ChartUpdater.DownloadHistory.Clear();
			return true;
		}
	}

	/// <summary>
	/// Chart Updater, Update Chart Lists: fetches every source's chart list from the update
	/// server; true when any was fetched.
	/// </summary>
	[ActionBinder("Action.UpdateChartLists")]
	public class UpdateChartLists : ChartUpdaterAction
	{
		public UpdateChartLists()
			: base("Action.UpdateChartLists")
		{
		}

		public override bool Execute(object sender, ActionEventArgs e)
		{
			return ChartUpdater != null && ChartUpdater.UpdateChartLists() > 0;
		}
	}
}
