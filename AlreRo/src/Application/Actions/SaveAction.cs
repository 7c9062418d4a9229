/*
 * On Ctrl+S, asks the Operative component to save and passes a string naming this caller. It sets
 * Keys rather than Shortcut and always reports true.
 */
using System;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;
namespace AlreRo.Application.Actions
{
	[ActionBinder("Action.Keys.Save")]
	public class SaveAction : Common.Fundamental.Actions.Action
	{
		public SaveAction() : base("Action.Keys.Save")
		{
			base.Keys = (System.Windows.Forms.Keys.S | System.Windows.Forms.Keys.Control);
		}
		public override bool Execute(object sender, ActionEventArgs e)
		{
			((Operative)ComponentToolbox.GetComponent("Operative")).Save("SaveAction.Execute");
			return true;
		}
	}
}
