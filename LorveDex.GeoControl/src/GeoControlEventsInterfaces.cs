#pragma warning disable 1591


namespace LorveDex.GeoControl {
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// The interface needs InterfaceIsIDispatch because the native control raises these events
    /// through Invoke by DispId. Renaming a method is harmless, but changing its DispId or
    /// parameter order is not.
    /// </summary>
    [ComImport()]
    [Guid("5381FAA0-AD39-11d2-9BAB-0080ADB76CD2")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _ICMapGeoControlEvents
    {
        /// <summary>
        /// The handled out value is the only result the control gets back from this event. Every
        /// handler path must assign it before returning, as C# requires for out parameters.
        /// </summary>
        [DispId(1)]
        void MouseAction(int msg, int flags, int geoPointLa, int geoPointFi, int winPointX, int winPointY, out int handled);
        
        /// <summary>
        /// hdc and hdcMem are device context handles carried as 32-bit ints. They must not be kept
        /// after the handler returns.
        /// </summary>
        [DispId(2)]
        void SelfDraw(int hdc, int hdcMem, out int handled);
        
        [DispId(3)]
        void ViewChanged(int scale, int la, int fi, int azimuth, int dataScale);
        
        /// <summary>
        /// The ref object arguments arrive as VARIANTs whose contents the native control defines.
        /// [In] marks them as input only, so changes a handler makes are not copied back to the
        /// caller.
        /// </summary>
        [DispId(4)]
        void Antigrounding(int task, [In] ref object objects, [In] ref object sectors);
        
        [DispId(5)]
        void KeyAction(int msg, int wParam, int lParam, out int handled);
        
        /// <summary>
        /// x and y are passed by reference, so a handler may overwrite them and the new values go
        /// back to the native control. Reordering or changing these parameters breaks the
        /// marshalled call.
        /// </summary>
        [DispId(6)]
        void FrameAction(int msg, ref int x, ref int y, out int handled);
        
        /// <summary>
        /// data is a VARIANT whose meaning depends on code. [In] means a value assigned by the
        /// handler is not returned to the control.
        /// </summary>
        [DispId(7)]
        void Notify(NotifyCode code, [In] ref object data);
    }

    /// <summary>
    ///Represents the method that will handle the MouseAction event of a LorveDex.GeoControl.ZenriTixGeoControl object.
    ///</summary>
    ///
    ///<param name="sender">The source of the event. </param>
    ///<param name="e">A LorveDex.GeoControl._ICMapGeoControlEvents_MouseActionEvent that contains the event data. </param>
    public delegate void _ICMapGeoControlEvents_MouseActionEventHandler(object sender, _ICMapGeoControlEvents_MouseActionEvent e);
    
    /// <summary>
    ///Represents the method that will handle the SelfDraw event of a LorveDex.GeoControl.ZenriTixGeoControl object.
    ///</summary>
    ///
    ///<param name="sender">The source of the event. </param>
    ///<param name="e">A LorveDex.GeoControl._ICMapGeoControlEvents_SelfDrawEvent that contains the event data. </param>
    public delegate void _ICMapGeoControlEvents_SelfDrawEventHandler(object sender, _ICMapGeoControlEvents_SelfDrawEvent e);
    
    /// <summary>
    ///Represents the method that will handle the ViewChanged event of a LorveDex.GeoControl.ZenriTixGeoControl object.
    ///</summary>
    ///
    ///<param name="sender">The source of the event. </param>
    ///<param name="e">A LorveDex.GeoControl._ICMapGeoControlEvents_ViewChangedEvent that contains the event data. </param>
    public delegate void _ICMapGeoControlEvents_ViewChangedEventHandler(object sender, _ICMapGeoControlEvents_ViewChangedEvent e);
    
    /// <summary>
    ///Represents the method that will handle the Antigrounding event of a LorveDex.GeoControl.ZenriTixGeoControl object.
    ///</summary>
    ///
    ///<param name="sender">The source of the event. </param>
    ///<param name="e">A LorveDex.GeoControl._ICMapGeoControlEvents_AntigroundingEvent that contains the event data. </param>
    public delegate void _ICMapGeoControlEvents_AntigroundingEventHandler(object sender, _ICMapGeoControlEvents_AntigroundingEvent e);
    
    /// <summary>
    ///Represents the method that will handle the KeyAction event of a LorveDex.GeoControl.ZenriTixGeoControl object.
    ///</summary>
    ///
    ///<param name="sender">The source of the event. </param>
    ///<param name="e">A LorveDex.GeoControl._ICMapGeoControlEvents_KeyActionEvent that contains the event data. </param>
    public delegate void _ICMapGeoControlEvents_KeyActionEventHandler(object sender, _ICMapGeoControlEvents_KeyActionEvent e);
    
    /// <summary>
    ///Represents the method that will handle the FrameAction event of a LorveDex.GeoControl.ZenriTixGeoControl object.
    ///</summary>
    ///
    ///<param name="sender">The source of the event. </param>
    ///<param name="e">A LorveDex.GeoControl._ICMapGeoControlEvents_FrameActionEvent that contains the event data. </param>
    public delegate void _ICMapGeoControlEvents_FrameActionEventHandler(object sender, _ICMapGeoControlEvents_FrameActionEvent e);
    
    /// <summary>
    ///Represents the method that will handle the Notify event of a LorveDex.GeoControl.ZenriTixGeoControl object.
    ///</summary>
    ///
    ///<param name="sender">The source of the event. </param>
    ///<param name="e">A LorveDex.GeoControl._ICMapGeoControlEvents_NotifyEvent that contains the event data. </param>
    public delegate void _ICMapGeoControlEvents_NotifyEventHandler(object sender, _ICMapGeoControlEvents_NotifyEvent e);

    /// <summary>
    ///Supplies a dispinterface through which client process receive notifications about changes of the library objects.
    ///</summary>
    [ComImport()]
    [ComVisible(false)]
    [Guid("5381FAA0-AD39-11d2-9BAB-0080ADB76CD2")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _ICMapObjectInspectorEvents
    {
        [DispId(1)]
        void SelectObject(string selObjectGUID);
    }
    
    /// <summary>
    ///Represents the method that will handle the SelectObject event of a ZenriTixObjectInspector object.
    ///</summary>
    ///
    ///<param name="sender">The source of the event. </param>
    ///<param name="e">A LorveDex.GeoControl._ICMapObjectInspectorEvents_SelectObjectEvent that contains the event data. </param>
    public delegate void _ICMapObjectInspectorEvents_SelectObjectEventHandler(object sender, _ICMapObjectInspectorEvents_SelectObjectEvent e);

    /// <summary>
    ///Supplies a dispinterface through which client process control moving inside of ZenriTixFindInGeoDatabase.
    ///</summary>
    [ComImport()]
    [ComVisible(false)]
    [Guid("71B4E622-4577-4B84-9DFE-1FEA86920345")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _IFindInGeoDatabaseEvents
    {
        
        /// <summary>
        /// Parameters stay positional over IDispatch, so their order must match what the native
        /// search raises: dataset index, dataset count, found-object count.
        /// </summary>
        [DispId(1)]
        void Action(int indxDataset, int countDataset, int countFoundObject);
    }
}


namespace LorveDex.GeoControl.EventHandlers.ICMapGeoControlEvents {
    using System.Runtime.InteropServices;
    
    /// <summary>
    /// These delegates repeat the COM event signatures one to one, including out and ref. Any
    /// change to the interface above must be made here too.
    /// </summary>
    [ComVisible(false)]
    public delegate void ehMouseAction(int msg, int flags, int geoPointLa, int geoPointFi, int winPointX, int winPointY, out int handled);
    
    [ComVisible(false)]
    public delegate void ehSelfDraw(int hdc, int hdcMem, out int handled);
    
    [ComVisible(false)]
    public delegate void ehViewChanged(int scale, int la, int fi, int azimuth, int dataScale);
    
    /// <summary>
    /// These parameters mirror the dispinterface without the [In] attributes. Keep them in step
    /// with Antigrounding so the handler can bind to it.
    /// </summary>
    [ComVisible(false)]
    public delegate void ehAntigrounding(int task, ref object objects, ref object sectors);
    
    [ComVisible(false)]
    public delegate void ehKeyAction(int msg, int wParam, int lParam, out int handled);
    
    [ComVisible(false)]
    public delegate void ehFrameAction(int msg, ref int x, ref int y, out int handled);
    
    [ComVisible(false)]
    public delegate void ehNotify(NotifyCode code, ref object data);
}


namespace LorveDex.GeoControl.EventHandlers.ICMapObjectInspectorEvents {
    using System.Runtime.InteropServices;
    
    [ComVisible(false)]
    public delegate void ehSelectObject(string selObjectGUID);
}


namespace LorveDex.GeoControl.EventHandlers.IFindInGeoDatabaseEvents {
    using System.Runtime.InteropServices;
    
    [ComVisible(false)]
    public delegate void ehAction(int indxDataset, int countDataset, int countFoundObject);
}


namespace LorveDex.GeoControl.EventHandlers.ICMapCM93ManagerEvents {
    using System.Runtime.InteropServices;
    
    /// <summary>
    /// guidDataSet is passed by reference to match the native event signature. hrStatus holds an
    /// HRESULT-style code.
    /// </summary>
    [ComVisible(false)]
    public delegate void ehDataSetLoadStatus(int hrStatus, ref System.Guid guidDataSet);
    
    [ComVisible(false)]
    public delegate void ehDisplayTypeChanged(int type, string mapViewName, string pageName);
    
    /// <summary>
    /// Carries no arguments, so a handler has to query the current list itself.
    /// </summary>
    [ComVisible(false)]
    public delegate void ehGDBListChanged();

}
