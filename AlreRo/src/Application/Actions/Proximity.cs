/*
 * Binds its action name to an on/off switch over the ShowProximityRange flag of the
 * RangeAlarmOptions component. On reports the flag and Execute inverts it, each fetching the
 * component again per call rather than keeping it.
 */
namespace AlreRo.Application.Actions
{
	using System;
	using AlreRo.Common.Fundamental.Binders;
	using AlreRo.Common.Fundamental.Actions;
	using AlreRo.Common.Interactive.Mapping;
	using AlreRo.Common.Interactive.Managers;
	using AlreRo.Common.Interactive.Options;
	using AlreRo.Common.Fundamental.Foundation;

	/// <summary>
	/// Toggles the proximity range display. A missing options component shows off and makes Execute
	/// return false.
	/// </summary>
	[ActionBinderAttribute("Action.PROXIMITY")]
	public class Proximity : AlreRo.Common.Fundamental.Actions.Action
	{
		public Proximity()
			: base("Action.PROXIMITY")
		{
		}

		public override bool On
		{
			get
			{
				// No cached reference, so each read reflects the component the toolbox currently
				// returns.
				RangeAlarmOptions rao = ComponentToolbox.Lookup<RangeAlarmOptions>();
				if (rao == null)
				{
					return false;
				}
				return rao.ShowProximityRange;
			}
		}

		public override bool Execute(object sender, ActionEventArgs e)
		{
			RangeAlarmOptions rao = ComponentToolbox.Lookup<RangeAlarmOptions>();
			if (rao == null)
			{
				return false;
			}
			// Writes back to the shared option, so On reads the flipped value next time; for
			// example false becomes true.
			rao.ShowProximityRange = !rao.ShowProximityRange;
			return true;
		}
	}
}
