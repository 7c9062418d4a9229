/*
 * Selects every object in the focused view on Ctrl+A. The action is enabled only while that view
 * still has something left to select.
 */
namespace AlreRo.Application.Actions
{
	using System;
	using System.Collections;
	using AlreRo.Common.Fundamental.Binders;
	using AlreRo.Common.Fundamental.Actions;
	using AlreRo.Common.Interactive.Mapping;
	using AlreRo.Common.Modeling.Managers;
	using AlreRo.Common.Modeling.Mapping.View;
	using System.Windows.Forms;
	using AlreRo.Common.Fundamental.Foundation;

	[ActionBinderAttribute("Action.SelectAll")]
	public class SelectAll : EditAction
	{
		public SelectAll()
			: base("Action.SelectAll")
		{
			Shortcut = Shortcut.CtrlA;
		}

		public override bool Execute(object sender, ActionEventArgs e)
		{
			ComponentToolbox.Lookup<ViewManager>().ObjectManager.SelectAll(ActionHelpers.FocusedView);
			return true;
		}

		public override bool Enabled
		{
			get
			{
				// Returns true at the first selectable object that is not selected. A null list, a
				// view whose selectable objects are all selected, or one with no selectable
				// objects gives false.
				ArrayList viewObjects = ComponentToolbox.Lookup<ViewManager>().ObjectManager.GetObjectsInView(ActionHelpers.FocusedView.ViewState);
				if (viewObjects == null)
					return false;

				for (Int32 i = 0; i < viewObjects.Count; i++)
				{
					ISelectable isel = viewObjects[i] as ISelectable;
					if (isel != null)
					{
						if (isel.IsSelected == false)
						{
							return true;
						}
					}
				}
				return false;
			}
		}
	}
}
