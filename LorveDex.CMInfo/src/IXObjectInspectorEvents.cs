/*
 * Declares the inspector's outgoing interface with its single SelectObject call, plus a .NET event
 * interface whose ComEventInterface attribute routes subscriptions to EventProvider, which
 * connects and disconnects the COM connection point on demand.
 */
using System;
using System.Runtime.InteropServices;

using LorveDex.CMInfo;

[assembly:TypeLibVersion(2, 0)]

namespace LorveDex.CMInfo
{
	[ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("5381FAA0-AD39-11d2-9BAB-0080ADB76CD2")]
[ComVisible(false)]
	public interface _IXObjectInspectorEvents 
	{	
		[DispId(1)]
		void SelectObject(
			[In] string selObjectGUID, 
			[In] ref object owner,
			[In] int dblClick);
		}							  						 
		
	[ComEventInterface(typeof(_IXObjectInspectorEvents), typeof(__IXObjectInspectorEvents.EventProvider))]
	[ComVisible(false)]
	public interface IXObjectInspectorEvents 
	{				
		event LorveDex.CMInfo.EventHandlers.IXObjectInspectorEvents.ehSelectObject SelectObject;
	}				
}

namespace LorveDex.CMInfo.EventHandlers.IXObjectInspectorEvents
{
	using System;
	using System.Windows.Forms;

	using LorveDex.CMInfo;
	/// <summary>
	/// Mirrors the source method's signature, so owner stays passed by reference.
	/// </summary>
	[ComVisible(false)]
	public delegate void ehSelectObject(
		string selObjectGUID, 
		ref object owner,
		int dblClick);
}
