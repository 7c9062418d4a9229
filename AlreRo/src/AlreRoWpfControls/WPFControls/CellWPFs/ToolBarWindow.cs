using System;
using System.ComponentModel;

namespace AlreRo.AlreRoWpfControls.WPFControls.CellWPFs
{
	/// <summary>
	/// The window the layout's toolbar form is customized in (Action.ShowCustomizeToolbarWindow):
	/// one window kept for every call, so closing it only hides it.
	/// </summary>
	public class ToolBarWindow : PropertyDisplayWindow
	{
		protected override void OnClosing(CancelEventArgs e)
		{
			base.OnClosing(e);
			e.Cancel = true;
			Hide();
		}
	}
}
