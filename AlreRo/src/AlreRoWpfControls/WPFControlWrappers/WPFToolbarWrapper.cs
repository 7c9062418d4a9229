using System;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Products.MapCruiser.Application.ToolbarPanel;

namespace AlreRo.AlreRoWpfControls.WPFControlWrappers
{
	/// <summary>
	/// The strip at the top of a main window that holds the main toolbar (registered as
	/// "MainToolbar"). The window sets its height to show or collapse the toolbar; the window that
	/// was activated last holds the toolbar; when a layout's toolbar cell (0 high) of the same
	/// window takes it, it comes back here.
	/// </summary>
	public class WPFToolbarWrapper : Panel
	{
		public WPFToolbarWrapper()
		{
			TakeToolbar();
		}

		/// <summary>The main toolbar, whose order the profile saves and loads.</summary>
		public static BCToolbar ToolBarInstance
		{
			get { return ComponentToolbox.GetComponent("MainToolbar") as BCToolbar; }
		}

		private void TakeToolbar()
		{
			BCToolbar toolbar = ToolBarInstance;
			if (toolbar == null || toolbar.Parent == this)
				return;
			toolbar.Dock = DockStyle.Fill;
			Controls.Add(toolbar);
		}

		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);
			Form form = FindForm();
			if (form != null)
				form.Activated += delegate { TakeToolbar(); };
		}

		protected override void OnControlRemoved(ControlEventArgs e)
		{
			base.OnControlRemoved(e);
			if (IsHandleCreated)
				BeginInvoke(new MethodInvoker(delegate
				{
					Form form = FindForm();
					if (!IsDisposed && form != null && e.Control.FindForm() == form)
						TakeToolbar();
				}));
		}
	}
}
