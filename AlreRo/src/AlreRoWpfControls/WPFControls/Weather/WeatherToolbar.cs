using System;
using System.Windows;
using System.Windows.Controls;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Interactive.Objects;
using AlreRo.Common.Modeling.Weather;

namespace AlreRo.AlreRoWpfControls.WPFControls.Weather
{
	/// <summary>
	/// The weather toolbar (Action.ToggleWeatherToolbar): a check box for each loaded GRIB
	/// weather, showing or hiding it on the charts.
	/// </summary>
	public class WeatherToolbar : Window
	{
		#region Fields
		private static WeatherToolbar mInstance;
		private StackPanel mList = new StackPanel();
		#endregion

		private WeatherToolbar()
		{
			Title = "Weather";
			Width = 240;
			SizeToContent = SizeToContent.Height;
			Topmost = true;
			Content = mList;
			// closing hides: the action shows it again
			Closing += delegate (object sender, System.ComponentModel.CancelEventArgs e) { e.Cancel = true; Hide(); };
		}

		public static WeatherToolbar Instance
		{
			get
			{
				if (mInstance == null)
					mInstance = new WeatherToolbar();
				return mInstance;
			}
		}

		/// <summary>Lists the loaded GRIB weather.</summary>
		public void LoadWeatherList()
		{
			mList.Children.Clear();
			GribWeatherManager manager = ComponentToolbox.GetComponent("GribWeatherManager") as GribWeatherManager;
			if (manager == null)
				return;
			for (int i = 0; i < manager.Count; i++)
			{
				GribWeather weather = manager[i];
				CheckBox box = new CheckBox();
				box.Content = weather.Name;
				box.IsChecked = weather.IsVisible;
				box.Click += delegate { weather.IsVisible = box.IsChecked == true; };
				mList.Children.Add(box);
			}
		}

		/// <summary>The list again, after weather was loaded or deleted.</summary>
		public void UpdateWeatherList()
		{
			LoadWeatherList();
		}
	}
}
