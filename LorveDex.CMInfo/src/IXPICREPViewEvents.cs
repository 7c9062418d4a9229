/*
 * Declares the picture view's source and event interfaces; both are empty, supplying only the
 * connection point IID and EventProvider's type.
 */
using System;
using System.Runtime.InteropServices;

using LorveDex.CMInfo;

namespace LorveDex.CMInfo
{				   
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("5F27D3C0-AB3A-11d2-9BAB-0080ADB76CD2")]

[ComVisible(false)]
	public interface _IXPICREPViewEvents 
	{	
	}

	[ComEventInterface(typeof(_IXPICREPViewEvents), typeof(__IXPICREPViewEvents.EventProvider))]
	[ComVisible(false)]
	public interface IXPICREPViewEvents 
	{				
	}				
}
