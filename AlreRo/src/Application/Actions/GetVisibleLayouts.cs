/*
 * Collects the names of the layouts marked Visible, in AvailableLayouts order, into a string
 * array. The array is stored as the action's return value for the caller to read.
 */
using System;
using System.Collections;
using AlreRo.Application.Layouts;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;
namespace AlreRo.Application.Actions
{
	[ActionBinder("Action.GetVisibleLayouts")]
	public class GetVisibleLayouts : Common.Fundamental.Actions.Action
	{
		public GetVisibleLayouts()
		{
		}
		public override bool Execute(object sender, ActionEventArgs e)
		{
			LayoutManager layoutManager = ComponentToolbox.GetComponent("LayoutManager") as LayoutManager;
			if (layoutManager != null)
			{
				ArrayList arrayList = new ArrayList();
				LayoutManager.LayoutElement[] availableLayouts = layoutManager.AvailableLayouts;
				foreach (LayoutManager.LayoutElement layoutElement in availableLayouts)
				{
					if (layoutElement.Visible)
					{
						arrayList.Add(layoutElement.Name);
					}
				}
				mReturnValue = (arrayList.ToArray(typeof(string)) as string[]);
			}
			// Returns true even when no LayoutManager component is found; in that case
			// mReturnValue is left as it was.
			return true;
		}
	}
}
