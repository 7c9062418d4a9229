/*
 * Toggles create mode on the manager passed as the first action parameter: an active create is
 * ended, otherwise a new one is started; it returns false when the arguments or that manager are
 * missing.
 */
using System;

using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Interactive.Managers;

namespace AlreRo.Application.Actions
{
	[ActionBinder("Action.Create")]
	public class CreateAction : MapModeChangedAction
	{
		public CreateAction() : base("Action.Create") { }

		public override bool Execute(object sender, ActionEventArgs e)
		{
			if ((e != null) && (e.Parameters != null))
			{
				// The 'as' cast yields null for a wrong type, so an unsuitable first parameter
				// leads to false instead of throwing.
				ICreateableManager projectManager = e.Parameters[0] as ICreateableManager;

				if (projectManager != null)
				{
					// Terminate previous create (if it exists).
					if (projectManager.IsCreateMode == true)
					{
						projectManager.EndCreate();
					}
					else
					{
						object cursor = projectManager.Create();
					}

					return (true);
				}
			}

			return (false);
		}
	}
}
