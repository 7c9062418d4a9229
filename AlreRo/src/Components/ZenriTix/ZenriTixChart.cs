using System;
using System.Windows.Forms;
using AlreRo.Common.Modeling.Mapping.View;

namespace AlreRo.Components.ZenriTix
{
	/// <summary>The ZenriTix cartridge charts as one NavManager object (shown by ZenriTixCartridgeDisplay).</summary>
	public class ZenriTixChart
	{
	}

	/// <summary>
	/// The NavManager's panel for the ZenriTix cartridge charts: the chart engine draws them in
	/// the view; the panel tells where the view is.
	/// </summary>
	public class ZenriTixCartridgeDisplay : UserControl
	{
		public ZenriTixCartridgeDisplay(IMapView view)
		{
			Label label = new Label();
			label.Dock = DockStyle.Fill;
			label.Text = "ZenriTix cartridge charts are shown in the chart view" +
				(view != null && view.ViewState != null ? " (centre " + view.ViewState.CenterCoordinate + ")." : ".");
			Controls.Add(label);
		}
	}
}
