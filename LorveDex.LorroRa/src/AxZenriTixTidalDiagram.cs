/*
 * Hosts an ActiveX tidal diagram in Windows Forms through AxHost. It exposes the diagram's time
 * settings, drawing calls and appearance interfaces as .NET members and turns its mouse callbacks
 * into a .NET event. The lifecycle runs from the constructor to AttachInterfaces, which stores
 * ICMCLTidalDiagram in ocx, and then to CreateSink, which connects
 * AxZenriTixTidalDiagramEventMulticaster to the control's event connection point; DetachSink
 * undoes that connection. Every public member refuses to run while ocx is null. A MouseAction
 * callback becomes a _ICMCLTidalDiagramEvents_MouseActionEvent, whose constructor splits
 * fractional hours into whole hours and minutes, before RaiseOnMouseAction hands it to
 * subscribers.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.ComponentModel;
using LorveDex.GeoDatabase;
using LorveDex.UserInterface; 

namespace LorveDex.LorroRa
{
    /// <summary>
    /// DefaultEvent makes MouseAction the event the Forms designer opens by default. The Clsid
    /// attribute carries the same CLSID string that the constructor passes to AxHost.
    /// </summary>
    [DesignTimeVisibleAttribute(true)]
    [DefaultEvent("MouseAction")]
    [ClsidAttribute("{339664C2-9C52-4026-8E19-64D1E9C7DF0C}")]
    public class AxZenriTixTidalDiagram : AxHost
    {
        /// <summary>
        /// Null until AttachInterfaces succeeds, and each member checks it before calling into the
        /// control.
        /// </summary>
        private ICMCLTidalDiagram ocx = null;
        /// <summary>
        /// Created in CreateSink; it keeps a reference back to this control so callbacks can be
        /// raised on it.
        /// </summary>
        private AxZenriTixTidalDiagramEventMulticaster eventMulticaster = null;
        /// <summary>
        /// Connection handle set in CreateSink and read only by DetachSink.
        /// </summary>
        private AxHost.ConnectionPointCookie cookie;

        #region Define events

        /// <summary>
        /// Subscribers receive this control as sender and the event object built by the
        /// multicaster.
        /// </summary>
        public event AxZenriTixTidalDiagramEvent_MouseAction MouseAction;

        #endregion  // Define events

        #region Construction

        /// <summary>
        /// AxHost uses the CLSID string to create the ActiveX control this wrapper drives.
        /// </summary>
        public AxZenriTixTidalDiagram()
            : base("339664C2-9C52-4026-8E19-64D1E9C7DF0C")
        {}
        #endregion  // Construction

        /// <summary>
        /// AxHost calls this after creating the control and before CreateSink.
        /// </summary>
        protected override void AttachInterfaces()
        {
            // A failed cast is swallowed, so ocx stays null and every member throws
            // InvalidActiveXStateException rather than surfacing the original error.
            try
            {
                ocx = (ICMCLTidalDiagram)GetOcx();
            }
            catch(Exception)
            {
            }
        }

        #region Property pages support
        #endregion  // Property pages support


        /// <summary>
        /// Links the multicaster to the _ICMCLTidalDiagramEvents connection point, which depends on
        /// ocx having been set by AttachInterfaces.
        /// </summary>
        protected override void CreateSink()
        {
            // On failure no mouse events arrive, cookie stays null and the error is not reported.
            try
            {
                eventMulticaster = new AxZenriTixTidalDiagramEventMulticaster(this);

                cookie = new AxHost.ConnectionPointCookie(ocx, eventMulticaster, typeof(_ICMCLTidalDiagramEvents));
            }
            catch(Exception)
            {
            }
        }

        /// <summary>
        /// Cuts the event connection when AxHost tears the control down.
        /// </summary>
        protected override void DetachSink()
        {
            // Any error is ignored, including the one thrown for a null cookie after a failed
            // CreateSink.
            try
            {
                cookie.Disconnect();
            }
            catch(Exception)
            {
            }
        }

        #region Raise event

        /// <summary>
        /// The multicaster calls this for each mouse callback; it does nothing when MouseAction has
        /// no handlers.
        /// </summary>
        internal void RaiseOnMouseAction(object sender, _ICMCLTidalDiagramEvents_MouseActionEvent e)
        {
            if (MouseAction != null)
                MouseAction(sender, e);
        }

        #endregion  // Raise event


        #region Methods

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public virtual DateTime CurrentDateTime
        {
            // Set-only: the control receives the date parts plus the time of day in hours and
            // cannot be read back here.
            set
            {
                if (ocx == null)
                    throw new AxHost.InvalidActiveXStateException(
                        "CurrentDateTime", ActiveXInvokeKind.PropertySet);

                // Minutes and seconds become fractions of an hour, and milliseconds are dropped.
                // For example, 06:15:36 gives 6 + 15/60 + 36/3600 = 6.26.
                double lfHours;
                lfHours =  (double)value.Hour + (double)value.Minute / 60 +
                                (double)value.Second / 3600;

                ocx.TidalDiagram_InitCurrentDateTime(value.Year, 
                    value.Month, value.Day, lfHours);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public virtual bool IsInputTimeGMT
        {
            // Any nonzero byte from the control counts as true.
            get
            {
                if (ocx == null)
                    throw new AxHost.InvalidActiveXStateException(
                        "IsInputTimeGMT", ActiveXInvokeKind.PropertyGet);

                byte nTimeType;                
                ocx.TidalDiagram_GetInputTimeGMTStatus(out nTimeType);
                
                return (nTimeType > 0);
            }

            set
            {
                if (ocx == null)
                    throw new AxHost.InvalidActiveXStateException(
                        "IsInputTimeGMT", ActiveXInvokeKind.PropertySet);

                // Stored as 1 or 0, so a value set here passes the getter's nonzero test as
                // expected.
                ocx.TidalDiagram_SetInputTimeGMTStatus(value == true ? (byte)1 : (byte)0);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public virtual bool IsOutputTimeGMT
        {
            // Uses the same byte-to-bool rule as IsInputTimeGMT.
            get
            {
                if (ocx == null)
                    throw new AxHost.InvalidActiveXStateException(
                        "IsOutputTimeGMT", ActiveXInvokeKind.PropertyGet);

                byte nTimeType;
                ocx.TidalDiagram_GetOutputTimeGMTStatus(out nTimeType);
                
                return (nTimeType > 0);
            }

            set
            {
                if (ocx == null)
                    throw new AxHost.InvalidActiveXStateException(
                        "IsOutputTimeGMT", ActiveXInvokeKind.PropertySet);

                ocx.TidalDiagram_SetOutputTimeGMTStatus(value == true ? (byte)1 : (byte)0);
            }
        }        

        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public virtual int DrawOffset
        {
            // The offset comes back through an out parameter and is returned without any scaling.
            get
            {
                if (ocx == null)
                    throw new AxHost.InvalidActiveXStateException(
                        "DrawOffset", ActiveXInvokeKind.PropertyGet);

                int nOffset;
                ocx.TidalDiagram_GetDrawOffset(out nOffset);

                return nOffset;
            }

            // Passes the value through with no range check.
            set
            {
                if (ocx == null)
                    throw new AxHost.InvalidActiveXStateException(
                        "DrawOffset", ActiveXInvokeKind.PropertySet);

                ocx.TidalDiagram_SetDrawOffset((int)value);
            }
        }        

        /// <summary>
        /// Passes the argument, typed only as object, to TidalDiagram_Init and returns the
        /// control's int status. No type check is done on this side.
        /// </summary>
        public virtual int Init(object SELRARATidalHLW)
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException(
                    "Init", ActiveXInvokeKind.MethodInvoke);

            return ocx.TidalDiagram_Init(SELRARATidalHLW);
        }

        /// <summary>
        /// Follows the same pass-through pattern as Init, here for the geo object.
        /// </summary>
        public virtual int SetGeoObject(object TideGeoObject)
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException(
                    "SetGeoObject", ActiveXInvokeKind.MethodInvoke);

            return ocx.TidalDiagram_SetGeoObject(TideGeoObject);
        }        

        /// <summary>
        /// Redraw and Reset map to TidalDiagram_RedrawDiagram and TidalDiagram_ResetDiagram and
        /// return nothing to the caller.
        /// </summary>
        public virtual void Redraw()
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException(
                    "Redraw", ActiveXInvokeKind.MethodInvoke);

            ocx.TidalDiagram_RedrawDiagram();
        }

        public virtual void Reset()
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException(
                    "Reset", ActiveXInvokeKind.MethodInvoke);

            ocx.TidalDiagram_ResetDiagram();
        }


        #endregion  // Methods

        #region RD-3474 Appearance Properties

        /// <summary>
        /// This method applies the Color Palette.
        /// </summary>
        /// <returns></returns>
        public virtual int put_Palette(Color[] clrPalette)
        {
            // Builds a palette of packed colours and hands it to IAppearanceAX in one call.
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException(
                    "put_Palette", ActiveXInvokeKind.MethodInvoke);

            // Exactly 20 colours are required. Shorter, longer or empty arrays throw before any
            // conversion, and a null array throws NullReferenceException here.
            if (clrPalette.Length != 20)
                throw new AxHost.InvalidActiveXStateException(
                    "put_Palette", ActiveXInvokeKind.MethodInvoke);

            //Call the interface function
            IAppearanceAX iAppearance = (IAppearanceAX)(object)ocx;
            // The cast above queries the control for IAppearanceAX; if the control lacks it, the
            // cast throws InvalidCastException.
            if (iAppearance == null)
                throw new AxHost.InvalidActiveXStateException(
                    "put_Palette", ActiveXInvokeKind.MethodInvoke);

            uint[] argnPalette = new uint[clrPalette.Length];

            for (int i = 0; i < clrPalette.Length; i++)
            {
                // Each colour packs as 0x00BBGGRR and alpha is ignored. For example,
                // Color.FromArgb(10, 20, 30) gives 30<<16 | 20<<8 | 10 = 0x001E140A.
                uint unTemp = 0;
                uint nRed   = (uint)clrPalette[i].R;
                uint nGreen = (uint)clrPalette[i].G << 8;
                uint nBlue  = (uint)clrPalette[i].B << 16;

                argnPalette[i] = unTemp | nRed | nGreen | nBlue;
            }

            // Returns the control's status code without inspecting it.
            int lResult = iAppearance.put_Palette(argnPalette);

            return lResult;
        }

        
        /// <summary>
        /// This method applies back and fore color palette indices.
        /// </summary>
        /// <returns></returns>
        public virtual int SetBackForeColor(ZenriTixPaletteIndexes nBackColorPaletteIndex, ZenriTixPaletteIndexes nForeColorPaletteIndex)
        {
            // Both indices reach the control as enum values, with no check on this side.
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException(
                    "SetBackForeColor", ActiveXInvokeKind.MethodInvoke);

            //Call the interface function
            IAppearanceAX iAppearance = (IAppearanceAX)(object)ocx;
            if (iAppearance == null)
                throw new AxHost.InvalidActiveXStateException(
                    "SetBackForeColor", ActiveXInvokeKind.MethodInvoke);

            int lResult = iAppearance.SetBackForeColor(nBackColorPaletteIndex, nForeColorPaletteIndex);

            return lResult;
        }


        /// <summary>
        /// This method applies fonts.
        /// </summary>
        /// <returns></returns>
        public virtual int put_Font(Font FontLarge, Font FontMedium, Font FontSmall)
        {
            // AxHost.GetIFontFromFont builds an OLE font from each Font, and the result is cast to
            // IFontDisp. Argument order matters: the large, medium and small fonts fill the
            // control's three slots in that order.
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException(
                    "put_Font", ActiveXInvokeKind.MethodInvoke);

            //Call the interface function
            IAppearanceAX iAppearance = (IAppearanceAX)(object)ocx;
            if (iAppearance == null)
                throw new AxHost.InvalidActiveXStateException(
                    "put_Font", ActiveXInvokeKind.MethodInvoke);

            stdole.IFontDisp FontLargeDisp  = (stdole.IFontDisp)GetIFontFromFont(FontLarge);
            stdole.IFontDisp FontMediumDisp = (stdole.IFontDisp)GetIFontFromFont(FontMedium);
            stdole.IFontDisp FontSmallDisp  = (stdole.IFontDisp)GetIFontFromFont(FontSmall);

            int lResult = iAppearance.put_Font((object)FontLargeDisp, (object)FontMediumDisp, (object)FontSmallDisp );

            return lResult;
        }


        /// <summary>
        /// This method returns recommended minimum size to be allocated for control to fully render its
        /// appearance for currently applied settings.
        /// </summary>
        /// <returns></returns>
        public virtual int MinimumSize(out int nSizeX, out int nSizeY)
        {
            // Fills nSizeX and nSizeY from the control; the int result is its status code.
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException(
                    "MinimumSize", ActiveXInvokeKind.MethodInvoke);

            //Call the interface function
            IAppearanceAX iAppearance = (IAppearanceAX)(object)ocx;
            if (iAppearance == null)
                throw new AxHost.InvalidActiveXStateException(
                    "MinimumSize", ActiveXInvokeKind.MethodInvoke);

            int lResult = iAppearance.MinimumSize(out nSizeX, out nSizeY);

            return lResult;
        }


        /// <summary>
        /// This method sets the appearance parameters.
        /// </summary>
        /// <returns></returns>
        public virtual int put_Setting(AppearanceID eAppearanceID, ref object objValue)
        {
            // Goes through IAppearanceAX3, so a control that implements only IAppearanceAX fails
            // at the cast with InvalidCastException.
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException(
                    "put_Setting", ActiveXInvokeKind.MethodInvoke);

            //Call the interface function
            IAppearanceAX3 iAppearance = (IAppearanceAX3)(object)ocx;
            if (iAppearance == null)
                throw new AxHost.InvalidActiveXStateException(
                    "put_Setting", ActiveXInvokeKind.MethodInvoke);

            // objValue is passed by reference, so after the call the caller's variable holds
            // whatever the control leaves in it.
            int lResult = iAppearance.put_Setting(eAppearanceID, ref objValue);
            
            return lResult;
        }

        
        /// <summary>
        /// This method gets the appearance settings
        /// </summary>
        /// <returns></returns>
        public virtual int get_Setting(AppearanceID eAppearanceID, out object objValue)
        {
            // The value comes back as object, and its actual type depends on eAppearanceID.
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException(
                    "get_Setting", ActiveXInvokeKind.MethodInvoke);

            //Call the interface function
            IAppearanceAX3 iAppearance = (IAppearanceAX3)(object)ocx;
            if (iAppearance == null)
                throw new AxHost.InvalidActiveXStateException(
                    "get_Setting", ActiveXInvokeKind.MethodInvoke);

            int lResult = iAppearance.get_Setting(eAppearanceID, out objValue);

            return lResult;
        }
        #endregion RD-3474 Appearance Properties
    }


    #region Event classes

    /// <summary>
    /// Carries one mouse callback from the tidal diagram: the date, the time split into whole hours
    /// and minutes, and the tide height.
    /// </summary>
    public class _ICMCLTidalDiagramEvents_MouseActionEvent
    {
        public _ICMCLTidalDiagramEvents_MouseActionEvent(int Year, int Month, int Day, double Hours,
            double TideHeight)
        {
            this.Year = Year;
            this.Month = Month;
            this.Day = Day;
            // Hours is taken to the nearest second before the split, so 1:01 (1.01666...) gives
            // Minutes 1, not 0; seconds are then lost. For example, 14.5125 hours gives Hours 14
            // and Minutes 30.
            int nSeconds = (int)Math.Round(Hours * 3600);
            this.Hours = nSeconds / 3600;
            this.Minutes = nSeconds / 60 % 60;
            this.TideHeight = TideHeight;
        }
        /// <summary>
        /// Year, Month and Day are copied from the callback unchanged; Hours and Minutes are
        /// derived in the constructor.
        /// </summary>
        public int Year;
        public int Month;
        public int Day;
        public int Hours;
        public int Minutes;
        public double TideHeight;
    }
    #endregion  // Event classes


    /// <summary>
    /// Implements the callback interface the control calls and forwards each call to its parent
    /// AxZenriTixTidalDiagram.
    /// </summary>
    public class AxZenriTixTidalDiagramEventMulticaster : _ICMCLTidalDiagramEvents
    {
        private AxZenriTixTidalDiagram parent;

        #region Construction

        public AxZenriTixTidalDiagramEventMulticaster(AxZenriTixTidalDiagram parent)
        {
            this.parent = parent;
        }
        #endregion  // Construction

        #region _ICMCLTidalDiagramEvents Members        
        /// <summary>
        /// Takes five callback values, builds the event object from them and raises it on the
        /// parent, with the parent as sender.
        /// </summary>
        public virtual void MouseAction(int Year, int Month, int Day, double Hours, double TideHeight)
        {
            _ICMCLTidalDiagramEvents_MouseActionEvent e = 
                new _ICMCLTidalDiagramEvents_MouseActionEvent(Year, Month, Day, Hours, TideHeight);
            parent.RaiseOnMouseAction(parent, e);
        }        
        #endregion

    }
}
