using System;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using AlreRo.Components.Widgets;

namespace AlreRo.AlreRoWpfControls.WPFControls
{
	/// <summary>
	/// The ETA manager: the ETA list (Components.Widgets.ETADisplay, the waypoints ahead on the
	/// route being navigated with their distances and times of arrival) as a WPF control, hosted
	/// by ETAManagerWrapper in a layout or shown in a window of its own.
	/// </summary>
	public class ETAManager : UserControl
	{
		public ETAManager()
		{
			WindowsFormsHost host = new WindowsFormsHost();
			host.Child = new ETADisplay();
			Content = host;
		}
	}
}
