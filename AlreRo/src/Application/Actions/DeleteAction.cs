/*
 * Deletes the current map selection through the view manager's object manager. The lock test that
 * drives Enabled also guards Execute.
 */
namespace AlreRo.Application.Actions
{
	using System;
	using AlreRo.Common.Fundamental.Binders;
	using AlreRo.Common.Fundamental.Actions;
	using AlreRo.Common.Interactive.Mapping;
	using AlreRo.Common.Modeling.Managers;
	using System.Windows.Forms;
	using AlreRo.Common;
	using AlreRo.Common.Fundamental.Foundation;

	[ActionBinderAttribute("Action.Delete")]
	public class DeleteAction : EditAction
	{
		public DeleteAction()
			: base("Action.Delete")
		{
			Shortcut = Shortcut.Del;

		}

		public override bool Execute(object sender, ActionEventArgs e)
		{
			// Enabled is checked again here, so a selection made only of locked objects is never
			// passed to DeleteSelectedObjects. The delete result is not used, and Execute reports
			// true either way.
			if (Enabled)
			{
				bool status = ComponentToolbox.Lookup<ViewManager>().ObjectManager.DeleteSelectedObjects();
			}
			else if (ComponentToolbox.Lookup<ViewManager>().ObjectManager.SelectedCount > 0)
			{
				// Tell user they must unlock the objects
				MessageBox.Show("Can't delete locked objects!\r\nUnlock objects first to delete.");
			}

			return true;
		}

		public override bool Enabled
		{
			get
			{
				// False when nothing is selected; otherwise true if any one selected object is
				// unlocked, so one unlocked object among four selected is enough to enable the
				// action.
				if (ComponentToolbox.Lookup<ViewManager>().ObjectManager.SelectedCount > 0)
					return ComponentToolbox.Lookup<ViewManager>().ObjectManager.AtLeastOneUnlockedSelectedObject;
				return false;
			}
		}
	}
}
