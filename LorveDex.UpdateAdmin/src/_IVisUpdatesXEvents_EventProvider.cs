/*
 * Bridges the updates control's COM events to .NET handlers. The provider advises a sink helper on
 * the control's connection point when a first handler is added, and the sink then forwards each
 * GoToFrame or SelChanged call to the stored delegates. Removing the last handler of both events,
 * Dispose or the finalizer unadvises it, and a later add connects again. All of these steps lock
 * the provider.
 */
namespace LorveDex.UpdateAdmin
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// COM sink of the control's events; GoToFrame reaches the handlers with the control as sender.
    /// </summary>
    internal sealed class _IVisUpdatesXEvents_SinkHelper : _IVisUpdatesXEvents
    {
        public int m_cookie;
        public object m_sender;
        public _IVisUpdatesXEvents_GoToFrameEventHandler m_GoToFrameDelegate;
        public _IVisUpdatesXEvents_SelChangedEventHandler m_SelChangedDelegate;

        /// <summary>
        /// Wraps the six arguments in one event object with the control as sender; with no handler
        /// the call is dropped.
        /// </summary>
        public void GoToFrame(string guidDS, string guidOB, int xSW, int ySW, int xNE, int yNE)
        {
            if (m_GoToFrameDelegate != null)
                m_GoToFrameDelegate(m_sender, new _IVisUpdatesXEvents_GoToFrameEvent(guidDS, guidOB, xSW, ySW, xNE, yNE));
        }

        public void SelChanged()
        {
            if (m_SelChangedDelegate != null)
                m_SelChangedDelegate();
        }

        /// <summary>
        /// Both delegates null means no handler is left.
        /// </summary>
        public bool IsFree()
        {
            return m_GoToFrameDelegate == null && m_SelChangedDelegate == null;
        }
    }

    /// <summary>
    /// Advises the control's connection point on the first handler and unadvises it when the last
    /// handler of both events is removed.
    /// </summary>
    internal sealed class _IVisUpdatesXEvents_EventProvider : _IVisUpdatesXEvents_Event, IDisposable
    {
        private object m_container;
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_pIConnectionPoint;
        private _IVisUpdatesXEvents_SinkHelper m_sinkHelper = new _IVisUpdatesXEvents_SinkHelper();

        /// <summary>
        /// container has to implement IConnectionPointContainer, as Init casts it to that interface
        /// and throws otherwise.
        /// </summary>
        public _IVisUpdatesXEvents_EventProvider(object container)
        {
            m_container = container;
            m_sinkHelper.m_sender = container;
        }

        ~_IVisUpdatesXEvents_EventProvider()
        {
            Cleanup();
        }

        public void Dispose()
        {
            Cleanup();
            GC.SuppressFinalize(this);
        }

        private void Init()
        {
            Guid sinkGuid = typeof(_IVisUpdatesXEvents).GUID;
            ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)m_container).FindConnectionPoint(ref sinkGuid, out m_pIConnectionPoint);
            // The returned cookie names this connection for Unadvise in Cleanup.
            m_pIConnectionPoint.Advise(m_sinkHelper, out m_sinkHelper.m_cookie);
        }

        private void Cleanup()
        {
            lock (this)
            {
                if (m_pIConnectionPoint != null)
                {
                    try
                    {
                        // An Unadvise failure is ignored so the connection point is still released
                        // and cleared.
                        m_pIConnectionPoint.Unadvise(m_sinkHelper.m_cookie);
                    }
                    catch (Exception)
                    { }
                    Marshal.ReleaseComObject(m_pIConnectionPoint);
                    // Clearing the field lets the next add call Init again.
                    m_pIConnectionPoint = null;
                }
            }
        }

        public event _IVisUpdatesXEvents_GoToFrameEventHandler GoToFrame
        {
            add
            {
                lock (this)
                {
                    // Init runs before the delegate is stored, so if connecting throws, no handler
                    // is kept.
                    if (m_pIConnectionPoint == null)
                        Init();
                    m_sinkHelper.m_GoToFrameDelegate += value;
                }
            }
            remove
            {
                lock (this)
                {
                    m_sinkHelper.m_GoToFrameDelegate -= value;
                    // Only when both events are empty is the connection dropped; a remaining
                    // SelChanged handler keeps it.
                    if (m_sinkHelper.IsFree())
                        Cleanup();
                }
            }
        }

        public event _IVisUpdatesXEvents_SelChangedEventHandler SelChanged
        {
            add
            {
                lock (this)
                {
                    if (m_pIConnectionPoint == null)
                        Init();
                    m_sinkHelper.m_SelChangedDelegate += value;
                }
            }
            remove
            {
                lock (this)
                {
                    m_sinkHelper.m_SelChangedDelegate -= value;
                    if (m_sinkHelper.IsFree())
                        Cleanup();
                }
            }
        }
    }
}
