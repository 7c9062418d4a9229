/*
 * Hosts an ActiveX picture view in a Windows Forms control with the same AxHost sequence:
 * AttachInterfaces casts the created object to IXPICREPView, CreateSink attaches a multicaster to
 * _IXPICREPViewEvents, and each wrapper method throws InvalidActiveXStateException until that cast
 * has succeeded. Properties are read and written by PropertyID code rather than as named
 * properties.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace LorveDex.CMInfo
{
    [AxHost.ClsidAttribute("{b139352a-b93a-4b55-a2bb-e5a79bc1c3ed}")]
    [DesignTimeVisibleAttribute(true)]
    public class AxXPICREPView : AxHost
    {
        private IXPICREPView ocx = null;

        private AxXPICREPViewEventMulticaster eventMulticaster;

        private ConnectionPointCookie cookie;

        public AxXPICREPView() : base("b139352a-b93a-4b55-a2bb-e5a79bc1c3ed") {
        }
        
        /// <summary>
        /// Both accessors map to DispId 2 on the interface, a put and a get of one dispatch
        /// property keyed by PropertyID.
        /// </summary>
        public virtual void set_Property(LorveDex.CMInfo.PropertyID code, object pVal) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("set_Property", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.set_Property(code, pVal);
        }
        
        public virtual object get_Property(LorveDex.CMInfo.PropertyID code) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("get_Property", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.get_Property(code);
        }
        
        /// <summary>
        /// Forwards the unsigned palette index and signed shading value unchanged.
        /// </summary>
        public virtual void SetPalIdxShading(uint ulPal, int dShad) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("SetPalIdxShading", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetPalIdxShading(ulPal, dShad);
        }
        
        /// <summary>
        /// Connection failures are swallowed; DetachSink likewise ignores the error if no cookie
        /// was created.
        /// </summary>
        protected override void CreateSink() {
            // Create the Event Binding for _IXPICREPViewEvents
            try {
                eventMulticaster = new AxXPICREPViewEventMulticaster(this);
                cookie = new AxHost.ConnectionPointCookie(this.ocx, eventMulticaster, typeof(_IXPICREPViewEvents));
            }
            catch (System.Exception) {
            }
        }
        
        protected override void DetachSink() {
            try {
                cookie.Disconnect();
            }
            catch (System.Exception) {
            }
        }
        
        protected override void AttachInterfaces() {
            try {
                this.ocx = ((IXPICREPView)(this.GetOcx()));
            }
            catch (System.Exception) {
            }
        }
    }
}
