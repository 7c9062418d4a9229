using System;
using System.Runtime.InteropServices;

namespace LorveDex.GeoDatabase
{
	/// <summary>
	/// The database's dictionary of object and attribute classes. Strings are written as ANSI into
	/// a caller's buffer of cbBuffer bytes; the Length methods give the length without the
	/// terminator.
	/// </summary>
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IGeoDatabaseDictionary
	{
		int GetClassesNum();

		/// <summary>
		/// nItemsFetched gives the count actually written, which can be less than requested.
		/// </summary>
		void GetClassCodes(
			[In]int nItemsRequested,
			[Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)]
			int[] aCodes,
			out int nItemsFetched);

		int GetClassFlags([In]int code);

		int GetClassAcronymLength([In]int code);

		void ClassCode2Acronym([In]int code, [In]int cbBuffer, [In]IntPtr pBuffer);

		int GetClassNameLength([In]int code);

		void GetClassName([In]int code, [In]int cbBuffer, [In]IntPtr pBuffer);

		int GetClassAttributesNum([In]int code);

		void GetClassAttributesCodes(
			[In]int code,
			[In]int nItemsRequested,
			[Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)]
			int[] aCodes,
			out int nItemsFetched);

		int GetAttributesNum();

		void GetAttributesCodes(
			[In]int nItemsRequested,
			[Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)]
			int[] aCodes,
			out int nItemsFetched);

		int GetAttributeFlags([In]int code);

		int GetAttributeAcronymLength([In]int code);

		void AttributeCode2Acronym([In]int code, [In]int cbBuffer, [In]IntPtr pBuffer);

		int GetAttributeNameLength([In]int code);

		void GetAttributeName([In]int code, [In]int cbBuffer, [In]IntPtr pBuffer);

		VarEnum GetAttributeType([In]int code);

		int GetAttributeValueNameLength([In]int code, [In]int value);

		void GetAttributeValueName([In]int code, [In]int value, [In]int cbBuffer, [In]IntPtr pBuffer);
	}

	/// <summary>
	/// The dictionary's class and attribute properties, as VARIANTs.
	/// </summary>
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IGeoDatabaseDictionary2
	{
		/// <summary>
		/// APT_MINVALUE and APT_MAXVALUE give a double, APT_FORMAT a string, APT_NAMED_VALUES the
		/// ascending ushort values that have names.
		/// </summary>
		[return: MarshalAs(UnmanagedType.Struct)]
		object get_AttributeProperty([In]int code, [In]int idProperty);

		/// <summary>
		/// CPT_DESCRIPTOR_ATTRIBUTE gives the attribute class that describes the object, CPT_PRIORITY
		/// its display priority; both int.
		/// </summary>
		[return: MarshalAs(UnmanagedType.Struct)]
		object get_ClassProperty([In]int code, [In]int idProperty);

		public enum enAttrPropertyType
		{
			APT_MINVALUE,
			APT_MAXVALUE,
			APT_FORMAT,
			APT_NAMED_VALUES
		}

		public enum enClassPropertyType
		{
			CPT_DESCRIPTOR_ATTRIBUTE,
			CPT_PRIORITY
		}
	}

	/// <summary>
	/// Attribute class flags as the dictionary reports them.
	/// </summary>
	[Flags]
	public enum AttributeFlags
	{
		AF_UNDEFINED = 0x0000
	}
}// namespace LorveDex.GeoDatabase
