/*
 * Clears the whole selection on Escape through the object manager. The DeselectAll result is
 * ignored, and Execute always reports success.
 */
namespace AlreRo.Application.Actions
{
	using System;
	using AlreRo.Common.Fundamental.Binders;
	using AlreRo.Common.Fundamental.Actions;
	using AlreRo.Common.Interactive.Mapping;
	using System.Windows.Forms;
	using AlreRo.Common.Fundamental.Foundation;

	[ActionBinderAttribute("Action.SelectNone")]
	public class SelectNone : EditAction
	{
		public SelectNone()
			: base("Action.SelectNone")
		{
			Keys = Keys.Escape;
		}

		public override bool Execute(object sender, ActionEventArgs e)
		{
			bool b = ComponentToolbox.Lookup<ViewManager>().ObjectManager.DeselectAll();
			return true;
		}

	}
}
