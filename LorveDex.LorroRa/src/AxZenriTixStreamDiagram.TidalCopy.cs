/*
 * Wraps an ActiveX stream diagram control in a Windows Forms AxHost and passes its properties,
 * methods and mouse events through to .NET callers. AxHost creates the control from the CLSID
 * given to the constructor. It then calls AttachInterfaces, which caches the control's
 * ICMCLStreamDiagram interface in ocx, and CreateSink, which hooks an event multicaster to the
 * control's connection point. Each public member first checks ocx and throws
 * InvalidActiveXStateException when it is null, then calls straight into the control and returns
 * the control's int result where there is one. A mouse callback from the control reaches
 * AxZenriTixStreamDiagramEventMulticaster, which builds an event object and calls
 * RaiseOnMouseAction here, so subscribers see this control as the sender.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using LorveDex.GeoDatabase;
using LorveDex.UserInterface;

namespace LorveDex.LorroRa
{
    [DefaultEvent("MouseAction")]
    [ClsidAttribute("{8E998A57-DCFD-41da-BB82-EABE5DFB3158}")]
    public class AxZenriTixStreamDiagram : AxHost
    {        
        /// <summary>
        /// Cached COM interface of the hosted control. It is null until AttachInterfaces succeeds
        /// and stays null if the cast there fails; every member below then throws instead of
        /// calling the control.
        /// </summary>
        private ICMCLStreamDiagram ocx = null;

        /// <summary>
        /// Sink object created in CreateSink and handed to the connection point; it holds a
        /// reference back to this control so it can raise MouseAction on it.
        /// </summary>
        private AxZenriTixStreamDiagramEventMulticaster eventMulticaster = null;
        /// <summary>
        /// Handle for the event connection made in CreateSink; DetachSink reads it to disconnect.
        /// </summary>
        private AxHost.ConnectionPointCookie cookie;

        #region Define events

        /// <summary>
        /// Raised once per MouseAction callback from the control, with this control as sender.
        /// </summary>
        public event AxZenriTixStreamDiagramEvent_MouseAction MouseAction;

        #endregion  // Define events

        #region Construction

        /// <summary>
        /// Passes AxHost the same CLSID that the ClsidAttribute carries, and AxHost uses it to
        /// create the ActiveX control.
        /// </summary>
        public AxZenriTixStreamDiagram()
            : base("8E998A57-DCFD-41da-BB82-EABE5DFB3158")
        {
            
        }
        #endregion  // Construction


        /// <summary>
        /// AxHost calls this after creating the control and before CreateSink, which needs ocx to
        /// be set.
        /// </summary>
        protected override void AttachInterfaces()
        {
            // Any failure here, such as the control not providing ICMCLStreamDiagram and the cast
            // throwing InvalidCastException, is swallowed and leaves ocx null. Callers then get
            // InvalidActiveXStateException from the members instead of the original error.
            try
            {
                ocx = (ICMCLStreamDiagram)GetOcx();
            }
            catch (Exception)
            {
                  
            }
        }

        #region Property pages support

        
        #endregion  // Property pages support


        /// <summary>
        /// Connects the multicaster to the control's _ICMCLStreamDiagramEvents connection point, so
        /// the control's MouseAction callbacks reach this class.
        /// </summary>
        protected override void CreateSink()
        {
            // If ocx is null or the control offers no such connection point, the exception is
            // swallowed and cookie stays null. The control still draws but raises no MouseAction
            // events.
            try
            {
                eventMulticaster = new AxZenriTixStreamDiagramEventMulticaster(this);

                cookie = new AxHost.ConnectionPointCookie(ocx,
                        eventMulticaster, typeof(_ICMCLStreamDiagramEvents));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// AxHost calls this at teardown to cut the event connection made in CreateSink.
        /// </summary>
        protected override void DetachSink()
        {
            // Exceptions are caught and dropped so that teardown continues. This includes the
            // exception thrown when cookie was never set because CreateSink failed.
            try
            {
                cookie.Disconnect();
            }
            catch (Exception)
            {
            }
        }

        #region Raise event

        /// <summary>
        /// Only the multicaster calls this; when MouseAction has no subscribers the event is simply
        /// dropped.
        /// </summary>
        internal void RaiseOnMouseAction(object sender, _ICMCLStreamDiagramEvents_MouseActionEvent e)
        {
            if (MouseAction != null)
                MouseAction(sender, e);
        }

        #endregion  // Raise event

        #region ICMCLTidalDiagram Members        

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public virtual DateTime CurrentDateTime
        {
            // Write-only, since there is no getter: the date and time can be pushed to the control
            // but never read back through this property.
            set
            {
                // The same guard opens every member below. Calling any of them before the control
                // exists, or after AttachInterfaces failed, throws.
                if (ocx == null)
                    throw new AxHost.InvalidActiveXStateException(
                        "CurrentDateTime", ActiveXInvokeKind.PropertySet);

                // The control takes the date as year, month and day, and the time of day as
                // fractional hours. For example, 14:30:45 gives 14 + 30/60 + 45/3600 = 14.5125.
                // Milliseconds and DateTime.Kind are not passed on.
                double lfHours;
                lfHours = (double)value.Hour + (double)value.Minute / 60 +
                                (double)value.Second / 3600;

                ocx.StreamDiagram_InitCurrentDateTime(value.Year,
                    value.Month, value.Day, lfHours);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public virtual bool IsInputTimeGMT
        {
            // The control reports the flag as a byte, and any nonzero value reads as true.
            get
            {
                if (ocx == null)
                    throw new AxHost.InvalidActiveXStateException(
                        "IsInputTimeGMT", ActiveXInvokeKind.PropertyGet);

                byte nTimeType;
                ocx.StreamDiagram_GetInputTimeGMTStatus(out nTimeType);

                return (nTimeType > 0);
            }

            set
            {
                if (ocx == null)
                    throw new AxHost.InvalidActiveXStateException(
                        "IsInputTimeGMT", ActiveXInvokeKind.PropertySet);

                // Encodes the flag as 1 or 0, which the getter reads back through its nonzero
                // test.
                ocx.StreamDiagram_SetInputTimeGMTStatus(value == true ? (byte)1 : (byte)0);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public virtual bool IsOutputTimeGMT
        {
            // Reads the output flag by the same byte-to-bool rule as IsInputTimeGMT.
            get
            {
                if (ocx == null)
                    throw new AxHost.InvalidActiveXStateException(
                        "IsOutputTimeGMT", ActiveXInvokeKind.PropertyGet);

                byte nTimeType;
                ocx.StreamDiagram_GetOutputTimeGMTStatus(out nTimeType);

                return (nTimeType > 0);
            }

            set
            {
                if (ocx == null)
                    throw new AxHost.InvalidActiveXStateException(
                        "IsOutputTimeGMT", ActiveXInvokeKind.PropertySet);

                ocx.StreamDiagram_SetOutputTimeGMTStatus(value == true ? (byte)1 : (byte)0);
            }
        }               

        /// <summary>
        /// Hands the geo object to the control as it is and returns the control's int status. The
        /// parameter is typed object, so no type check happens on this side.
        /// </summary>
        public virtual int SetGeoObject(object StreamGeoObject)
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException(
                    "SetGeoObject", ActiveXInvokeKind.MethodInvoke);

            return ocx.StreamDiagram_SetGeoObject(StreamGeoObject);
        }

        public virtual void Redraw()
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException(
                    "Redraw", ActiveXInvokeKind.MethodInvoke);

            ocx.StreamDiagram_Redraw();
        }

        public virtual void Reset()
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException(
                    "Reset", ActiveXInvokeKind.MethodInvoke);

            ocx.StreamDiagram_Reset();
        }


        #endregion  // ICMCLTidalDiagram Members


        #region RD-3474 Appearance Properties

        /// <summary>
        /// This method applies the Color Palette.
        /// </summary>
        /// <returns></returns>
        public virtual int put_Palette(Color[] clrPalette)
        {
            // Packs each Color into a 32-bit value and sends the whole palette to the control's
            // IAppearanceAX interface in a single call.
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException(
                    "put_Palette", ActiveXInvokeKind.MethodInvoke);

            // The array must hold exactly NUM_PALETTE_INDEXES colours; any other length, including
            // an empty array, throws before the control is touched. A null array throws
            // NullReferenceException at this check.
            if (clrPalette.Length != (int)ZenriTixPaletteIndexes.NUM_PALETTE_INDEXES)
                throw new AxHost.InvalidActiveXStateException(
                    "put_PaletteAndFont", ActiveXInvokeKind.MethodInvoke);

            //Call the interface function
            IAppearanceAX iAppearance = (IAppearanceAX)(object)ocx;
            // The cast above asks the COM object for IAppearanceAX and throws InvalidCastException
            // if the control does not provide it.
            if (iAppearance == null)
                throw new AxHost.InvalidActiveXStateException(
                    "put_Palette", ActiveXInvokeKind.MethodInvoke);

            // Holds one packed entry per input colour in the same order, so palette index i keeps
            // its meaning.
            uint[] argnPalette = new uint[clrPalette.Length];

            for (int i = 0; i < clrPalette.Length; i++)
            {
                // Red goes in bits 0-7, green in bits 8-15 and blue in bits 16-23, which is the
                // Win32 COLORREF order. Alpha is dropped and the top byte stays 0. For example,
                // R=0x12, G=0x34, B=0x56 packs to 0x00563412.
                uint unTemp = 0;
                uint nRed = (uint)clrPalette[i].R;
                uint nGreen = (uint)clrPalette[i].G << 8;
                uint nBlue = (uint)clrPalette[i].B << 16;

                argnPalette[i] = unTemp | nRed | nGreen | nBlue;
            }

            // The control's status code is returned as is; this wrapper does not check it.
            int lResult = iAppearance.put_Palette(argnPalette);

            return lResult;
        }


        /// <summary>
        /// This method applies back and fore color palette indices.
        /// </summary>
        /// <returns></returns>
        public virtual int SetBackForeColor(ZenriTixPaletteIndexes nBackColorPaletteIndex, ZenriTixPaletteIndexes nForeColorPaletteIndex)
        {
            // Passes both ZenriTixPaletteIndexes values to IAppearanceAX unchanged, with no range
            // check on this side.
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
            // Each Font is turned into an OLE font by AxHost.GetIFontFromFont and cast to
            // IFontDisp. The three fonts are then passed to IAppearanceAX.put_Font in the order
            // large, medium, small.
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException(
                    "put_Font", ActiveXInvokeKind.MethodInvoke);

            //Call the interface function
            IAppearanceAX iAppearance = (IAppearanceAX)(object)ocx;
            if (iAppearance == null)
                throw new AxHost.InvalidActiveXStateException(
                    "put_Font", ActiveXInvokeKind.MethodInvoke);

            stdole.IFontDisp FontLargeDisp = (stdole.IFontDisp)GetIFontFromFont(FontLarge);
            stdole.IFontDisp FontMediumDisp = (stdole.IFontDisp)GetIFontFromFont(FontMedium);
            stdole.IFontDisp FontSmallDisp = (stdole.IFontDisp)GetIFontFromFont(FontSmall);

            int lResult = iAppearance.put_Font((object)FontLargeDisp, (object)FontMediumDisp, (object)FontSmallDisp);

            return lResult;
        }


        /// <summary>
        /// This method returns recommended minimum size to be allocated for control to fully render its
        /// appearance for currently applied settings.
        /// </summary>
        /// <returns></returns>
        public virtual int MinimumSize(out int nSizeX, out int nSizeY)
        {
            // Both sizes come back from the control through the out parameters; the returned int
            // is the control's status, not a size.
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
            // put_Setting and get_Setting go through IAppearanceAX3, a different interface from
            // the palette and font calls, so the control must implement it too. objValue is passed
            // by reference, so the caller's variable holds whatever the control leaves in it.
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException(
                    "put_Setting", ActiveXInvokeKind.MethodInvoke);

            //Call the interface function
            IAppearanceAX3 iAppearance = (IAppearanceAX3)(object)ocx;
            if (iAppearance == null)
                throw new AxHost.InvalidActiveXStateException(
                    "put_Setting", ActiveXInvokeKind.MethodInvoke);

            int lResult = iAppearance.put_Setting(eAppearanceID, ref objValue);

            return lResult;
        }


        /// <summary>
        /// This method gets the appearance settings
        /// </summary>
        /// <returns></returns>
        public virtual int get_Setting(AppearanceID eAppearanceID, out object objValue)
        {
            // The setting comes back as object, so the caller must know which type each
            // AppearanceID yields.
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

    /// <summary>
    /// Callback interface that the control calls through its connection point. Its single method
    /// carries the date, fractional hours, a tide height and a further value named Hours24.
    /// </summary>
    public interface _ICMCLStreamDiagramEvents
    {
        void MouseAction(int Year, int Month, int Day, double Hours,
            double TideHeight, double Hours24);
    }

    /// <summary>
    /// Bridges the control's COM callbacks to the .NET MouseAction event of the parent control it
    /// was built with.
    /// </summary>
    public class AxZenriTixStreamDiagramEventMulticaster : _ICMCLStreamDiagramEvents
    {
        private AxZenriTixStreamDiagram parent;

        #region Construction

        public AxZenriTixStreamDiagramEventMulticaster(AxZenriTixStreamDiagram parent)
        {
            this.parent = parent;
        }
        #endregion  // Construction

        #region _ICMCLTidalDiagramEvents Members        
        /// <summary>
        /// Wraps all six callback values in one event object and raises it on the parent, with the
        /// parent as sender.
        /// </summary>
        public virtual void MouseAction(int Year, int Month, int Day, double Hours,
            double TideHeight, double Hours24)
        {
            _ICMCLStreamDiagramEvents_MouseActionEvent e =
                new _ICMCLStreamDiagramEvents_MouseActionEvent(Year, Month, Day,
                Hours, TideHeight, Hours24);
            parent.RaiseOnMouseAction(parent, e);
        }
        #endregion

    }
}
