using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Interactive.Mapping.View;

namespace AlreRo.Application.Actions
{
	/// <summary>
	/// View > Data Source > ZenriTix Max Pro: the focused view's role (primary or secondary)
	/// takes the ZenriTix Max Pro source, as ActivateZenriTixDataSource does for ZenriTix.
	/// </summary>
	[ActionBinder("Action.ActivateZenriTixMaxProDataSource")]
	public class ActivateZenriTixMaxProDataSource : Common.Fundamental.Actions.Action
	{
		public ActivateZenriTixMaxProDataSource()
			: base("Action.ActivateZenriTixMaxProDataSource")
		{
		}

		/// <summary>Checked while the focused view shows ZenriTix Max Pro.</summary>
		public override bool On
		{
			get { return ActionHelpers.FocusedView.InZenriTixMaxProDataSource; }
		}

		public override bool Execute(object sender, ActionEventArgs e)
		{
			if (ActionHelpers.FocusedView.ViewState.IsPrimary)
				ApplicationManager.PrimaryDataSource = MapView.ZenriTixMaxProDataSource;
			else if (ActionHelpers.FocusedView.ViewState.IsSecondary)
				ApplicationManager.SecondaryDataSource = MapView.ZenriTixMaxProDataSource;
			return true;
		}
	}
}
