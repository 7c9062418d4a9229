using System;

namespace LorveDex.LorroRa
{
	/// <summary>
	///This class transforms events thrown by an ActiveX control into an event that follows
	///.NET Framework event patterns, and then it multicasts the event to multiple listeners.
	/// </summary>
	public class AxZenriTixStreamDiagramEventMulticaster : _ICMCLStreamDiagramEvents
	{
		private AxZenriTixStreamDiagram parent;

		public AxZenriTixStreamDiagramEventMulticaster(AxZenriTixStreamDiagram parent)
		{
			this.parent = parent;
		}

		/// <summary>
		/// Called by the ActiveX control through the event interface; it packs the raw arguments
		/// into one event object before raising.
		/// </summary>
		public virtual void MouseAction(int Year, int Month, int Day, double Hours, double Speed, double Direction, 
			Byte IsFlood) 
		{ 
			_ICMCLStreamDiagramEvents_MouseActionEvent e = new _ICMCLStreamDiagramEvents_MouseActionEvent(Year, 
				Month, Day, Hours, Speed, Direction, IsFlood);
			// The sender passed on is the hosting control, not this multicaster, so handlers see
			// the control they subscribed to.
			this.parent.RaiseOnMouseAction(this.parent, e);
		}
	}
}
