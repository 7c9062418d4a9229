/*
 * Dispatch-only COM sink through which the manager reports a display type change, a changed
 * database list, and a dataset's load status as an HRESULT with that dataset's GUID.
 */
namespace LorveDex.GeoControl
{
	using System;
	using System.Runtime.InteropServices;
	
	[ComImport,
		Guid("5381FAA0-AD39-11D2-9BAB-0080ADB76CD2"),
		InterfaceType(ComInterfaceType.InterfaceIsIDispatch),
		ComVisible(false)
	]
	public interface _ICMapCM93ManagerEvents
	{
		void DisplayTypeChanged(
			[In]int type,
			[In]string mapViewName,
			[In]string pageName);

		void GDBListChanged();

		void DataSetLoadStatus(
			[In]int hrStatus,
			[In]ref Guid guidDataSet);
	}
}
