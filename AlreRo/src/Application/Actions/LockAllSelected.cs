/*
 * Locks the selected map objects through the object manager's shared lock setter, the same one
 * UnlockAllSelected calls with false.
 */
namespace AlreRo.Application.Actions
{
	using System;
	using AlreRo.Common.Fundamental.Binders;
	using AlreRo.Common.Fundamental.Actions;
	using AlreRo.Common.Interactive.Mapping;
	using AlreRo.Common.Fundamental.Foundation;

	[ActionBinderAttribute("Action.LockAllSelected")]
	public class LockAllSelected : EditAction
	{
		public LockAllSelected()
			: base("Action.LockAllSelected")
		{
		}

		public override bool Execute(object sender, ActionEventArgs e)
		{
			AlreRo.Common.Interactive.Managers.ObjectManager om = ComponentToolbox.Lookup<ViewManager>().ObjectManager;
			om.SetLockState_SelectedObjects(true);

			return true;
		}

		public override bool Enabled
		{
			get
			{
				// Enabled only while some selected object is still unlocked, so the action turns
				// off once the whole selection is locked.
				if (ComponentToolbox.Lookup<ViewManager>().ObjectManager.SelectedCount > 0)
					return ComponentToolbox.Lookup<ViewManager>().ObjectManager.AtLeastOneUnlockedSelectedObject;
				return false;
			}
		}
	}
}
