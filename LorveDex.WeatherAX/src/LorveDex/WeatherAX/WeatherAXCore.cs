using System;
using System.Security;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using LorveDex;
using LorveDex.GeoDict2;
using LorveDex.WeatherGeoDatabase;

namespace LorveDex.WeatherAX
{
    /// <summary>
    /// ActiveX interface for the weather timeline
    /// </summary>
    [TypeLibType((short)4288), Guid("81F39B01-568C-4785-8695-663AE3D6A9F1")]
    [ComImport]
    public interface ITimeSeriesProvider
    {
        /// <summary>
        /// Get the start time and duration of time series data
        /// </summary>
        /// <param name="dStartTime">start time (uninitialized if no data is available)</param>
        /// <param name="dDuration">duration in seconds</param>
        /// <returns>zero if successful</returns>
        [PreserveSig, DispId(1)]
        [return: MarshalAs(UnmanagedType.Error)]
        int GetTotalTimes(out double dStartTime, 
            out double dDuration);

        /// <summary>
        /// Get the number of points for the specified weather time series
        /// </summary>
        /// <param name="eObjectClassCode">object class code</param>
        /// <param name="eAttrClassCode">attribute class code</param>
        /// <param name="nNumberOfPoints">number of time series points</param>
        /// <returns>zero if successful</returns>
        [PreserveSig, DispId(2)]
        [return: MarshalAs(UnmanagedType.Error)]
        int GetTimeSeriesLength(
            [In] WeatherGeoDatabase.WeatherClassCodes eObjectClassCode,
            [In] WeatherGeoDatabase.WeatherAttrClassCodes eAttrClassCode,
            out int nNumberOfPoints);

        /// <summary>
        /// Get the all points in the time series for the specified weather
        /// object (time)
        /// </summary>
        /// <param name="eObjectClassCode">object class code</param>
        /// <param name="eAttrClassCode">attribute class code</param>
        /// <param name="objTimeSeriesArray">a sequence of doubles for each time point</param>
        /// <returns>zero if successful</returns>
        [PreserveSig, DispId(3)]
        [return: MarshalAs(UnmanagedType.Error)]
        int stub_GetTimeSeries(
            [In] WeatherGeoDatabase.WeatherClassCodes eObjectClassCode,
            [In] WeatherGeoDatabase.WeatherAttrClassCodes eAttrClassCode,
            [In, Out, MarshalAs(UnmanagedType.Struct)] ref object objTimeSeriesArray);
    }

    /// <summary>
    /// Dual ActiveX interface for the weather timeline (used by JScript and ASP)
    /// </summary>
    [TypeLibType((short)4288), 
    Guid("3A72EB44-6EAE-453A-8C32-D3303FFFE75F"), 
    InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComImport]
    public interface ITimeSeriesProvider_Array
    {
        /// <summary>
        /// Get the start time and duration of time series data
        /// </summary>
        /// <param name="dStartTime">start time (uninitialized if no data is available)</param>
        /// <param name="dDuration">duration in seconds</param>
        /// <returns>zero if successful</returns>
        [PreserveSig, DispId(1)]
        [return: MarshalAs(UnmanagedType.Error)]
        int GetTotalTimes(out double dStartTime, 
            out double dDuration);

        /// <summary>
        /// Get the number of points for the specified weather time series
        /// </summary>
        /// <param name="eObjectClassCode">object class code</param>
        /// <param name="eAttrClassCode">attribute class code</param>
        /// <param name="nNumberOfPoints">number of time series points</param>
        /// <returns>zero if successful</returns>
        [PreserveSig, DispId(2)]
        [return: MarshalAs(UnmanagedType.Error)]
        int GetTimeSeriesLength(
            [In] WeatherGeoDatabase.WeatherClassCodes eObjectClassCode,
            [In] WeatherGeoDatabase.WeatherAttrClassCodes eAttrClassCode,
            out int nNumberOfPoints);

        /// <summary>
        /// Get the all points in the time series for the specified weather
        /// object (time)
        /// </summary>
        /// <param name="eObjectClassCode">object class code</param>
        /// <param name="eAttrClassCode">attribute class code</param>
        /// <param name="objTimeSeriesArray">a sequence of doubles for each time point</param>
        /// <returns>zero if successful</returns>
        [PreserveSig, DispId(3)]
        [return: MarshalAs(UnmanagedType.Error)]
        int stub_GetTimeSeries(
            [In] WeatherGeoDatabase.WeatherClassCodes eObjectClassCode,
            [In] WeatherGeoDatabase.WeatherAttrClassCodes eAttrClassCode,
            [In, Out, MarshalAs(UnmanagedType.Struct)] ref object objTimeSeriesArray);

        /// <summary>
        /// Add the time series (no server side synchronization)
        /// </summary>
        /// <param name="eObjectClassCode">object class code</param>
        /// <param name="eAttrClassCode">attribute class code</param>
        /// <param name="arrTSData">sequence of time/value pairs (object)</param>
        /// <returns>zero if successful, 1 if a memory allocation error(s) occurred, error code otherwise</returns>
        /// <remarks>time series data will be removed the graph is closed</remarks>
        [PreserveSig, DispId(4)]
        [return: MarshalAs(UnmanagedType.Error)]
        int stub_AddTimeSeries(
            [In] WeatherGeoDatabase.WeatherClassCodes eObjectClassCode,
            [In] WeatherGeoDatabase.WeatherAttrClassCodes eAttrClassCode,
            [In, MarshalAs(UnmanagedType.Struct)] object arrTSData);

        /// <summary>
        /// Remove the time series specified by classcodes
        /// </summary>
        /// <param name="eObjectClassCode">object class code</param>
        /// <param name="eAttrClassCode">attribute class code</param>
        /// <returns>zero if successful</returns>
        [PreserveSig, DispId(5)]
        [return: MarshalAs(UnmanagedType.Error)]
        int RemoveTimeSeries(
            [In] WeatherGeoDatabase.WeatherClassCodes eObjectClassCode,
            [In] WeatherGeoDatabase.WeatherAttrClassCodes eAttrClassCode);

        /// <summary>
        /// Remove all time series currently in graph
        /// </summary>
        /// <returns>zero if successful</returns>
        [PreserveSig, DispId(6)]
        [return: MarshalAs(UnmanagedType.Error)]
        int ClearTimeSeries();
    }

    /// <summary>
    /// Dual ActiveX interface for the weather timeline (used by JScript and ASP)
    /// </summary>
    [TypeLibType((short)4288), 
    Guid("1B579819-C643-47A7-AD53-9884B6750D35"), 
    InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComImport]
    public interface ITimeSeriesProvider_FixedPoint
    {
        /// <summary>
        /// Get the start time and duration of time series data
        /// </summary>
        /// <param name="dStartTime">start time (uninitialized if no data is available)</param>
        /// <param name="dDuration">duration in seconds</param>
        /// <returns>zero if successful</returns>
        [PreserveSig, DispId(1)]
        [return: MarshalAs(UnmanagedType.Error)]
        int GetTotalTimes(out double dStartTime, 
            out double dDuration);

        /// <summary>
        /// Get the number of points for the specified weather time series
        /// </summary>
        /// <param name="eObjectClassCode">object class code</param>
        /// <param name="eAttrClassCode">attribute class code</param>
        /// <param name="nNumberOfPoints">number of time series points</param>
        /// <returns>zero if successful</returns>
        [PreserveSig, DispId(2)]
        [return: MarshalAs(UnmanagedType.Error)]
        int GetTimeSeriesLength(
            [In] WeatherGeoDatabase.WeatherClassCodes eObjectClassCode,
            [In] WeatherGeoDatabase.WeatherAttrClassCodes eAttrClassCode,
            out int nNumberOfPoints);

        /// <summary>
        /// Get the all points in the time series for the specified weather
        /// object (time)
        /// </summary>
        /// <param name="eObjectClassCode">object class code</param>
        /// <param name="eAttrClassCode">attribute class code</param>
        /// <param name="objTimeSeriesArray">a sequence of doubles for each time point</param>
        /// <returns>zero if successful</returns>
        [PreserveSig, DispId(3)]
        [return: MarshalAs(UnmanagedType.Error)]
        int stub_GetTimeSeries(
            [In] WeatherGeoDatabase.WeatherClassCodes eObjectClassCode,
            [In] WeatherGeoDatabase.WeatherAttrClassCodes eAttrClassCode,
            [In, Out, MarshalAs(UnmanagedType.Struct)] ref object objTimeSeriesArray);

        /// <summary>
        /// Initialize the time series provider with the weather geo database interface
        /// and the fixed geo location
        /// </summary>
        /// <param name="pIWeatherGeoDatabase">weather geo database interface</param>
        /// <param name="dLatitude">fixed latitude</param>
        /// <param name="dLongitude">fixed longitude</param>
        /// <returns>zero if successful</returns>
        [PreserveSig, DispId(4)]
        [return: MarshalAs(UnmanagedType.Error)]
        int Init([In, MarshalAs(UnmanagedType.Interface)]
                 WeatherGeoDatabase.WeatherGeoDatabase 
                 pIWeatherGeoDatabase,
                 [In] double dLatitude, [In] double dLongitude);

        /// <summary>
        /// Set the row filter used to select alarm records before calculating
        /// the state value
        /// </summary>
        /// <param name="txtAlarmFilter">alarm filter (SQL statement after WHERE)</param>
        /// <returns>zero if successful</returns>
        [PreserveSig]
        [return: MarshalAs(UnmanagedType.Error)]
        int put_AlarmFilter([In, MarshalAs(UnmanagedType.BStr)] string 
                                txtAlarmFilter);

        /// <summary>
        /// Get the row filter used to select alarm records before 
        /// calculating
        /// the state value
        /// </summary>
        /// <param name="txtAlarmFilter">alarm filter (SQL statement after WHERE)</param>
        /// <returns>zero if successful</returns>
        [PreserveSig]
        [return: MarshalAs(UnmanagedType.Error)]
        int get_AlarmFilter([MarshalAs(UnmanagedType.BStr)] 
                                out string txtAlarmFilter);
    }
}
