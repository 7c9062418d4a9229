using System;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Products.MapCruiser.QuickStart;

namespace AlreRo.Application.Actions
{
	/// <summary>
	/// The toolbar's QuickStart button: opens the quick-start menu of wizards and tutorials, or runs
	/// the task named by the first parameter (or the action's Parameter) directly.
	/// </summary>
	[ActionBinder("Action.QuickStart.Show")]
	public class QuickStartShow : Common.Fundamental.Actions.Action
	{
		public QuickStartShow()
			: base("Action.QuickStart.Show")
		{
		}

		public override bool Enabled
		{
			get { return QuickStartManager.ActiveQuickStartManager != null; }
		}

		public override bool Execute(object sender, ActionEventArgs e)
		{
			QuickStartManager manager = QuickStartManager.ActiveQuickStartManager;
			if (manager == null)
				return false;
			string taskName = mParameter as string;
			if (e != null && e.Parameters != null && e.Parameters.Length > 0)
				taskName = e.Parameters[0] as string;
			manager.ExecuteTaskManager(taskName);
			return true;
		}
	}
}
