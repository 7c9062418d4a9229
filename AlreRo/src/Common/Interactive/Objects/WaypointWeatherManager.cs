using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Objects
{
	/// <summary>
	/// The small weather windows beside the waypoints and marks on the chart
	/// (Action.DrawWaypointWeather; registered as "WaypointWeatherManager" with the weather
	/// module): one window for each waypoint or mark, showing the forecast at its ETA.
	/// </summary>
	public class WaypointWeatherManager
	{
		#region Types
		private class WeatherWindow : Form
		{
			private PictureBox mPicture = new PictureBox();
			private Label mText = new Label();

			public WeatherWindow()
			{
				FormBorderStyle = FormBorderStyle.FixedToolWindow;
				ShowInTaskbar = false;
				StartPosition = FormStartPosition.Manual;
				ClientSize = new Size(180, 84);
				mPicture.SetBounds(2, 2, 48, 48);
				mPicture.SizeMode = PictureBoxSizeMode.Zoom;
				mText.SetBounds(54, 2, 124, 80);
				Controls.Add(mPicture);
				Controls.Add(mText);
			}

			public void Show(string title, string eta, Bitmap image, string temperature, string precip, string pressure, string wind, Point position)
			{
				Text = title;
				mPicture.Image = image;
				mText.Text = "ETA: " + eta + "\r\nTemperature: " + temperature + "\r\nPrecipitation: " + precip +
					"\r\nPressure: " + pressure + "\r\nWind: " + wind;
				Location = position;
				Show();
			}
		}
		#endregion

		#region Fields
		/// <summary>The open windows by their waypoint or mark.</summary>
		private Hashtable mWindows = new Hashtable();
		#endregion

		#region Methods
		/// <summary>Shows the weather at the waypoint's ETA in its window at the screen position.</summary>
		public void DisplayWaypoint(string eta, Bitmap image, string temperature, string precip, string pressure, string wind, Point position, Waypoint waypoint)
		{
			string title = waypoint.ParentShape != null ? waypoint.ParentShape.Name + " " + (waypoint.ParentShape.IndexOf(waypoint) + 1) : "Waypoint";
			Window(waypoint).Show(title, eta, image, temperature, precip, pressure, wind, position);
		}

		/// <summary>Shows the weather at the mark's ETA in its window at the screen position.</summary>
		public void DisplayMarker(string eta, Bitmap image, string temperature, string precip, string pressure, string wind, Point position, Marker marker)
		{
			Window(marker).Show(marker.Name, eta, image, temperature, precip, pressure, wind, position);
		}

		/// <summary>Closes every weather window (the waypoint weather icons were turned off).</summary>
		public void CloseWaypointWeatherWindows()
		{
			foreach (WeatherWindow window in mWindows.Values)
				window.Close();
			mWindows.Clear();
		}

		private WeatherWindow Window(object target)
		{
			WeatherWindow window = mWindows[target] as WeatherWindow;
			if (window == null || window.IsDisposed)
			{
				window = new WeatherWindow();
				mWindows[target] = window;
			}
			return window;
		}
		#endregion
	}
}
