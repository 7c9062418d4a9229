/*
 * Vtable-bound COM interface for a manager of several geodatabases, so member order must match the
 * native slots. Databases are added at a position, fetched by index or name, reprioritised and
 * removed. The manager also holds symbolizations and safe-navigation filters, and builds and draws
 * region queries.
 */
namespace LorveDex.GeoControl
{
	using System;
	using System.Runtime.InteropServices;
	using System.Drawing;
	using DISPPARAMS = System.Runtime.InteropServices.ComTypes.DISPPARAMS;

	[ComImport,
		InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
		Guid("1FDF2B8D-C4E3-4a62-9710-0A8F045AA700")
	]
	public interface IMultiGeoDatabaseManager
	{
		void SetInitParam(
			[In]int property_id,
			[In]object v);

		void GetInitParam(
			[In]int property_id,
			out object value);

		void AddDatabase(
			[In]int nPos,
			[In,MarshalAs(UnmanagedType.IUnknown)]object punk);

		void RemoveDatabase(
			[In,MarshalAs(UnmanagedType.IUnknown)]object punk);

		void RemoveDatabaseByName(
			[In]string bstrGdbName);


		[return:MarshalAs(UnmanagedType.IUnknown)]
		object GetDatabase(
			[In]int index);

		/// <summary>
		/// Unlike RemoveDatabaseByName, the name here is typed object, so it is marshalled as a
		/// VARIANT rather than a BSTR.
		/// </summary>
		[return:MarshalAs(UnmanagedType.IUnknown)]
		object GetDatabaseByName(
			[In]object bstrGdbName);

		void AddSymbolization(
			[In,MarshalAs(UnmanagedType.IUnknown)]object punk);

		void AddSafeNavFilter(
			[In,MarshalAs(UnmanagedType.IUnknown)]object punk);

		void RemoveSafeNavFilter(
			[In,MarshalAs(UnmanagedType.IUnknown)]object punk);

		void OnSafetyNavigation(
			out object varDangers,
			out object varCautions);

		void ChangePriority(
			[In]string bstrGdbName,
			[In]int level);

		/// <summary>
		/// The region is a System.Drawing.Rectangle passed by reference. The queries come back in
		/// varQueries, which QueryDraw takes as its first argument.
		/// </summary>
		void CreateQuery(
			[In]ref Rectangle grcRegion,
			[In]int openQuery,
			out object varQueries);

		void SearchObjects(
			[In]ref Rectangle grcRegion,
			[In]ref object canvas,
			out object guids);

		void QueryDraw(
			[In]ref object varQueries,
			[In]ref object canvas,
			[In]ref DISPPARAMS symbParams);
	}
}
