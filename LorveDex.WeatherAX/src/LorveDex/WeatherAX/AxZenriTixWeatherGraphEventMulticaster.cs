/*
 * Forwards each MouseAction call from the _IWeatherGraphEvents interface to the parent control's
 * RaiseOnMouseAction, wrapping the date value in an event object.
 */
using System;
using System.Windows.Forms;

namespace LorveDex.WeatherAX
{
	public class AxZenriTixWeatherGraphEventMulticaster :_IWeatherGraphEvents
	{
		private AxZenriTixWeatherGraph parent;

		public AxZenriTixWeatherGraphEventMulticaster(AxZenriTixWeatherGraph parent)
		{
			this.parent = parent;
		}

		public virtual void MouseAction(System.Double dDate)
		{
			_IWeatherGraphEvents_MouseActionEvent e = new _IWeatherGraphEvents_MouseActionEvent(dDate);
			// The parent control, not this forwarder, is passed as the sender.
			parent.RaiseOnMouseAction(parent,e);
		}
	}
}
