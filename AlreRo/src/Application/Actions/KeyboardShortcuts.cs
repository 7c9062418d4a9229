/*
 * Shows the keyboard shortcuts display on Ctrl+K. Constructing KeyboardShortcutsDisplay is the
 * whole action, and any exception from that constructor turns into a false result.
 */
using System;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
namespace AlreRo.Application.Actions
{
	[ActionBinder("Action.ShortcutKeys.Show")]
	public class KeyboardShortcuts : Common.Fundamental.Actions.Action
	{
		public KeyboardShortcuts() : base("Action.ShortcutKeys.Show")
		{
			base.Shortcut = Shortcut.CtrlK;
		}
		public override bool Execute(object sender, ActionEventArgs e)
		{
			try
			{
				KeyboardShortcutsDisplay keyboardShortcutsDisplay = new KeyboardShortcutsDisplay();
			}
			catch (Exception)
			{
				return false;
			}
			return true;
		}
	}
}
