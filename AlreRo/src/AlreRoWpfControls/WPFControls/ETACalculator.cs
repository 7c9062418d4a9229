using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Interactive.Navigation;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.AlreRoWpfControls.WPFControls
{
	/// <summary>
	/// The ETA calculator of a waypoint (Action.ETACalculator): the distance from the vessel to the
	/// waypoint (along the route when it is ahead on the route being navigated) and, at the speed
	/// entered in the program's speed unit (the speed over ground to start with), the time to go
	/// and the time of arrival. Read again every second while open.
	/// </summary>
	public class ETACalculator : Window
	{
		#region Data Area
		private Waypoint mWaypoint;
		private TextBox mSpeedBox;
		private TextBlock mResult;
		private DispatcherTimer mTimer = new DispatcherTimer();
		#endregion

		public ETACalculator(Waypoint waypoint)
		{
			mWaypoint = waypoint;
			Title = "ETA Calculator";
			Width = 320;
			SizeToContent = SizeToContent.Height;
			ResizeMode = ResizeMode.NoResize;
			WindowStartupLocation = WindowStartupLocation.CenterOwner;

			NavigationControllerManager navigation = ComponentToolbox.GetComponent("NavigationControllerManager") as NavigationControllerManager;
			Speed sog = navigation != null && navigation.CurrentStep != null ? navigation.CurrentStep.Speed : null;
			Measure unit = new Speed.MeterPerSecond(1).GetOptimal();

			TextBlock speedLabel = new TextBlock();
			speedLabel.Text = "Speed (" + unit.Abbreviation + "):";
			speedLabel.Margin = new Thickness(8, 8, 8, 0);
			mSpeedBox = new TextBox();
			mSpeedBox.Margin = new Thickness(8);
			mSpeedBox.Text = sog == null ? "0" : sog.GetOptimal().Value.ToString("0.#", CultureInfo.CurrentCulture);
			mSpeedBox.TextChanged += delegate { UpdateResult(); };
			mResult = new TextBlock();
			mResult.Margin = new Thickness(8);

			StackPanel panel = new StackPanel();
			panel.Children.Add(speedLabel);
			panel.Children.Add(mSpeedBox);
			panel.Children.Add(mResult);
			Content = panel;

			UpdateResult();
			mTimer.Interval = TimeSpan.FromSeconds(1);
			mTimer.Tick += delegate { UpdateResult(); };
			mTimer.Start();
			Closed += delegate { mTimer.Stop(); };
		}

		#region Methods
		/// <summary>
		/// The distance from the position to the waypoint: along the route from the active leg
		/// when the waypoint is on the active route at or after that leg, else straight.
		/// </summary>
		public static Length DistanceTo(Waypoint waypoint, Coordinate position, object activeRoute, int activeLeg)
		{
			ProjectedShape route = waypoint.ParentShape;
			int index = route == null ? -1 : route.IndexOf(waypoint);
			if (route == null || route != activeRoute || index < Math.Max(0, activeLeg))
				return position.TrueDistanceTo(waypoint);
			double metres = 0;
			Coordinate from = position;
			for (int i = Math.Max(0, activeLeg); i <= index; i++)
			{
				metres += from.TrueDistanceTo(route[i]).BaseValue;
				from = route[i];
			}
			return new Length.Meter(metres);
		}

		/// <summary>The time to cover the distance at the speed; null when standing still.</summary>
		public static TimeSpan? TimeToGo(Length distance, Speed speed)
		{
			if (speed == null || speed.BaseValue <= 0)
				return null;
			return TimeSpan.FromSeconds(distance.BaseValue / speed.BaseValue);
		}

		private void UpdateResult()
		{
			NavigationControllerManager navigation = ComponentToolbox.GetComponent("NavigationControllerManager") as NavigationControllerManager;
			UnitSystem units = ComponentToolbox.GetComponent("UnitSystem") as UnitSystem ?? new UnitSystem();
			if (navigation == null || !navigation.ValidPosition)
			{
				mResult.Text = "No vessel position.";
				return;
			}
			Length distance = DistanceTo(mWaypoint, navigation.Position, navigation.ActiveRoute, navigation.ActiveLeg);
			double value;
			Speed speed = null;
			if (double.TryParse(mSpeedBox.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out value))
				speed = new Speed.MeterPerSecond(value / new Speed.MeterPerSecond(1).GetOptimal().Value);
			TimeSpan? toGo = TimeToGo(distance, speed);
			mResult.Text = "Distance: " + units.FormatObject(distance) + "\r\n" + (toGo.HasValue ?
				"Time to go: " + ((int)toGo.Value.TotalHours).ToString() + toGo.Value.ToString("\\:mm\\:ss") + "\r\nETA: " + units.FormatDateTime(DateTime.Now + toGo.Value) :
				"Enter a speed above zero.");
		}
		#endregion
	}
}
