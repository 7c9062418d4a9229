/*
 * Declares the managed view of a COM graph control. IWeatherGraph is imported as a dual interface
 * whose put_/get_ pairs act as properties. Numbered enums select which graph-wide or per-series
 * setting a VARIANT value applies to. Every method returns its HRESULT as an int instead of
 * throwing, so callers must test the result. A series is addressed by a class code and attribute
 * class code pair from the weather database types.
 */
using System;
using System.Runtime.InteropServices;
using LorveDex.GeoTypes;
using LorveDex.WeatherGeoDatabase;
using LorveDex.GeoDict2;

//---------------------------------------------------------------------------------------------------
// WeatherGraph class
namespace LorveDex.WeatherAX
{
	//---------------------------------------------------------------------------------------------------
	// Enum types
	public enum tagGraphTabProperties
	{
		/// <summary>
		/// Members count up from 0, and these integers are what crosses to COM, so inserting or
		/// reordering members shifts every later ID; for example, eOxAxisTimeStep is 10 and
		/// eAutoScroll is 29.
		/// </summary>
		eNumberOfDays = 0,
		eSliderSingleStep,
		eSliderPageStep,
		eHorizontalLines,
		eVerticalWhiteSpace,
		eHorizontalWhiteSpace,
		eWhiteSpaceBetweenOyAxis,
		eOyAxisWidth,
		eOyAxisMarkerWidth,
		eOyAxisMarkerHeight,
		eOxAxisTimeStep,
		eOxAxisColor,
		eOxAxisHeight,
		eOxAxisMarkerWidth,
		eOxAxisMarkerHeight,
		eGridLineWidth,
		eGridLineColor,
		eFirstDayColor,
		eSecondDayColor,
		eBackgroundColor,
		eFont,
		eDateFormat,
		eTimeLineColorExt,
		eTimeLineColorInt,
		eTimeLineWidthExt,
		eTimeLineWidthInt,
		eCursorType,
		eShowTooltip,
		eToolTipFormat,
		eAutoScroll,
	};

	/// <summary>
	/// Per-series settings that are always paired with a class code and attribute class code; the
	/// values run from 0 to 19, ending at eDirectLineGraphColors.
	/// </summary>
	public enum tagGraphTimeSeriesProperties
	{
		eTimeSeriesVisible = 0,
		eTimeSeriesValueFormat,
		eTimeSeriesGraphStyle,
		eTimeSeriesColor,
		eGraphLineWidth,
		eGraphLineStyle,
		eDirectionGraphPrimaryTimeSeries,
		eArrowPenWidthExt,
		eArrowPenWidthInt,
		eArrowWidth,
		eArrowHeight,
		eArrowColorBackground,
		eBoxGraphContourColor,
		eBoxGraphBoxBackgroudColor,
		eBoxGraphBoxHeight,
		eBoxGraphBoxWidth,
		eBarGraphContourColor,
		eBarGraphBarWidth,
		eDirectLineHeight,
		eDirectLineGraphColors 
	};

	/// <summary>
	/// Only the first three values are explicit; eBarGraph and eDirectLineGraph continue implicitly
	/// as 3 and 4.
	/// </summary>
	public enum tagTimeSeriesGraphModes
	{
		eLineGraph		= 0,
		eDirectionGraph	= 1,
		eBoxGraph		= 2,
		eBarGraph,
		eDirectLineGraph
	};


	/// <summary>
	/// These are the values taken and returned by put_MousePointer and get_MousePointer; they run
	/// from 0 to 12, with eHelpCursor last.
	/// </summary>
	public enum tagCursorType
	{
		eArrowCursor = 0,      //The default pointer. It depends on the language setting (left-arrow and right.arrow for western locale)
		eIBeamCursor, //shaped like an I, indicates text that may be edited.
		eWaitCursor, //indicates something to wait for.
		eCrossCursor,  //A crosshair, sometime it is used to get the coordinates of a point.
		eUpArrowCursor,  //An arrow pointing straight up.
		eSizeNWSECursor,  //A double-pointed arrow pointing northwest and southeast.
		eSizeNESWCursor,  //A double-pointed arrow pointing northeast and southwest.
		eSizeWECursor,  //A double-pointed arrow pointing west and east.
		eSizeNSCursor,  //A double-pointed arrow pointing north and south.
		eSizeAllCursor,  //A four-pointed arrow pointing north, south, east, and west.
		eNoCursor,  //A slashed circle, indicates an invalid operation.
		eAppStartingCursor,  //An standard arrow with an hourglass, indicates the program is starting.
		eHelpCursor,  //An standard arrow with a question mark, indicates there is help information for the item under the pointer.
	};

	#region "IWeatherGraph C# definitions"
	//---------------------------------------------------------------------------------------------------
	// IWeatherGraph interface
	[ComImport, Guid("B2358511-8B14-44BC-BECB-3D39967F923A"),
	InterfaceType(ComInterfaceType.InterfaceIsDual), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible)]
	public interface IWeatherGraph
	{
		/// <summary>
		/// For an imported interface, declaration order is the vtable order, so methods must not be
		/// reordered, inserted or removed. DispId -501 is the standard OLE stock BackColor ID,
		/// which put_BackColor and get_BackColor share as one dispatch property.
		/// </summary>
		[PreserveSig, DispId(-501)]
		[return: MarshalAs(UnmanagedType.Error)]
		int put_BackColor([In] uint uiColor);

		[PreserveSig, DispId(-501)]
		[return: MarshalAs(UnmanagedType.Error)]
		int get_BackColor(out uint uiColor);

		/// <summary>
		/// put_FontRef, put_Font and get_Font all carry the stock Font ID -512, so through
		/// IDispatch they act as accessors of one property, while vtable callers reach each one by
		/// its slot.
		/// </summary>
		[PreserveSig, DispId(-512)]
		[return: MarshalAs(UnmanagedType.Error)]
		int put_FontRef([In, MarshalAs(UnmanagedType.Interface), ComAliasName("stdole.IFontDisp")] stdole.IFontDisp pFont);

		[PreserveSig, DispId(-512)]
		[return: MarshalAs(UnmanagedType.Error)]
		int put_Font([In, MarshalAs(UnmanagedType.Interface), ComAliasName("stdole.IFontDisp")] stdole.IFontDisp pFont);

		[PreserveSig, DispId(-512)]
		[return: MarshalAs(UnmanagedType.Error)]
		int get_Font([MarshalAs(UnmanagedType.Interface), ComAliasName("stdole.IFontDisp")] out stdole.IFontDisp ppFont);

		/// <summary>
		/// -521 is the stock MousePointer dispatch ID.
		/// </summary>
		[PreserveSig, DispId(-521)]
		[return: MarshalAs(UnmanagedType.Error)]
		int put_MousePointer([In] tagCursorType eCursorType);

		[PreserveSig, DispId(-521)]
		[return: MarshalAs(UnmanagedType.Error)]
		int get_MousePointer(out tagCursorType eCursorType);

		[PreserveSig]
		[return: MarshalAs(UnmanagedType.Error)]
		int put_DataProvider([In, MarshalAs(UnmanagedType.Interface)] ITimeSeriesProvider pITimeSeriesProvider);

		[PreserveSig]
		[return: MarshalAs(UnmanagedType.Error)]
		int get_DataProvider([MarshalAs(UnmanagedType.Interface)] out ITimeSeriesProvider pITimeSeriesProvider);

		[PreserveSig]
		[return: MarshalAs(UnmanagedType.Error)]
		int put_UnitConvertor([In, MarshalAs(UnmanagedType.Interface)] LorveDex.GeoDict2.IUnitConvertor pIUnitConverter);

		[PreserveSig]
		[return: MarshalAs(UnmanagedType.Error)]
		int get_UnitConvertor([MarshalAs(UnmanagedType.Interface)] out LorveDex.GeoDict2.IUnitConvertor pIUnitConverter);

		[PreserveSig]
		[return: MarshalAs(UnmanagedType.Error)]
		int put_CurrentTime([In] double dCurrentTime);

		[PreserveSig]
		[return: MarshalAs(UnmanagedType.Error)]
		int get_CurrentTime(out double dCurrentTime);

		/// <summary>
		/// A Byte rather than a bool keeps the flag one byte wide. The class code and attribute
		/// class code pair is the same series key that the TimeSeriesProperty, ValueUnderCursor and
		/// DrawLegend methods use.
		/// </summary>
		[PreserveSig]
		[return: MarshalAs(UnmanagedType.Error)]
		int put_TimeSeriesEnabled([In]
			LorveDex.WeatherGeoDatabase.WeatherClassCodes eClassCode, [In]
			LorveDex.WeatherGeoDatabase.WeatherAttrClassCodes eAttrClassCode, [In] Byte bEnable);

		[PreserveSig]
		[return: MarshalAs(UnmanagedType.Error)]
		int get_TimeSeriesEnabled([In]
			LorveDex.WeatherGeoDatabase.WeatherClassCodes eClassCode, [In]
			LorveDex.WeatherGeoDatabase.WeatherAttrClassCodes eAttrClassCode, out Byte bIsEnabled);

		/// <summary>
		/// UnmanagedType.Struct on an object marshals it as a VARIANT, so the managed value must
		/// convert to a VARIANT that suits the chosen property.
		/// </summary>
		[PreserveSig]
		[return: MarshalAs(UnmanagedType.Error)]
		int put_GraphProperty([In] tagGraphTabProperties eProperty, [In] [MarshalAs(UnmanagedType.Struct)] Object objPropertyValue);

		[PreserveSig]
		[return: MarshalAs(UnmanagedType.Error)]
		int get_GraphProperty([In] tagGraphTabProperties eProperty, [MarshalAs(UnmanagedType.Struct)] out Object objPropertyValue);

		[PreserveSig]
		[return: MarshalAs(UnmanagedType.Error)]
		int put_TimeSeriesProperty([In]
			LorveDex.WeatherGeoDatabase.WeatherClassCodes eClassCode, [In] 
			LorveDex.WeatherGeoDatabase.WeatherAttrClassCodes eAttrClassCode, [In] tagGraphTimeSeriesProperties eProperty, [In] [MarshalAs(UnmanagedType.Struct)] Object objPropertyValue);

		/// <summary>
		/// The VARIANT comes back as a boxed managed object that the caller must cast.
		/// </summary>
		[PreserveSig]
		[return: MarshalAs(UnmanagedType.Error)]
		int get_TimeSeriesProperty([In]
			LorveDex.WeatherGeoDatabase.WeatherClassCodes eClassCode, [In] 
			LorveDex.WeatherGeoDatabase.WeatherAttrClassCodes eAttrClassCode, [In] tagGraphTimeSeriesProperties eProperty, [MarshalAs(UnmanagedType.Struct)] out Object objPropertyValue);

		[PreserveSig]
		[return: MarshalAs(UnmanagedType.Error)]
		int get_ValueUnderCursor([In]
			LorveDex.WeatherGeoDatabase.WeatherClassCodes eClassCode, [In] 
						LorveDex.WeatherGeoDatabase.WeatherAttrClassCodes eAttrClassCode, out double dValue);

		[PreserveSig]
		[return: MarshalAs(UnmanagedType.Error)]
		int InvalidateGraph();

		/// <summary>
		/// hDC crosses as a raw handle, which the runtime neither tracks nor releases. rectLegend
		/// is passed by value.
		/// </summary>
		[PreserveSig]
		[return: MarshalAs(UnmanagedType.Error)]
		int DrawLegend([In
			] LorveDex.WeatherGeoDatabase.WeatherClassCodes eClassCode, [In
			] LorveDex.WeatherGeoDatabase.WeatherAttrClassCodes eAttrClassCode, [In] LorveDex.RECT rectLegend, [In, ComAliasName("stdole.OLE_HANDLE")] IntPtr hDC);
	};

	//---------------------------------------------------------------------------------------------------
	// Definition of a TimeSeriesPoint using
	[StructLayout(LayoutKind.Sequential)]
	public struct TimeSeriesPoint
	{
		/// <summary>
		/// Sequential layout keeps m_dtTime ahead of m_dValue in memory.
		/// </summary>
		public DateTime m_dtTime;
		public double	m_dValue;
	};
	#endregion
}
