/*
 * Asks the GPS manager to request objects of given types from the device. The types come from the
 * event parameters or default to routes, markers and trajectories; parameters that are not Type
 * instances are skipped.
 */
namespace AlreRo.Application.Actions
{
	using System;
	using AlreRo.Common.Fundamental.Actions;
	using AlreRo.Common.Fundamental.Binders;
	using AlreRo.Common.Interactive.GPS;
	using AlreRo.Common.Modeling.Orienteering;
	using AlreRo.Common.Fundamental.Foundation;

	[ActionBinderAttribute("Action.ReceiveFromGPS")]
	public class ReceiveFromGPS : AlreRo.Common.Fundamental.Actions.Action
	{
		public ReceiveFromGPS()
			: base("Action.ReceiveFromGPS")
		{
		}

		public override bool Execute(object sender, ActionEventArgs e)
		{
			GPSManager gpsMgr = ComponentToolbox.Lookup<GPSManager>();

			object[] args = null;
			if (e != null)
			{
				if (e.Parameters != null)
				{
					if (e.Parameters.Length > 0)
					{
						args = e.Parameters;
					}
				}
			}

			if (args == null)
			{
				// Default used when no parameters were given, so a plain menu invocation requests
				// all three kinds.
				args = new object[] { typeof(Route), typeof(Marker), typeof(Trajectory) };
			}

			if (args != null && args.Length > 0)
			{
				foreach (object o in args)
				{
					Type t = o as Type;
					if (t != null)
					{
						gpsMgr.Request(t);
					}
				}

				return true;
			}
			else
			{
				return false;
			}
		}
	}
}
