/*
 * Event sink that the event provider advises on the control. The control calls MouseAction, which
 * passes the raw arguments to the stored delegate, or does nothing when no delegate is set.
 */
using System;
using System.Runtime.InteropServices;

namespace LorveDex.LorroRa
{
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class _ICMCLStreamDiagramEvents_SinkHelper : _ICMCLStreamDiagramEvents
	{
		public int m_dwCookie;
		public _ICMCLStreamDiagramEvents_MouseActionEventHandler m_MouseActionDelegate;



		public void MouseAction(int Year, int Month, int Day, double Hours, double Speed, double Direction, Byte IsFlood)
		{
			if(m_MouseActionDelegate != null)
				m_MouseActionDelegate(Year, Month, Day, Hours, Speed, Direction, IsFlood); 
		}
	}
}
