/*
 * Declares managed views of native COM objects that draw stream and tidal diagrams and compute
 * tides, together with the fixed-layout structs and enums they exchange. Both diagram interfaces
 * take a companion object through Init and then share one set of setters and getters for date, GMT
 * flags, geo object and draw offset. Every method keeps PreserveSig, so each returns its HRESULT
 * as an int instead of throwing, and callers must test it themselves. Struct layouts, enum values,
 * GUIDs and member order all have to match the native side exactly.
 */
namespace LorveDex.LorroRa
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Member order fixes the vtable slots of this dual interface, so adding, removing or
    /// reordering methods shifts every later call onto the wrong native function; the Guid must
    /// equal the native IID for QueryInterface to find it.
    /// </summary>
    [Guid("51C5867A-DA19-464F-80C6-FDB96DF5D7F8")]
    [TypeLibType(4288)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComImport]
    public interface ICMCLStreamDiagram
    {
        /// <summary>
        /// The calculator is typed as a bare IUnknown, so the compiler checks nothing about what is
        /// passed; a wrong object can only show up in the returned HRESULT.
        /// </summary>
        [DispId(1)]
        [PreserveSig]
        [return: MarshalAs(UnmanagedType.Error)]
        int StreamDiagram_Init([In] [MarshalAs(UnmanagedType.IUnknown)] object pICMCLStreamCalculator);

        /// <summary>
        /// Hours is a double, so a fraction of an hour travels in the same value, for example 14.25
        /// for a quarter past 14.
        /// </summary>
        [DispId(2)]
        [PreserveSig]
        [return: MarshalAs(UnmanagedType.Error)]
        int StreamDiagram_InitCurrentDateTime([In] int Year, [In] int Month, [In] int Day, [In] double Hours);

        /// <summary>
        /// The flag crosses as a single raw byte rather than a marshalled bool, so the caller
        /// supplies the byte value directly.
        /// </summary>
        [PreserveSig]
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.Error)]
        int StreamDiagram_SetInputTimeGMTStatus([In] byte IsInputTimeInGMTFormat);

        [PreserveSig]
        [DispId(4)]
        [return: MarshalAs(UnmanagedType.Error)]
        int StreamDiagram_SetOutputTimeGMTStatus([In] byte IsOutputTimeInGMTFormat);

        [PreserveSig]
        [DispId(5)]
        [return: MarshalAs(UnmanagedType.Error)]
        int StreamDiagram_SetGeoObject([MarshalAs(UnmanagedType.IUnknown)][In] object pIGeoObjectStream);

        [PreserveSig]
        [DispId(6)]
        [return: MarshalAs(UnmanagedType.Error)]
        int StreamDiagram_SetDrawOffset([In] int DrawOffset);

        /// <summary>
        /// Getters hand their value back through the out parameter and the status through the int,
        /// so read the out value only after checking that the HRESULT is not a failure.
        /// </summary>
        [DispId(7)]
        [PreserveSig]
        [return: MarshalAs(UnmanagedType.Error)]
        int StreamDiagram_GetInputTimeGMTStatus(out byte IsInputTimeInGMTFormat);

        [PreserveSig]
        [DispId(8)]
        [return: MarshalAs(UnmanagedType.Error)]
        int StreamDiagram_GetOutputTimeGMTStatus(out byte IsOutputTimeInGMTFormat);

        [PreserveSig]
        [DispId(9)]
        [return: MarshalAs(UnmanagedType.Error)]
        int StreamDiagram_GetDrawOffset(out int DrawOffset);

        [PreserveSig]
        [DispId(10)]
        [return: MarshalAs(UnmanagedType.Error)]
        int StreamDiagram_RedrawDiagram();

        [DispId(11)]
        [PreserveSig]
        [return: MarshalAs(UnmanagedType.Error)]
        int StreamDiagram_ResetDiagram();

        [PreserveSig]
        [DispId(12)]
        [return: MarshalAs(UnmanagedType.Error)]
        int StreamDiagram_SetGraphRepresentationMode([In] byte IsAbsoluteGraphNeeded);

        [PreserveSig]
        [DispId(12)]
        [return: MarshalAs(UnmanagedType.Error)]
        int StreamDiagram_GetGraphRepresentationMode(out byte IsAbsoluteGraphNeeded);
    }

    [Guid("D3BF8DE4-0BF2-42EB-A66E-DFBC1F4BB721")]
    [TypeLibType(4288)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComImport]
    public interface ICMCLTidalDiagram
    {
        /// <summary>
        /// The argument is named after a tide calculator, yet it is typed IUnknown, so nothing ties
        /// it to ICMCLTidalHLW at compile time.
        /// </summary>
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.Error)]
        [PreserveSig]
        int TidalDiagram_Init([In] [MarshalAs(UnmanagedType.IUnknown)] object SELRARATidalHLW);

        [PreserveSig]
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.Error)]
        int TidalDiagram_InitCurrentDateTime([In] int Year, [In] int Month, [In] int Day, [In] double Hours);

        [DispId(3)]
        [PreserveSig]
        [return: MarshalAs(UnmanagedType.Error)]
        int TidalDiagram_SetInputTimeGMTStatus([In] byte IsInputTimeInGMTFormat);

        [PreserveSig]
        [DispId(4)]
        [return: MarshalAs(UnmanagedType.Error)]
        int TidalDiagram_SetOutputTimeGMTStatus([In] byte IsOutputTimeInGMTFormat);

        /// <summary>
        /// The geo object is passed as a plain IUnknown here, whereas
        /// ICMCLTidalHLW.Tidal_SetGeoObject takes a typed IGeoObject.
        /// </summary>
        [PreserveSig]
        [DispId(5)]
        [return: MarshalAs(UnmanagedType.Error)]
        int TidalDiagram_SetGeoObject([In] [MarshalAs(UnmanagedType.IUnknown)] object TidalHLWGeoObject);

        [DispId(6)]
        [PreserveSig]
        [return: MarshalAs(UnmanagedType.Error)]
        int TidalDiagram_SetDrawOffset([In] int DrawOffset);

        [DispId(7)]
        [PreserveSig]
        [return: MarshalAs(UnmanagedType.Error)]
        int TidalDiagram_GetInputTimeGMTStatus(out byte IsInputTimeInGMTFormat);

        [DispId(8)]
        [PreserveSig]
        [return: MarshalAs(UnmanagedType.Error)]
        int TidalDiagram_GetOutputTimeGMTStatus(out byte IsOutputTimeInGMTFormat);

        [DispId(9)]
        [PreserveSig]
        [return: MarshalAs(UnmanagedType.Error)]
        int TidalDiagram_GetDrawOffset(out int DrawOffset);

        [DispId(10)]
        [PreserveSig]
        [return: MarshalAs(UnmanagedType.Error)]
        int TidalDiagram_RedrawDiagram();

        [PreserveSig]
        [DispId(11)]
        [return: MarshalAs(UnmanagedType.Error)]
        int TidalDiagram_ResetDiagram();
    }

    /// <summary>
    /// Dual COM interface over the native tide calculator; its member order is bound to the native
    /// vtable like the diagrams'.
    /// </summary>
    [Guid("F17BCC5F-9674-449F-B229-8A53F2F785D5")]
    [TypeLibType(4288)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComImport]
    public interface ICMCLTidalHLW
    {
        [DispId(1)]
        [PreserveSig]
        [return: MarshalAs(UnmanagedType.Error)]
        int Tidal_InitCurrentDateTime([In] int Year, [In] int Month, [In] int Day, [In] double Hours);

        [PreserveSig]
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.Error)]
        int Tidal_SetInputTimeGMTStatus([In] byte IsInputTimeInGMTFormat);

        [PreserveSig]
        [return: MarshalAs(UnmanagedType.Error)]
        [DispId(3)]
        int Tidal_SetOutputTimeGMTStatus([In] byte IsOutputTimeInGMTFormat);

        /// <summary>
        /// UnmanagedType.Interface with the IGeoObject parameter type makes the runtime pass that
        /// interface's pointer rather than a bare IUnknown.
        /// </summary>
        [DispId(4)]
        [return: MarshalAs(UnmanagedType.Error)]
        [PreserveSig]
        int  Tidal_SetGeoObject([In] [MarshalAs(UnmanagedType.Interface)] LorveDex.GeoDatabase.IGeoObject GeoObject);

        /// <summary>
        /// Harmonics is marshalled as a BSTR that the marshaller allocates for the call and frees
        /// afterwards. TimeZone is a double, so fractional offsets such as 5.5 fit.
        /// </summary>
        [DispId(5)]
        [PreserveSig]
        [return: MarshalAs(UnmanagedType.Error)]
        int Tidal_SetHarmonics([In] [MarshalAs(UnmanagedType.BStr)] string Harmonics, [In] double TimeZone);

        [PreserveSig]
        [return: MarshalAs(UnmanagedType.Error)]
        [DispId(6)]
        int Tidal_GetInputTimeGMTStatus(out byte IsInputTimeInGMTFormat);

        [DispId(7)]
        [PreserveSig]
        [return: MarshalAs(UnmanagedType.Error)]
        int Tidal_GetOutputTimeGMTStatus(out byte bIsOutputTimeInGMTFormat);

        /// <summary>
        /// This method and the local-time one share a signature: the date split into Year, Month,
        /// Day and fractional Hours, plus a TimeZone, all through out parameters that are
        /// meaningful only on success.
        /// </summary>
        [PreserveSig]
        [return: MarshalAs(UnmanagedType.Error)]
        [DispId(8)]
        int Tidal_GetCurrentTimeAsGMT(out int Year, out int Month, out int Day, out double Hours, out double TimeZone);

        [DispId(9)]
        [return: MarshalAs(UnmanagedType.Error)]
        [PreserveSig]
        int Tidal_GetCurrentTimeAsLocal(out int Year, out int Month, out int Day, out double Hours, out double TimeZone);

        /// <summary>
        /// The out TidalType is marshalled as its underlying int, so the native codes must equal
        /// the enum's explicit values 0 to 3.
        /// </summary>
        [PreserveSig]
        [DispId(10)]
        [return: MarshalAs(UnmanagedType.Error)]
        int Tidal_GetTidalType(out TidalType Type);

        [DispId(11)]
        [PreserveSig]
        [return: MarshalAs(UnmanagedType.Error)]
        int Tidal_GetAgeOfTide(out double AgeOfTide);

        [PreserveSig]
        [DispId(12)]
        [return: MarshalAs(UnmanagedType.Error)]
        int Tidal_PredictSingle(out double Height);

        [DispId(13)]
        [PreserveSig]
        [return: MarshalAs(UnmanagedType.Error)]
        int Tidal_GetTimeSinceHighWater(out double HWTime);

        [DispId(14)]
        [PreserveSig]
        [return: MarshalAs(UnmanagedType.Error)]
        int Tidal_GetTimeSinceLowWater(out double LWTime);

        /// <summary>
        /// No size reaches the marshaller, so the caller must supply an array long enough for every
        /// entry the native side writes. NoHWTimes and NoLWTimes carry the counts back.
        /// </summary>
        [PreserveSig]
        [DispId(15)]
        [return: MarshalAs(UnmanagedType.Error)]
        int Tidal_GetTimesOfHighLow([Out] [MarshalAs(UnmanagedType.LPArray)] WaterLevels[] HLWTimes, out int NoHWTimes, out int NoLWTimes);

        /// <summary>
        /// SizeParamIndex 2 names NumberOfSteps, so the marshaller copies back exactly that many
        /// entries; the array must hold at least that many.
        /// </summary>
        [DispId(16)]
        [PreserveSig]
        [return: MarshalAs(UnmanagedType.Error)]
        int Tidal_PredictArray([In] double OffsetInHours, [In] double TimeStepInHours, [In] int NumberOfSteps, [Out] [MarshalAs(UnmanagedType.LPArray, SizeParamIndex=2)] WaterLevels[] HLWTimes);
    }

    /// <summary>
    /// Explicit values pin each name to the integer used across the interop boundary, so reordering
    /// members is harmless but editing a value is not.
    /// </summary>
    public enum MoonPhase
    {
        NewMoon = 0,
        FirstQuarter = 1,
        FullMoon = 2,
        LastQuarter = 3
    }

    /// <summary>
    /// Values run 0 to 9 without gaps, so any other integer has no name and prints as a number.
    /// </summary>
    public enum Planet
    {
        Sun = 0,
        Moon = 1,
        Mercury = 2,
        Venus = 3,
        Mars = 4,
        Jupiter = 5,
        Saturn = 6,
        Uranus = 7,
        Neptune = 8,
        Pluto = 9
    }


    /// <summary>
    /// Under Pack = 8 each double starts on an 8-byte boundary. YearRise, MonthRise and DayRise sit
    /// at 0, 2 and 4, two padding bytes follow, and HoursRise is at 8. The Set group repeats at 16
    /// and 24, and the Transit group at 32 and 40. Circumpolar sits at 48, and the struct totals 56
    /// bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct RiseSetTransit
    {
        public ushort YearRise;
        public ushort MonthRise;
        public ushort DayRise;
        public double HoursRise;
        public ushort YearSet;
        public ushort MonthSet;
        public ushort DaySet;
        public double HoursSet;
        public ushort YearTransit;
        public ushort MonthTransit;
        public ushort DayTransit;
        public double HoursTransit;
        public int Circumpolar;
    }


    /// <summary>
    /// Under Pack = 8, Year, Month and Day sit at 0, 4 and 8, then four padding bytes, Hours at 16,
    /// Speed at 24, Direction at 32 and IsFlood at 40, padded to 48 bytes. The fields follow the
    /// same order as the stream MouseAction event parameters.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct StreamProperties
    {
        public int Year;
        public int Month;
        public int Day;
        public double Hours;
        public double Speed;
        public double Direction;
        public byte IsFlood;
    }
    /// <summary>
    /// Returned by Tidal_GetTidalType; the explicit values fix which integer each name receives.
    /// </summary>
    public enum TidalType
    {
        SemiDiurnal = 0,
        MixedSemiDiurnal = 1,
        MixedDiurnal = 2,
        Diurnal = 3
    }


    public enum Twilight
    {
        Astronomical = 0,
        Nautical = 1,
        Civil = 2,
        UpperLimb = 3
    }

    
    /// <summary>
    /// Under Pack = 8, Year, Month and Day sit at 0, 4 and 8, Hours at 16, WaterLevel at 24, and
    /// the two flag bytes at 32 and 33, padded to 40 bytes. Native code writes arrays with this
    /// stride, so changing a field breaks Tidal_GetTimesOfHighLow and Tidal_PredictArray.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct WaterLevels
    {
        public int Year;
        public int Month;
        public int Day;
        public double Hours;
        public double WaterLevel;
        /// <summary>
        /// Both flags are raw bytes, not bools, so each keeps exactly one byte in the layout.
        /// </summary>
        public byte IsHighLowWaterValue;
        public byte IsHighWater;
    }

    /// <summary>
    /// This is an IDispatch-only source interface, so calls arrive by DispId. MouseAction's DispId
    /// and parameter order must match what the native diagram invokes, whatever the method is
    /// named.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(0x1000), Guid("907877AC-1DE6-41FD-B97F-DAEF6A957E9E")]
    [ComImport]
    public interface _ICMCLStreamDiagramEvents
    {
        [DispId(1)]
        void MouseAction([In] int Year, [In] int Month, [In] int Day, [In] double Hours, [In] double Speed, [In] double Direction, [In] byte IsFlood);
    }
}
