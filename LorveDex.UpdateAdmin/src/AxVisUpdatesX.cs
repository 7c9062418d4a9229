namespace LorveDex.UpdateAdmin
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// Hosts the chart-updates control through AxHost and raises its GoToFrame and SelChanged
    /// events, which the event multicaster forwards from the control.
    /// </summary>
    /// <remarks>
    /// The control's class id is not in these files; the one below is a placeholder made for this
    /// wrapper and has to be replaced by the control's own before the real control can be created.
    /// </remarks>
    [DesignTimeVisibleAttribute(true),
     AxHost.ClsidAttribute("{5931e019-5b81-40ec-a14d-f00e2af43250}"), DefaultEventAttribute("GoToFrame")]
    public class AxVisUpdatesX : AxHost
    {
        private object ocx;
        private AxVisUpdatesXEventMulticaster eventMulticaster;
        private AxHost.ConnectionPointCookie cookie;

        public AxVisUpdatesX() :
                base("5931e019-5b81-40ec-a14d-f00e2af43250")
        {
        }

        /// <summary>
        /// Raised when the user asks to show a dataset's updated object on the chart.
        /// </summary>
        public event _IVisUpdatesXEvents_GoToFrameEventHandler GoToFrame;

        public event EventHandler SelChanged;

        protected override void CreateSink()
        {
            try
            {
                this.eventMulticaster = new AxVisUpdatesXEventMulticaster(this);
                this.cookie = new AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(_IVisUpdatesXEvents));
            }
            catch (System.Exception)
            {
            }
        }

        protected override void DetachSink()
        {
            try
            {
                this.cookie.Disconnect();
            }
            catch (System.Exception)
            {
            }
        }

        protected override void AttachInterfaces()
        {
            this.ocx = this.GetOcx();
        }

        internal void RaiseOnGoToFrame(object sender, _IVisUpdatesXEvents_GoToFrameEvent e)
        {
            if (this.GoToFrame != null)
                this.GoToFrame(sender, e);
        }

        internal void RaiseOnSelChanged(object sender, EventArgs e)
        {
            if (this.SelChanged != null)
                this.SelChanged(sender, e);
        }
    }

    public delegate void _IVisUpdatesXEvents_GoToFrameEventHandler(object sender, _IVisUpdatesXEvents_GoToFrameEvent e);

    /// <summary>
    /// The dataset and object GUIDs and the frame to show (south-west and north-east corners).
    /// </summary>
    public class _IVisUpdatesXEvents_GoToFrameEvent
    {
        public string guidDS;
        public string guidOB;
        public int xSW;
        public int ySW;
        public int xNE;
        public int yNE;

        public _IVisUpdatesXEvents_GoToFrameEvent(string guidDS, string guidOB, int xSW, int ySW, int xNE, int yNE)
        {
            this.guidDS = guidDS;
            this.guidOB = guidOB;
            this.xSW = xSW;
            this.ySW = ySW;
            this.xNE = xNE;
            this.yNE = yNE;
        }
    }
}
