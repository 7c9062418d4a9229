using System;
using AlreRo.Common.Fundamental.Utility;

namespace AlreRo.Common.Interactive.Navigation
{
	/// <summary>
	/// Holds the simulation's options (registered as "SimulationManager"); the simulation dialog
	/// runs the options' current simulator.
	/// </summary>
	public class SimulationManager
	{
		#region Fields
		private SimulationOptions mOptions = new SimulationOptions();
		#endregion

		public SimulationOptions Options
		{
			get { return mOptions; }
		}

		/// <summary>Takes the options kept in the state under "SimulationOptions", or keeps its own there.</summary>
		public void OnLoad(ProgramState ps)
		{
			SimulationOptions options = ps["SimulationOptions"] as SimulationOptions;
			if (options == null)
				ps["SimulationOptions"] = mOptions;
			else
				mOptions = options;
		}
	}
}
