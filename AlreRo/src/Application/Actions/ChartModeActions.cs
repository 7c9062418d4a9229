using System;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;

namespace AlreRo.Application.Actions
{
	/// <summary>
	/// Charts > Multiple Chart Mode: the focused view shows every chart at once, at its own scale
	/// and centre. Only for the program's own data source (the chart engine draws its charts its
	/// own way).
	/// </summary>
	[ActionBinder("Action.MultipleChartMode")]
	public class MultipleChartMode : MapModeChangedAction
	{
		public MultipleChartMode()
			: base("Action.MultipleChartMode")
		{
		}

		public override bool Enabled
		{
			get { return ActionHelpers.FocusedView.InOtherDataSource; }
		}

		public override bool On
		{
			get { return ActionHelpers.FocusedView.InMultipleChartMode; }
		}

		public override bool Execute(object sender, ActionEventArgs e)
		{
			ActionHelpers.MapManager.SetMultipleChartMode(ActionHelpers.FocusedView);
			return true;
		}
	}

	/// <summary>
	/// Charts > Single Chart Mode: the focused view shows the chart chosen for it alone.
	/// </summary>
	[ActionBinder("Action.SingleChartMode")]
	public class SingleChartMode : MapModeChangedAction
	{
		public SingleChartMode()
			: base("Action.SingleChartMode")
		{
		}

		public override bool Enabled
		{
			get { return ActionHelpers.FocusedView.InOtherDataSource; }
		}

		public override bool On
		{
			get { return !ActionHelpers.FocusedView.InMultipleChartMode; }
		}

		public override bool Execute(object sender, ActionEventArgs e)
		{
			ActionHelpers.MapManager.SetSingleChartMode(ActionHelpers.FocusedView);
			return true;
		}
	}
}
