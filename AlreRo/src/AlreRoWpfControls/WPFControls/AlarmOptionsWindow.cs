using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using AlreRo.Common.Components.AutoDisplay;
using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.AlreRoWpfControls.WPFControls
{
	/// <summary>
	/// The alarm manager (Action.ShowOptions.AlarmsRanges): the range alarm options registered as
	/// "RangeAlarmOptions" (which alarms are on, their radii, distances and times, the ranges
	/// drawn), edited in place; a change takes effect at once.
	/// </summary>
	public class AlarmOptionsWindow : Window
	{
		public AlarmOptionsWindow()
		{
			Title = "Alarm Manager";
			Width = 480;
			Height = 560;
			WindowStartupLocation = WindowStartupLocation.CenterScreen;

			PropertyControlsDisplay controls = new PropertyControlsDisplay(ComponentToolbox.GetComponent("RangeAlarmOptions"));
			controls.GenerateControls(true);
			WindowsFormsHost host = new WindowsFormsHost();
			host.Child = controls;

			Button close = new Button();
			close.Content = "Close";
			close.IsCancel = true;
			close.Width = 75;
			close.Margin = new Thickness(8);
			close.HorizontalAlignment = HorizontalAlignment.Right;
			close.Click += delegate { controls.WriteValues(); Close(); };
			DockPanel.SetDock(close, Dock.Bottom);

			DockPanel panel = new DockPanel();
			panel.Children.Add(close);
			panel.Children.Add(host);
			Content = panel;
		}
	}
}
