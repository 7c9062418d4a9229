/*
 * Declares the dispatch interface that AxXObjectInspector casts its COM object to. DispIds must
 * match the COM side, and IUnknown marshaling passes the dataset, owner and geodatabase as raw COM
 * objects.
 */
using System;
using System.Runtime.InteropServices;

namespace LorveDex.CMInfo
{
	[ComImport, Guid("19262066-66A7-11D3-B1F7-0080ADB76CD2"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IXObjectInspector
	{
		[DispId(1)]
		void SetInfo([In] object info);

		[DispId(2)]
		void AddInfo([In] object info);

		[DispId(3)]
		object DataSet{ [return: MarshalAs(UnmanagedType.IUnknown)] get; }

		[DispId(4)]
		void HOCode2Name(
			[In()]
			int code,
			out string retVal,
			[Optional()]
			out string abbreviation);
		
		[DispId(5)]
		void GetSelectedObject(
		out string guid, 
		[MarshalAs(UnmanagedType.IUnknown)] out object owner);

		[DispId(6)]
		string FormatAttributes(
			[In()]
			[MarshalAs(UnmanagedType.IUnknown)]
			object pIGeoDatabase,
			[In()]
			string guid);
	}
}
