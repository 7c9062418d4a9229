/*
 * Closes every window through the active layout manager's CloseAll and always reports true,
 * whatever CloseAll does.
 */
using System.Windows.Forms;
using AlreRo.Application.Layouts;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;
namespace AlreRo.Application.Actions
{
	[ActionBinder("Action.ExitApplication")]
	public class ExitApplication : Common.Fundamental.Actions.Action
	{
		public ExitApplication() : base("Action.ExitApplication")
		{
		}
		public override bool Execute(object sender, ActionEventArgs e)
		{
			LayoutManager.ActiveLayoutManager.CloseAll();
			return true;
		}
	}
}
