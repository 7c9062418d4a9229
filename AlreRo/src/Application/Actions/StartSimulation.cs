using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.Application.Actions
{
	/// <summary>
	/// Tools > Start Simulation: opens the simulation progress window, which runs the simulator
	/// chosen in the simulation options until it ends or is cancelled.
	/// </summary>
	[ActionBinder("Action.StartSimulation")]
	public class StartSimulation : Common.Fundamental.Actions.Action
	{
		public StartSimulation()
			: base("Action.StartSimulation")
		{
		}

		public override bool Execute(object sender, ActionEventArgs e)
		{
			ApplicationManager.ShowDialog("Dialogs.Simulation", null);
			return true;
		}
	}
}
