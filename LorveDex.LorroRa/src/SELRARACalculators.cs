/*
 * Declares COM interfaces for two calculator components, one astronomical and one for streams, so
 * .NET code can call them directly. Each is a dual interface imported by GUID. Every method keeps
 * the native HRESULT as its int return through PreserveSig and hands its results back in out
 * parameters. Times are passed as year, month, day and fractional hours, and GMT status travels as
 * a byte flag, as in the diagram wrappers.
 */
using System;
using System.Runtime.InteropServices;
using LorveDex.GeoDatabase;

namespace LorveDex.LorroRa
{
    /// <summary>
    /// ComImport with this Guid makes the runtime query the COM object for this interface. For a
    /// dual interface the methods must stay in the native vtable order, so members here must not be
    /// reordered, inserted or removed.
    /// </summary>
    [ComImport, Guid("263D8F4B-39D6-4250-9467-0C02B958EE7E"),
    InterfaceType (ComInterfaceType.InterfaceIsDual),
    TypeLibType (TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual)]
    public interface ICMCLAstroCalculator
    {
        /// <summary>
        /// DispIds number the methods for late-bound calls and must match the component's type
        /// library. PreserveSig keeps a failing HRESULT as the returned int instead of turning it
        /// into an exception, so callers must check it; this holds for every method below.
        /// </summary>
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.Error)]
        [PreserveSig]
        int Astro_InitCurrentDateTime(
            [In] int Year,
            [In] int Month,
            [In] int Day,
            [In] double Hours,
            [In] double TimeZone);

        [DispId(2)]
        [return: MarshalAs(UnmanagedType.Error)]
        [PreserveSig]
        int Astro_SetObserver(            
            [In] double Lat,
            [In] double Lon);

        /// <summary>
        /// The flag is a byte; the diagram wrappers encode true as 1 and false as 0.
        /// </summary>
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.Error)]
        [PreserveSig]
        int Astro_SetInputTimeGMTStatus(
            [In] byte IsInputTimeInGMTFormat);

        [DispId(4)]
        [return: MarshalAs(UnmanagedType.Error)]
        [PreserveSig]
        int Astro_SetOutputTimeGMTStatus(
            [In] byte IsInputTimeInGMTFormat);
        
        /// <summary>
        /// Sun rise and sun set each take a Twilight selector and return the event's date and its
        /// time in fractional hours.
        /// </summary>
        [DispId(5)]
        [return: MarshalAs(UnmanagedType.Error)]
        [PreserveSig]
        int Astro_SunRise([In] Twilight TwilightType,
            [Out] out int Year,
            [Out] out int Month,
            [Out] out int Day,
            [Out] out double Hrs);

        [DispId(6)]
        [return: MarshalAs(UnmanagedType.Error)]
        [PreserveSig]
        int Astro_SunSet([In] Twilight TwilightType,
            [Out] out int Year,
            [Out] out int Month,
            [Out] out int Day,
            [Out] out double Hrs);
        
        [DispId(7)]
        [return: MarshalAs(UnmanagedType.Error)]
        [PreserveSig]
        int Astro_MoonRise([Out] out int Year,
            [Out] out int Month,
            [Out] out int Day,
            [Out] out double Hrs);

        [DispId(8)]
        [return: MarshalAs(UnmanagedType.Error)]
        [PreserveSig]
        int Astro_MoonSet([Out] out int Year,
            [Out] out int Month,
            [Out] out int Day,
            [Out] out double Hrs);
        
        /// <summary>
        /// The date, the time in hours and the MoonPhase value come back through out parameters,
        /// while Forward is passed in as an int.
        /// </summary>
        [DispId(9)]
        [return: MarshalAs(UnmanagedType.Error)]
        [PreserveSig]
        int Astro_NextMoonPhase(out int Year, out int Month,
            out int Day, out double Hrs,
            out MoonPhase MoonPhase,
            [In] int Forward);

        [DispId(10)]
        [return: MarshalAs(UnmanagedType.Error)]
        [PreserveSig]
        int Astro_DaysFromFullMoon(out int DaysFrom,
            out double HoursFrom);

        [DispId(11)]
        [return: MarshalAs(UnmanagedType.Error)]
        [PreserveSig]
        int Astro_DaysTillFullMoon(out int DaysTill,
            out double HoursTill);

        [DispId(12)]
        [return: MarshalAs(UnmanagedType.Error)]
        [PreserveSig]
        int Astro_MoonIllumination(out double Prc);

        [DispId(13)]
        [return: MarshalAs(UnmanagedType.Error)]
        [PreserveSig]
        int Astro_MoonBrightLimb(out double Angle);

        [DispId(14)]
        [return: MarshalAs(UnmanagedType.Error)]
        [PreserveSig]
        int Astro_GetAltitudeAzimut([In]Planet Body,
            out double Altitude, out double Azimut);

        /// <summary>
        /// Returns the rise, set and transit data for the chosen body and twilight type as one
        /// RiseSetTransit struct.
        /// </summary>
        [DispId(15)]
        [return: MarshalAs(UnmanagedType.Error)]
        [PreserveSig]
        int Astro_GetRiseSetTransit([In]Planet Body,
            [In]Twilight TwilightType,
             out RiseSetTransit RiseSetTransitStruct);

        [DispId(16)]
        [return: MarshalAs(UnmanagedType.Error)]
        [PreserveSig]
        int Astro_GetInputTimeGMTStatus(
            out byte IsInputTimeInGMTFormat);

        [DispId(17)]
        [return: MarshalAs(UnmanagedType.Error)]
        [PreserveSig]
        int Astro_GetOutputTimeGMTStatus(
            out byte IsOutputTimeInGMTFormat);

        /// <summary>
        /// The two current-time getters return the same five outputs, one as GMT and one as local
        /// time, including a time zone value.
        /// </summary>
        [DispId(18)]
        [return: MarshalAs(UnmanagedType.Error)]
        [PreserveSig]
        int Astro_GetCurrentTimeAsGMT(
            out int Year, out int Month,
            out int Day, out double Hours,
            out double TimeZone);

        [DispId(19)]
        [return: MarshalAs(UnmanagedType.Error)]
        [PreserveSig]
        int Astro_GetCurrentTimeAsLocal(
            out int Year, out int Month,
            out int Day, out double Hours,
            out double TimeZone);

        [DispId(20)]
        [return: MarshalAs(UnmanagedType.Error)]
        [PreserveSig]
        int Astro_GetDeclinationAndRightAccession([In]Planet Body,
            out double Declination, out double Accession);
    }

    /// <summary>
    /// Second imported interface, laid out like the astro one, with the same vtable-order rule and
    /// HRESULT returns.
    /// </summary>
    [ComImport, Guid("86D69B4A-B50A-48b7-A731-26D2A42242EB"),
    InterfaceType (ComInterfaceType.InterfaceIsDual),
    TypeLibType (TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual)]
    public interface ICMCLStreamCalculator
    {
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.Error)]
        [PreserveSig]
        int Stream_InitCurrentDateTime(
            [In] int Year,
            [In] int Month,
            [In] int Day,
            [In] double Hours);

        [DispId(2)]
        [return: MarshalAs(UnmanagedType.Error)]
        [PreserveSig]
        int Stream_SetInputTimeGMTStatus(
           [In] byte IsInputTimeInGMTFormat);

        [DispId(3)]
        [return: MarshalAs(UnmanagedType.Error)]
        [PreserveSig]
        int Stream_SetOutputTimeGMTStatus(
            [In] byte IsOutputTimeInGMTFormat);

        /// <summary>
        /// The geo object is marshalled as a COM interface pointer, so the argument must be an
        /// IGeoObject that COM can reach.
        /// </summary>
        [DispId(4)]
        [return: MarshalAs(UnmanagedType.Error)]
        [PreserveSig]
        int Stream_SetGeoObject(
            [In, MarshalAs(UnmanagedType.Interface)] IGeoObject GeoObject);         
        
        [DispId(5)]
        [return: MarshalAs(UnmanagedType.Error)]
        [PreserveSig]
        int Stream_GetInputTimeGMTStatus(
            out byte IsInputTimeInGMTFormat);

        [DispId(6)]
        [return: MarshalAs(UnmanagedType.Error)]
        [PreserveSig]
        int Stream_GetOutputTimeGMTStatus(
            out byte IsOutputTimeInGMTFormat);        

        [DispId(7)]
        [return: MarshalAs(UnmanagedType.Error)]
        [PreserveSig]
        int Stream_GetCurrentTimeAsGMT(
            out int Year, out int Month,
            out int Day, out double Hours,
            out double TimeZone);

        [DispId(8)]
        [return: MarshalAs(UnmanagedType.Error)]
        [PreserveSig]
        int Stream_GetCurrentTimeAsLocal(
            out int Year, out int Month,
            out int Day, out double Hours,
            out double TimeZone);

        /// <summary>
        /// IsFlood comes back as a byte flag, next to speed and direction as doubles.
        /// </summary>
        [DispId(9)]
        [return: MarshalAs(UnmanagedType.Error)]
        [PreserveSig]
        int Stream_CalcSingle(
            out double  Speed,
            out double  Direction,
            out byte   IsFlood);

        /// <summary>
        /// SizeParamIndex = 2 names NumberOfSteps as the element count the marshaler uses for
        /// StreamPropertiesArray, counting parameters from zero. [Out] means the results are copied
        /// back into an array that the caller allocates.
        /// </summary>
        [DispId(10)]
        [return: MarshalAs(UnmanagedType.Error)]
        [PreserveSig]
        int Stream_CalcArray(
            [In]double OffsetInHours,
            [In] double TimeStepInHours,
            [In] int NumberOfSteps,

            [Out, MarshalAs(
                UnmanagedType.LPArray, 
                SizeParamIndex = 2)] 
            StreamProperties[] StreamPropertiesArray);
    }
    
}
