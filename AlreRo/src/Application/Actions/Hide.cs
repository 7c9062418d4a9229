/*
 * Hides the current map selection through the object manager. The action is offered only when
 * something is selected and at least one selected object is unlocked.
 */
namespace AlreRo.Application.Actions
{
	using System;
	using AlreRo.Common.Fundamental.Binders;
	using AlreRo.Common.Fundamental.Actions;
	using AlreRo.Common.Interactive.Mapping;
	using AlreRo.Common.Interactive.Managers;
	using AlreRo.Common.Modeling.Managers;
	using AlreRo.Common.Modeling.Mapping.View;
	using AlreRo.Common.Fundamental.Utility;
	using AlreRo.Common.Fundamental.Foundation;

	[ActionBinderAttribute("Action.Hide")]
	public class Hide : EditAction
	{
		public Hide()
			: base("Action.Hide")
		{
		}

		public override bool Execute(object sender, ActionEventArgs e)
		{
			// Unlike DeleteAction, Execute does not re-check Enabled before hiding.
			ComponentToolbox.Lookup<ViewManager>().ObjectManager.HideSelectedObjects();
			return true;
		}

		public override bool Enabled
		{
			get
			{
				if (ComponentToolbox.Lookup<ViewManager>().ObjectManager.SelectedCount > 0)
					return ComponentToolbox.Lookup<ViewManager>().ObjectManager.AtLeastOneUnlockedSelectedObject;
				return false;
			}
		}
	}
}
