using System;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Interactive.Objects;
using Action = AlreRo.Common.Fundamental.Actions.Action;

namespace AlreRo.Application.Actions
{
	/// <summary>
	/// The weather shortcut (Operative's key list, weather module only): shows the next loaded
	/// GRIB weather on the charts and hides the others, in the order they were loaded (the first
	/// when none, several or the last one was shown).
	/// </summary>
	[ActionBinder("Action.SwitchGribWeather")]
	public class SwitchGribWeather : Action
	{
		public SwitchGribWeather()
			: base("Action.SwitchGribWeather")
		{
		}

		public override bool Execute(object sender, ActionEventArgs e)
		{
			GribWeatherManager manager = ComponentToolbox.GetComponent("GribWeatherManager") as GribWeatherManager;
			if (manager == null || manager.Count == 0)
				return false;
			int shown = -1, visible = 0;
			for (int i = 0; i < manager.Count; i++)
				if (manager[i].IsVisible && visible++ == 0)
					shown = i;
			if (visible != 1)
				shown = -1;
			for (int i = 0; i < manager.Count; i++)
				manager[i].IsVisible = i == (shown + 1) % manager.Count;
			return true;
		}
	}
}
