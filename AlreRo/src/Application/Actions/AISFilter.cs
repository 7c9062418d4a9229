/*
 * Binds its action name to an on/off switch over the ShowFilterRange flag of the RangeAlarmOptions
 * component. On reads the flag and Execute inverts it, and both look the component up afresh on
 * each call, so the action itself holds no state.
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
	/// Toggles the AIS filter range display. A missing options component shows off and makes
	/// Execute return false.
	/// </summary>
	[ActionBinderAttribute("Action.AISFILTER")]
	public class AisFilter : AlreRo.Common.Fundamental.Actions.Action
	{
		public AisFilter()
			: base("Action.AISFILTER")
		{
		}

		public override bool On
		{
			get
			{
				// Fetched on every read rather than cached, so the shown state follows whatever
				// component the toolbox returns now.
				RangeAlarmOptions rao = ComponentToolbox.Lookup<RangeAlarmOptions>();
				if (rao == null)
				{
					return false;
				}
				return rao.ShowFilterRange;
			}
		}

		public override bool Execute(object sender, ActionEventArgs e)
		{
			RangeAlarmOptions rao = ComponentToolbox.Lookup<RangeAlarmOptions>();
			if (rao == null)
			{
				return false;
			}
			// Flipping the shared option means the next read of On sees the new value; for example
			// true becomes false.
			rao.ShowFilterRange = !rao.ShowFilterRange;
			return true;
		}
	}
}
