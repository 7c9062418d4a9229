/*
 * Wraps a COM graph control for Windows Forms by deriving from AxHost: AttachInterfaces casts the
 * created control to IWeatherGraph and stores it in ocx, and every property and method then
 * forwards to that reference. CreateSink connects an event multicaster to the control's
 * _IWeatherGraphEvents connection point, DetachSink disconnects it, and RaiseOnMouseAction hands
 * MouseAction notifications to subscribers. BackColor and Font also write through to the base
 * AxHost values, so they still answer when ocx is null or a read fails. The other properties throw
 * InvalidActiveXStateException in that situation, while the public methods return -1 without a
 * control and otherwise pass back the control's result code, where zero is treated as success.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using LorveDex.GeoDict2;
using LorveDex.WeatherGeoDatabase;
using stdole;

namespace LorveDex.WeatherAX
{
    /// <include file='doc\AxIWeatherGraph.uex' path='docs/doc[@for="AxZenriTixWeatherGraph"]/*' />
    [DefaultEvent("MouseAction"), DesignTimeVisible(true), System.Windows.Forms.AxHost.ClsidAttribute("{098f132f-f3af-45d0-987f-6de24d1e00f5}")]
    public class AxZenriTixWeatherGraph : System.Windows.Forms.AxHost
    {
        /// <summary>
        /// Typed reference to the hosted control; it is null until AttachInterfaces succeeds, and
        /// every member checks it before forwarding a call.
        /// </summary>
        private IWeatherGraph ocx;
        /// <summary>
        /// Event receiver created in CreateSink with this control as its owner, and handed to the
        /// connection point as the sink object.
        /// </summary>
        private AxZenriTixWeatherGraphEventMulticaster eventMulticaster;
        /// <summary>
        /// Connection made by advising the multicaster; DetachSink uses it to disconnect, and it
        /// stays null if CreateSink fails.
        /// </summary>
        private System.Windows.Forms.AxHost.ConnectionPointCookie cookie;

        /// <include file='doc\AxIWeatherGraph.uex' path='docs/doc[@for="AxZenriTixWeatherGraph.MouseAction"]/*' />
        public event LorveDex.WeatherAX.AxZenriTixWeatherGraphEvent_MouseAction MouseAction;

        /// <include file='doc\AxIWeatherGraph.uex' path='docs/doc[@for="AxZenriTixWeatherGraph.AxZenriTixWeatherGraph"]/*' />
        public AxZenriTixWeatherGraph() : base("098f132f-f3af-45d0-987f-6de24d1e00f5")
        {
        }
        
        /// <include file='doc\AxIWeatherGraph.uex' path='docs/doc[@for="AxZenriTixWeatherGraph.AttachInterfaces"]/*' />
        protected override void AttachInterfaces()
        {
            // A failed cast is swallowed and leaves ocx null, so the getters fall back or throw
            // and the methods return -1.
            try
            {
                ocx = (IWeatherGraph)GetOcx();
            }
            catch (Exception)
            {
            }
        }
        
        /// <include file='doc\AxIWeatherGraph.uex' path='docs/doc[@for="AxZenriTixWeatherGraph.CreateSink"]/*' />
        protected override void CreateSink()
        {
            try
            {
                eventMulticaster = new AxZenriTixWeatherGraphEventMulticaster(this);
                // Advises the multicaster on the control's _IWeatherGraphEvents connection point,
                // which needs ocx to have been set by AttachInterfaces first; any failure is
                // caught and leaves events unconnected.
                cookie = new System.Windows.Forms.AxHost.ConnectionPointCookie(ocx, eventMulticaster, typeof(_IWeatherGraphEvents));
            }
            catch (Exception)
            {
            }
        }

        /// <include file='doc\AxIWeatherGraph.uex' path='docs/doc[@for="AxZenriTixWeatherGraph.DetachSink"]/*' />
        protected override void DetachSink()
        {
            try
            {
                // Any exception is caught here, including one raised when no cookie was ever
                // created, so teardown of the control continues.
                cookie.Disconnect();
            }
            catch (Exception)
            {
            }
        }

        /// <include file='doc\AxIWeatherGraph.uex' path='docs/doc[@for="AxZenriTixWeatherGraph.RaiseOnMouseAction"]/*' />
        internal void RaiseOnMouseAction(object sender, _IWeatherGraphEvents_MouseActionEvent e)
        {
            // The event field is null while nobody subscribes, so this check keeps a raise with no
            // handlers from throwing.
            if (MouseAction != null) MouseAction(sender, e);
        }
        
        /// <include file='doc\AxIWeatherGraph.uex' path='docs/doc[@for="AxZenriTixWeatherGraph.BackColor"]/*' />
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(-501)]
        [Bindable(BindableSupport.Yes)]
        [Browsable(true)]
        [ComAliasName("System.UInt32")]
        public override System.Drawing.Color BackColor
        {
            get
            {
                // The control is queried only when it is attached and AxHost reports its
                // properties valid; otherwise the value the setter stored in the base class is
                // returned.
                if ((ocx != null) && (PropsValid()))
                {
                    object var0;

                    if (ocx.get_GraphProperty(tagGraphTabProperties.eBackgroundColor,
                        out var0) == 0)
                    {                       
                        System.Drawing.Color color1;
                        System.Drawing.Color color2;
                        Type type1 = typeof(uint);
                        // Only a boxed uint is converted; a variant holding any other type falls
                        // back to the base color.
                        if (var0.GetType() == type1)
                        {
                            uint uint1 = (uint)(var0);
                            // Clearing the high byte caps the value at 0x00FFFFFF, so
                            // Convert.ToInt32 cannot overflow; a value with its top bit set would
                            // exceed int.MaxValue and throw.
                            if ((uint1 & 0xFF000000) != 0)
                                uint1 = uint1 & 0x00FFFFFF;

                            int i1 = Convert.ToInt32(uint1);
                            // Example: 0x00FF8040 gives A 0, R 255, G 128, B 64, because FromArgb
                            // reads the int as alpha, red, green and blue from the high byte down.
                            color1 = Color.FromArgb(i1);
                            // The masked value always has alpha 0, so the color is rebuilt with
                            // alpha 255 to make it opaque.
                            color2 = Color.FromArgb(255, color1.R, color1.G, color1.B);
                            return color2;
                        }
                        else
                            return base.BackColor;
                    }
                    else
                        return base.BackColor;
                }
                else
                    return base.BackColor;
            }
            set
            {
                // Storing in the base first keeps the color available to the getter's fallback
                // even when no control is attached.
                base.BackColor = value;            
                if (ocx != null)
                {
                    int num1 = value.ToArgb();
                    // ToArgb of an opaque color puts 255 in the top byte and makes the int
                    // negative, e.g. opaque red is 0xFFFF0000; clearing that byte gives
                    // 0x00FF0000, so Convert.ToUInt32 does not throw OverflowException.
                    if ((num1 & 0xFF000000) != 0)
                        num1 = num1 & ~(0xFF << 24);
                    
                    uint g1 = Convert.ToUInt32(num1);
                    // The control receives only the 24 color bits, the same layout the getter
                    // masks and reads back.
                    ocx.put_GraphProperty(tagGraphTabProperties.eBackgroundColor, g1);
                }
            }
        }
        
        /// <include file='doc\AxIWeatherGraph.uex' path='docs/doc[@for="AxZenriTixWeatherGraph.Font"]/*' />
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(-512)]
        [Bindable(BindableSupport.Yes)]
        [Browsable(true)]
        [ComAliasName("stdole.IFontDisp")]
        public override System.Drawing.Font Font
        {
            get
            {
                if ((ocx != null) && (PropsValid()))
                {
                    IFontDisp var0;

                    // On a zero result the IFontDisp is turned into a Font by the AxHost helper;
                    // any other result falls back to the base font.
                    if (ocx.get_Font(out var0) == 0)
                        return GetFontFromIFont (var0);
                    else
                        return base.Font;
                }
                else
                    return base.Font;
            }
            set
            {
                // Kept in the base as well, so the getter has a fallback when the control is
                // absent or its read fails.
                base.Font = value;
                
                // Converted to the COM font interface that put_Font takes; nothing is sent when
                // ocx is null.
                if (ocx != null)
                    ocx.put_Font((IFontDisp)
                        AxHost.GetIFontFromFont(value));
                
            }
        }

        /// <include file='doc\AxIWeatherGraph.uex' path='docs/doc[@for="AxZenriTixWeatherGraph.MousePointer"]/*' />
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(-521)]
        [Bindable(BindableSupport.Yes)]
        public virtual tagCursorType MousePointer
        {
            get
            {
                // Unlike BackColor and Font there is no fallback here: a missing control and a
                // nonzero result both raise InvalidActiveXStateException, and DataProvider,
                // UnitConvertor and CurrentTime follow the same pattern.
                if (ocx == null)
                    throw new InvalidActiveXStateException("MousePointer",
 ActiveXInvokeKind.PropertyGet);
                else
                {
                    tagCursorType cursorType1;
                    if (ocx.get_MousePointer(out cursorType1) == 0)
                        return cursorType1;
                    else
                        throw new InvalidActiveXStateException("MousePointer",
 ActiveXInvokeKind.PropertyGet);
                }
            }
            set
            {
                // A set without an attached control throws instead of being stored anywhere, since
                // this property has no base-class copy.
                if (ocx == null)
                    throw new InvalidActiveXStateException("MousePointer",
 ActiveXInvokeKind.PropertySet);
                else
                    ocx.put_MousePointer(value);
            }
        }
        
        /// <include file='doc\AxIWeatherGraph.uex' path='docs/doc[@for="AxZenriTixWeatherGraph.DataProvider"]/*' />
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual ITimeSeriesProvider DataProvider
        {
            get
            {
                if (ocx == null)
                    throw new InvalidActiveXStateException("DataProvider",
 ActiveXInvokeKind.PropertyGet);
                else
                {
                    ITimeSeriesProvider timeSeriesProvider1;
                    if (ocx.get_DataProvider(out timeSeriesProvider1) == 0)
                        return timeSeriesProvider1;
                    else
                        throw new InvalidActiveXStateException("DataProvider",
 ActiveXInvokeKind.PropertyGet);
                }
            }
            set
            {
                if (ocx == null)
                    throw new InvalidActiveXStateException("DataProvider",
 ActiveXInvokeKind.PropertySet);
                else
                    ocx.put_DataProvider(value);
            }
        }
        
        /// <include file='doc\AxIWeatherGraph.uex' path='docs/doc[@for="AxZenriTixWeatherGraph.UnitConvertor"]/*' />
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual IUnitConvertor UnitConvertor
        {
            get
            {
                if (ocx == null)
                    throw new InvalidActiveXStateException("UnitConvertor",
 ActiveXInvokeKind.PropertyGet);
                else
                {
                    IUnitConvertor unitConvertor1;
                    if (ocx.get_UnitConvertor(out unitConvertor1) == 0)
                        return unitConvertor1;
                    else
                        throw new InvalidActiveXStateException("UnitConvertor",
 ActiveXInvokeKind.PropertyGet);
                }
            }
            set
            {
                if (ocx == null)
                    throw new InvalidActiveXStateException("UnitConvertor",
 ActiveXInvokeKind.PropertySet);
                else
                    ocx.put_UnitConvertor(value);
            }
        }

        /// <include file='doc\AxIWeatherGraph.uex' path='docs/doc[@for="AxZenriTixWeatherGraph.CurrentTime"]/*' />
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual double CurrentTime
        {
            get
            {
                if (ocx == null)
                    throw new InvalidActiveXStateException("CurrentTime",
 ActiveXInvokeKind.PropertyGet);
                else
                {
                    double d1;
                    // The time is passed through as the control's double without any conversion.
                    if (ocx.get_CurrentTime(out d1) == 0)
                        return d1;
                    else
                        throw new InvalidActiveXStateException("CurrentTime",
 ActiveXInvokeKind.PropertyGet);
                }
            }
            set
            {
                if (ocx == null)
                    throw new InvalidActiveXStateException("CurrentTime",
 ActiveXInvokeKind.PropertySet);
                else
                    ocx.put_CurrentTime(value);
            }
        }

        /// <include file='doc\AxIWeatherGraph.uex' path='docs/doc[@for="AxZenriTixWeatherGraph.put_TimeSeriesEnabled"]/*' />
        public virtual int put_TimeSeriesEnabled(WeatherClassCodes eClassCode, 
            WeatherAttrClassCodes eAttrClassCode, bool bEnable)
        {
            // The bool becomes byte 1 or 0 for the COM call; the control's result code is returned
            // unchanged, and -1 means no control is attached.
            if (ocx != null)
                return ocx.put_TimeSeriesEnabled(eClassCode, eAttrClassCode, 
                    (byte) (bEnable ? 1 : 0));
            else
                return -1;
        }
        
        /// <include file='doc\AxIWeatherGraph.uex' path='docs/doc[@for="AxZenriTixWeatherGraph.get_TimeSeriesEnabled"]/*' />
        public virtual int get_TimeSeriesEnabled(WeatherClassCodes eClassCode, 
            WeatherAttrClassCodes eAttrClassCode, out bool bEnable)
        {
            // Preset so the caller sees false both when no control is attached and when the call
            // returns nonzero.
            bEnable = false;
            
            if (ocx != null)
            {
                byte btValue1;
                int i1 = ocx.get_TimeSeriesEnabled(eClassCode,
                    eAttrClassCode, out btValue1);
                
                // Any nonzero byte counts as enabled, so 1 and 255 both give true; the byte is
                // read only after a zero result.
                if (i1 == 0)
                    bEnable = btValue1 == 0 ? false : true;

                return i1;
            }
            else
                return -1;
        }
        
        /// <include file='doc\AxIWeatherGraph.uex' path='docs/doc[@for="AxZenriTixWeatherGraph.put_GraphProperty"]/*' />
        public virtual int put_GraphProperty(tagGraphTabProperties eGraphProperty, object objPropertyValue)
        {
            // The value goes through as a plain object, so its variant type is the caller's
            // choice; BackColor's setter, for instance, passes a uint for eBackgroundColor.
            if (ocx != null)
                return ocx.put_GraphProperty(eGraphProperty, objPropertyValue);
            else
                return -1;
        }
        
        /// <include file='doc\AxIWeatherGraph.uex' path='docs/doc[@for="AxZenriTixWeatherGraph.get_GraphProperty"]/*' />
        public virtual int get_GraphProperty(tagGraphTabProperties eGraphProperty, out object objPropertyValue)
        {
            // Preset to null so a caller that gets -1 still receives a defined value.
            objPropertyValue = null;

            if (ocx != null)
                return ocx.get_GraphProperty(eGraphProperty, out objPropertyValue);
            else
                return -1;
        }
        
        /// <include file='doc\AxIWeatherGraph.uex' path='docs/doc[@for="AxZenriTixWeatherGraph.put_TimeSeriesProperty"]/*' />
        public virtual int put_TimeSeriesProperty(WeatherClassCodes eClassCode, WeatherAttrClassCodes eAttrClassCode, tagGraphTimeSeriesProperties eProperty, object objPropertyValue)
        {
            if (ocx != null)
                return ocx.put_TimeSeriesProperty(eClassCode, eAttrClassCode, 
                    eProperty, objPropertyValue);
            else
                return -1;
        }
        
        /// <include file='doc\AxIWeatherGraph.uex' path='docs/doc[@for="AxZenriTixWeatherGraph.get_TimeSeriesProperty"]/*' />
        public virtual int get_TimeSeriesProperty(WeatherClassCodes eClassCode, WeatherAttrClassCodes eAttrClassCode, tagGraphTimeSeriesProperties eProperty, out object objPropertyValue)
        {
            // As in get_GraphProperty, null is preset for the case that returns -1.
            objPropertyValue = null;

            if (ocx != null)
                return ocx.get_TimeSeriesProperty(eClassCode, eAttrClassCode, 
                                eProperty, out objPropertyValue);
            else
                return -1;
        }
        
        /// <include file='doc\AxIWeatherGraph.uex' path='docs/doc[@for="AxZenriTixWeatherGraph.get_ValueUnderCursor"]/*' />
        public virtual int get_ValueUnderCursor(WeatherClassCodes eClassCode, WeatherAttrClassCodes eAttrClassCode, out double dblValue)
        {
            // double.MaxValue is left in place alongside the -1 result when no control is
            // attached.
            dblValue = double.MaxValue;

            if (ocx != null)
                return ocx.get_ValueUnderCursor(eClassCode, eAttrClassCode, out dblValue);
            else
                return -1;
        }
        
        /// <include file='doc\AxIWeatherGraph.uex' path='docs/doc[@for="AxZenriTixWeatherGraph.InvalidateGraph"]/*' />
        public virtual int InvalidateGraph()
        {
            // Forwards the redraw request and returns the control's code, or -1 without a control.
            if (ocx != null)
                return ocx.InvalidateGraph();
            else
                return -1;
        }
        
        /// <include file='doc\AxIWeatherGraph.uex' path='docs/doc[@for="AxZenriTixWeatherGraph.DrawLegend"]/*' />
        public virtual int DrawLegend(WeatherClassCodes eClassCode, WeatherAttrClassCodes eAttrClassCode, RECT rectLegend, System.IntPtr ptrHDC)
        {
            // The control draws the legend for the given series into the rectangle on the passed
            // device context handle; the wrapper checks neither argument.
            if (ocx != null)
                return ocx.DrawLegend(eClassCode, eAttrClassCode, 
                    rectLegend, ptrHDC);
            else
                return -1;
        }
    }
    
    /// <include file='doc\_IWeatherGraphEvents_MouseActionEvent.uex' path='docs/doc[@for="_IWeatherGraphEvents_MouseActionEvent"]/*' />
    public class _IWeatherGraphEvents_MouseActionEvent
    {
        /// <include file='doc\_IWeatherGraphEvents_MouseActionEvent.uex' path='docs/doc[@for="_IWeatherGraphEvents_MouseActionEvent._IWeatherGraphEvents_MouseActionEvent"]/*' />
        public _IWeatherGraphEvents_MouseActionEvent(double dDateSrc)
        {
            // Stores the double handed over at construction in the public field that MouseAction
            // handlers read.
            this.dDate = dDateSrc;
        }
        
        /// <include file='doc\_IWeatherGraphEvents_MouseActionEvent.uex' path='docs/doc[@for="_IWeatherGraphEvents_MouseActionEvent.dDate"]/*' />
        public double dDate;
    }
    
    /// <include file='doc\AxZenriTixWeatherGraphEvent_MouseAction.uex' path='docs/doc[@for="AxZenriTixWeatherGraphEvent_MouseAction"]/*' />
    public delegate void AxZenriTixWeatherGraphEvent_MouseAction(object sender, _IWeatherGraphEvents_MouseActionEvent e);
}
