/*
 * Closes the form of the active layout window. The action is enabled only while more than one
 * window is open, so the last window can't be closed through it. It listens to the static
 * LayoutController Loaded and Closed events and raises a property change on each, so bound UI
 * re-reads Enabled whenever the window count may have changed.
 */
using System;
using AlreRo.Application.Layouts;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
namespace AlreRo.Application.Actions
{
	[ActionBinder("Action.CLOSEWINDOW")]
	public class CloseWindow : Common.Fundamental.Actions.Action
	{
		public override bool Enabled
		{
			get
			{
				return LayoutManager.ActiveLayoutManager.WindowCount > 1;
			}
		}
		public CloseWindow() : base("Action.CLOSEWINDOW")
		{
			LayoutController.Loaded += this.LayoutController_Loaded;
			LayoutController.Closed += this.LayoutController_Closed;
		}
		~CloseWindow()
		{
			LayoutController.Loaded -= this.LayoutController_Loaded;
			LayoutController.Closed -= this.LayoutController_Closed;
		}
		public override bool Execute(object sender, ActionEventArgs e)
		{
			LayoutController active = LayoutManager.ActiveLayoutManager.Active;
			if (active != null)
			{
				active.Form.Close();
				return true;
			}
			// With no active layout controller nothing is closed, and the action reports false.
			return false;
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
