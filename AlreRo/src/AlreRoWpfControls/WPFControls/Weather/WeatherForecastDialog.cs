using System;
using System.Windows;
using System.Windows.Controls;
using AlreRo.Common.Modeling.Weather;

namespace AlreRo.AlreRoWpfControls.WPFControls.Weather
{
	/// <summary>
	/// The forecast at a position of a loaded GRIB weather (Action.DisplayWeatherDetails): the
	/// weather file, its forecasts and the position; nothing to show without details.
	/// </summary>
	public class WeatherForecastDialog : Window
	{
		public WeatherForecastDialog(GribWeatherDetailObject details)
		{
			Title = "Weather Forecast";
			Width = 320;
			SizeToContent = SizeToContent.Height;
			TextBlock text = new TextBlock();
			text.Margin = new Thickness(8);
			if (details == null || details.Weather == null)
				text.Text = "No weather details.";
			else
				text.Text = details.Weather.Name + "\n" + details.Weather.FileName + "\nForecasts: " + details.Weather.Messages +
					(details.Position != null ? "\nPosition: " + details.Position : "");
			Content = text;
		}
	}
}
