/*
 * Mirror of the next-layout action on Alt+comma: it asks the active layout window for its previous
 * layout and passes back that result. It returns false when the LayoutManager component or an
 * active window is missing.
 */
using System;
using System.Windows.Forms;
using AlreRo.Application.Layouts;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;
namespace AlreRo.Application.Actions
{
	[ActionBinder("Action.PrevLayout")]
	public class PrevLayout : Common.Fundamental.Actions.Action
	{
		public PrevLayout() : base("Action.PrevLayout")
		{
			base.Shortcut = (System.Windows.Forms.Shortcut)(System.Windows.Forms.Keys.Oemcomma | System.Windows.Forms.Keys.Alt);
		}
		public override bool Execute(object sender, ActionEventArgs e)
		{
			LayoutManager layoutManager = ComponentToolbox.GetComponent("LayoutManager") as LayoutManager;
			if (layoutManager == null || layoutManager.Active == null)
			{
				return false;
			}
			return layoutManager.Active.PreviousLayout();
		}
	}
}
