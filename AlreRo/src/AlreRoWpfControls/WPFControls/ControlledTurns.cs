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
	/// The controlled turn settings (Action.ShowControlledTurnSettings): the new heading and the
	/// rate of turn (°/min) of a planned turn, and, from the vessel's heading (the course without
	/// one) and speed, the side and amount of the turn, its time and its radius in the program's
	/// units. CteblWindow is the window open; ClearControlledTurn forgets the turn.
	/// </summary>
	public class ControlledTurns : Window
	{
		#region Data Area
		private static ControlledTurns mCteblWindow;
		private static double mNewHeading = double.NaN;
		private static double mTurnRate = double.NaN;
		private TextBox mHeadingBox = new TextBox();
		private TextBox mRateBox = new TextBox();
		private TextBlock mResult = new TextBlock();
		private DispatcherTimer mTimer = new DispatcherTimer();
		#endregion

		public ControlledTurns()
		{
			mCteblWindow = this;
			Title = "Controlled Turn";
			Width = 300;
			SizeToContent = SizeToContent.Height;
			ResizeMode = ResizeMode.NoResize;
			StackPanel panel = new StackPanel();
			AddField(panel, "New heading (°):", mHeadingBox, mNewHeading);
			AddField(panel, "Rate of turn (°/min):", mRateBox, mTurnRate);
			mHeadingBox.TextChanged += delegate { UpdateTurn(); };
			mRateBox.TextChanged += delegate { UpdateTurn(); };
			mResult.Margin = new Thickness(8);
			panel.Children.Add(mResult);
			Content = panel;

			UpdateTurn();
			mTimer.Interval = TimeSpan.FromSeconds(1);
			mTimer.Tick += delegate { UpdateTurn(); };
			mTimer.Start();
			Closed += delegate
			{
				mTimer.Stop();
				if (mCteblWindow == this)
					mCteblWindow = null;
			};
		}

		#region Properties
		/// <summary>The settings window open, if any.</summary>
		public static ControlledTurns CteblWindow
		{
			get { return mCteblWindow; }
			set { mCteblWindow = value; }
		}
		#endregion

		#region Methods
		/// <summary>Forgets the planned turn.</summary>
		public static void ClearControlledTurn()
		{
			mNewHeading = double.NaN;
			mTurnRate = double.NaN;
		}

		/// <summary>
		/// The turn from the heading to the new heading (degrees, + to starboard, the shorter side),
		/// its time at the rate (°/min) and its radius at the speed (m/s: speed over angular speed).
		/// </summary>
		public static void GetTurn(double heading, double newHeading, double rate, double speed, out double turn, out TimeSpan time, out Length radius)
		{
			turn = ((newHeading - heading) % 360 + 540) % 360 - 180;
			time = TimeSpan.FromMinutes(Math.Abs(turn) / rate);
			radius = new Length.Meter(speed / (rate * Math.PI / 180 / 60));
		}

		private void AddField(StackPanel panel, string label, TextBox box, double value)
		{
			TextBlock text = new TextBlock();
			text.Text = label;
			text.Margin = new Thickness(8, 8, 8, 0);
			box.Margin = new Thickness(8, 2, 8, 0);
			box.Text = double.IsNaN(value) ? "" : value.ToString(CultureInfo.CurrentCulture);
			panel.Children.Add(text);
			panel.Children.Add(box);
		}

		private void UpdateTurn()
		{
			double heading, rate;
			mNewHeading = double.TryParse(mHeadingBox.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out heading) ? heading : double.NaN;
			mTurnRate = double.TryParse(mRateBox.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out rate) && rate > 0 ? rate : double.NaN;
			NavigationControllerManager navigation = ComponentToolbox.GetComponent("NavigationControllerManager") as NavigationControllerManager;
			Step step = navigation == null ? null : navigation.CurrentStep;
			Angle now = navigation == null ? null : navigation.Heading ?? (step == null ? null : step.TrueCourse);
			if (double.IsNaN(mNewHeading) || double.IsNaN(mTurnRate) || now == null || step == null || step.Speed == null)
			{
				mResult.Text = "Enter the new heading and a rate of turn; the turn needs the vessel's heading and speed.";
				return;
			}
			UnitSystem units = ComponentToolbox.GetComponent("UnitSystem") as UnitSystem ?? new UnitSystem();
			double turn;
			TimeSpan time;
			Length radius;
			GetTurn(now.ToDegree(), mNewHeading, mTurnRate, step.Speed.BaseValue, out turn, out time, out radius);
			mResult.Text = "Turn: " + Math.Abs(turn).ToString("0") + "° to " + (turn >= 0 ? "starboard" : "port") +
				"\r\nTime: " + time.ToString("hh\\:mm\\:ss") + "\r\nRadius: " + units.FormatObject(radius);
		}
		#endregion
	}
}
