/*
 * Receives the tidal diagram's MouseAction calls and forwards the date, hours and tide height
 * unchanged to the stored delegate; m_dwCookie keeps the Advise cookie for unadvising.
 */
using System.Runtime.InteropServices;

namespace LorveDex.LorroRa
{
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class _ICMCLTidalDiagramEvents_SinkHelper : _ICMCLTidalDiagramEvents
	{
		public int m_dwCookie;
		public _ICMCLTidalDiagramEvents_MouseActionEventHandler m_MouseActionDelegate;



		public void MouseAction(int Year, int Month, int Day, double Hours, double TideHeight)
		{
			if(m_MouseActionDelegate != null)
				m_MouseActionDelegate(Year, Month, Day, Hours, TideHeight); 
		}
	}
}
