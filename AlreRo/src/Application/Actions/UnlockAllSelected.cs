/*
 * Unlocks the selected map objects through the object manager's lock setter. Enabled requires at
 * least one locked object in the selection. It also turns the action off when every selected
 * object is a cloud-admin ProjectedShape that CheckForAdminReadOnly reports as read-only.
 */
namespace AlreRo.Application.Actions
{
	using System;
	using System.Collections;
	using AlreRo.Common.Fundamental.Binders;
	using AlreRo.Common.Fundamental.Actions;
	using AlreRo.Common.Interactive.Mapping;
	using AlreRo.Common.Modeling.Orienteering;
	using AlreRo.Common.Interactive.Managers;
	using AlreRo.Common.Fundamental.Foundation;

	[ActionBinderAttribute("Action.UnlockAllSelected")]
	public class UnlockAllSelected : EditAction
	{
		public UnlockAllSelected()
			: base("Action.UnlockAllSelected")
		{
		}

		public override bool Execute(object sender, ActionEventArgs e)
		{
			ObjectManager om = ComponentToolbox.Lookup<ViewManager>().ObjectManager;
			om.SetLockState_SelectedObjects(false);
			return true;
		}

		public override bool Enabled
		{
			get
			{
				ObjectManager om = ComponentToolbox.Lookup<ViewManager>().ObjectManager;
				bool bRetVal = om.SelectedCount > 0 && om.AtLeastOneLockedSelectedObject;
				bool onfulloverlap_core = false;
				ArrayList aList = om.SelectedObjects;

				// Starts true and drops to false at the first selected object that is not such a
				// read-only cloud-admin shape. An empty selection leaves it true, but bRetVal is
				// already false in that case.
				onfulloverlap_core = true;
				foreach (Object o in aList)
				{
					ProjectedShape ps = o as ProjectedShape;
					if (ps == null || ps.IsCloudAdmin == false || (ps.IsCloudAdmin && ProjectedShape.CheckForAdminReadOnly(ps) == false))
					{
						onfulloverlap_core = false;
						break;
					}
				}

				bRetVal = bRetVal && onfulloverlap_core == false;
				return bRetVal;
			}
		}
	} // UnlockAllSelected
}
