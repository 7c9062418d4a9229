/*
 * Opens another window on Ctrl+N while the window count is below MaxNumberOfWindows. It hooks the
 * static LayoutController Loaded and Closed events and raises a property change on each, so
 * Enabled is re-read whenever a window opens or closes.
 */
using System.Windows.Forms;
using AlreRo.Application.Layouts;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
namespace AlreRo.Application.Actions
{
	[ActionBinder("Action.NEWWINDOW")]
	public class NewWindow : Common.Fundamental.Actions.Action
	{
		public override bool Enabled
		{
			get
			{
				return LayoutManager.ActiveLayoutManager.WindowCount < LayoutManager.ActiveLayoutManager.MaxNumberOfWindows;
			}
		}
		public NewWindow() : base("Action.NEWWINDOW")
		{
			LayoutController.Loaded += this.LayoutController_Loaded;
			LayoutController.Closed += this.LayoutController_Closed;
			base.Shortcut = Shortcut.CtrlN;
		}
		/// <summary>Opens another window on the active LayoutManager; false when none opened.</summary>
		public override bool Execute(object sender, ActionEventArgs e)
		{
			return LayoutManager.ActiveLayoutManager.NewWindow() != null;
		}
		private void LayoutController_Loaded(LayoutController sender)
		{
			base.OnPropertyChanged();
		}
		private void LayoutController_Closed(LayoutController sender)
		{
			base.OnPropertyChanged();
		}
	}
}
