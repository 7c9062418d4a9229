/*
 * Dual COM interface for a geodatabase search. Options are read and written by int key, Search
 * takes a condition string, and Cancel takes no arguments.
 */
namespace LorveDex.GeoControl
{
	using System;
	using System.Runtime.InteropServices;

	[ComImport,
		InterfaceType(ComInterfaceType.InterfaceIsDual),
		Guid("61F10CBA-E07C-43d3-B829-A871D2512B70")
	]
	public interface IFindInGeoDatabase
	{
		/// <summary>
		/// Get_Property and Put_Property share DispId 1, as the getter and setter of one keyed
		/// dispatch property.
		/// </summary>
		[DispId(1)]
		object Get_Property(
			[In]int param);
	
		[DispId(1)]
		void Put_Property(
			[In]int param,
			[In]object value);

		[DispId(2)]
		void Search(
			[In]string bstrCondition);

		[DispId(3)]
		void Cancel();
	}
}
