/*
 * Shows a WPF window hosting HiddenSettingsUserControl on Ctrl+Shift+H, but only for three fixed
 * product serial numbers. The window is built once, reparented and shown, and then kept. Closing
 * it is turned into hiding, so later runs call Show on the same instance and the control keeps its
 * state.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.AlreRoWpfControls.UtilityClasses;
namespace AlreRo.Application.Actions
{
	[ActionBinder("Action.HiddenSettings")]
	public class HiddenSettingsWindow : Common.Fundamental.Actions.Action
	{
		private System.Windows.Window mHiddenSettingsWindow;
		public HiddenSettingsWindow() : base("Action.HiddenSettings")
		{
			base.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftH;
		}
		public override bool Execute(object sender, ActionEventArgs e)
		{
			// Any other serial number makes the action do nothing and report false.
			if (ProductInfo.SerialNumber != "<SERIAL-NUMBER-1>" && ProductInfo.SerialNumber != "<SERIAL-NUMBER-2>" && ProductInfo.SerialNumber != "<SERIAL-NUMBER-3>")
			{
				return false;
			}
			if (mHiddenSettingsWindow == null)
			{
				mHiddenSettingsWindow = new System.Windows.Window();
				mHiddenSettingsWindow.Width = 500.0;
				mHiddenSettingsWindow.Height = 300.0;
				mHiddenSettingsWindow.Content = new HiddenSettingsUserControl();
				mHiddenSettingsWindow.Title = "Hidden Settings";
				WPFGlobals.ReparentAndShowWindow(mHiddenSettingsWindow);
				mHiddenSettingsWindow.Closing += this.HiddenSettingsWindow_Closing;
			}
			else
			{
				mHiddenSettingsWindow.Show();
			}
			return true;
		}
		private void HiddenSettingsWindow_Closing(object sender, CancelEventArgs e)
		{
			// Cancelling the close keeps the window object alive. Hiding it instead lets Execute
			// bring it back with Show rather than building a new one.
			e.Cancel = true;
			mHiddenSettingsWindow.Hide();
		}
	}
}
