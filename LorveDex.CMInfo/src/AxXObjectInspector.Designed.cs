/*
 * Hosts an ActiveX object inspector in a Windows Forms control. AxHost creates the COM object,
 * then AttachInterfaces casts it to IXObjectInspector and CreateSink connects a multicaster to the
 * _IXObjectInspectorEvents connection point. Each wrapper method and the DataSet getter throw
 * InvalidActiveXStateException until that cast has succeeded, and otherwise forward to the COM
 * interface. SelectObject notifications reach managed subscribers through RaiseOnSelectObject.
 */
namespace LorveDex.CMInfo {
    using System;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;
    
    
    /// <summary>
    /// The CLSID here matches the string passed to the base constructor, which AxHost uses to
    /// create the COM object; the designer treats SelectObject as the default event.
    /// </summary>
    [DesignTimeVisibleAttribute(true), 
     AxHost.ClsidAttribute("{19262067-66a7-11d3-b1f7-0080adb76cd2}"), DefaultEventAttribute("SelectObject")]
    public class AxXObjectInspector : AxHost {
        /// <summary>
        /// Null until AttachInterfaces succeeds, and stays null if the object does not implement
        /// IXObjectInspector, so the wrapper members then throw.
        /// </summary>
        private IXObjectInspector ocx;
        private AxXObjectInspectorEventMulticaster eventMulticaster;
        /// <summary>
        /// Holds the event connection made in CreateSink; DetachSink disconnects it.
        /// </summary>
        private AxHost.ConnectionPointCookie cookie;

        
        public AxXObjectInspector() : 
                base("19262067-66a7-11d3-b1f7-0080adb76cd2") {
        }
        
        /// <summary>
        /// Read-only and hidden from designer serialization, so generated form code never tries to
        /// assign it; DispId 3 matches the interface property.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
         DispIdAttribute(3)]
        public virtual object DataSet {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("DataSet", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.DataSet;
            }
        }
        
        public event _IXObjectInspectorEvents_SelectObjectEventHandler SelectObject;
        
        public virtual string FormatAttributes(object pIGeoDatabase, string pguid) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("FormatAttributes", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.FormatAttributes(pIGeoDatabase, pguid);
        }
        
        public virtual void GetSelectedObject(out string pguid, out object ppOwner) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("GetSelectedObject", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.GetSelectedObject(out pguid, out ppOwner);
        }
        
        /// <summary>
        /// Overload without the abbreviation: calls the interface method through reflection with a
        /// three-slot argument array, filling the abbreviation slot with Missing.Value. Invoke
        /// writes out-parameters back into the array, so the name is read from slot 1 afterwards.
        /// </summary>
        public virtual void HOCode2Name(int code, out string reVal) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("HOCode2Name", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            reVal = "";
            object[] paramsArray = new object[3];
            paramsArray[0] = code;
            paramsArray[1] = reVal;
            paramsArray[2] = System.Reflection.Missing.Value;
            object[] aVarInvokeAttr = paramsArray;
            Type target = typeof(IXObjectInspector);
            // IXObjectInspector declares a single HOCode2Name, so looking it up by name is not
            // ambiguous.
            System.Reflection.MethodInfo methodInfo = target.GetMethod("HOCode2Name");
            methodInfo.Invoke(this.ocx, aVarInvokeAttr);
            reVal = ((string)(aVarInvokeAttr[1]));
        }
        
        public virtual void HOCode2Name(int code, out string reVal, out string pAbbreviation) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("HOCode2Name", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.HOCode2Name(code, out reVal, out pAbbreviation);
        }
        
        public virtual void AddInfo(object value) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("AddInfo", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.AddInfo(value);
        }
        
        public virtual void SetInfo(object value) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("SetInfo", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetInfo(value);
        }
        
        /// <summary>
        /// Any failure while connecting is swallowed, leaving the control usable but without
        /// SelectObject notifications.
        /// </summary>
        protected override void CreateSink() {
            // Create the Event Binding for _IXObjectInspectorEvents
            try {
                this.eventMulticaster = new AxXObjectInspectorEventMulticaster(this);
                this.cookie = new AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(_IXObjectInspectorEvents));
            }
            catch (System.Exception) {
            }
        }
        
        /// <summary>
        /// Swallows exceptions, including the one raised when CreateSink never set the cookie.
        /// </summary>
        protected override void DetachSink() {
            try {
                this.cookie.Disconnect();
            }
            catch (System.Exception) {
            }
        }
        
        protected override void AttachInterfaces() {
            try {
                this.ocx = ((IXObjectInspector)(this.GetOcx()));
            }
            catch (System.Exception) {
            }
        }
        
        /// <summary>
        /// Raises SelectObject with the given arguments; does nothing when no handler is attached.
        /// </summary>
        internal void RaiseOnSelectObject(object sender, _IXObjectInspectorEvents_SelectObjectEvent e) {
            if ((this.SelectObject != null)) {
                this.SelectObject(sender, e);
            }
        }
    }
    
    public delegate void _IXObjectInspectorEvents_SelectObjectEventHandler(object sender, _IXObjectInspectorEvents_SelectObjectEvent e);
}
