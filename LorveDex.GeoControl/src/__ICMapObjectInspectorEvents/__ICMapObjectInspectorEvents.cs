/*
 * Exposes the object inspector's single selection callback as a .NET event. SinkHelper is the
 * object advised on the control; it forwards each callback to every stored handler and swallows
 * exceptions per handler. EventProvider connects the sink when the first handler is added and
 * disconnects it when removal leaves no handler. A later add connects again. Every change happens
 * under the provider lock.
 */
namespace LorveDex.GeoControl.__ICMapObjectInspectorEvents
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using LorveDex.GeoControl.EventHandlers.ICMapObjectInspectorEvents;

    internal sealed class
    SinkHelper : _ICMapObjectInspectorEvents
    {
        /// <summary>
        /// Cookie written by Advise in EventProvider.Init and used by Unadvise. Cleanup resets it
        /// to zero.
        /// </summary>
        public int m_cookie;
        public ehSelectObject m_delegateSelectObject = null;

        internal SinkHelper()
        {
            Cleanup();
        }

        public void Cleanup()
        {
            m_cookie = 0;
            m_delegateSelectObject = null;
        }

        /// <summary>
        /// With only one delegate field, this is true exactly when no SelectObject handler remains.
        /// </summary>
        public bool IsFree()
        { return (m_delegateSelectObject == null); }

        public void SelectObject(string selObjectGUID)
        {
            if (m_delegateSelectObject != null)
            {
                // Handlers run one by one, newest first, and an exception in one does not stop the
                // rest or reach the caller.
                foreach (ehSelectObject e in m_delegateSelectObject.GetInvocationList())
                {
                    try { e(selObjectGUID); }
                    catch (Exception) { }
                }
            }
        }
    }

    /// <summary>
    /// Owns the one sink and the connection point for that sink's interface.
    /// </summary>
    internal sealed class EventProvider : ICMapObjectInspectorEvents, IDisposable
    {
        private IConnectionPointContainer m_pIConnectionPointContainer;
        private IConnectionPoint m_pIConnectionPoint;

        /// <summary>
        /// Disconnects and clears the handler, then skips the finalizer because Cleanup has already
        /// run.
        /// </summary>
        public void Dispose()
        {
            Cleanup();
            GC.SuppressFinalize(this);
        }


        private SinkHelper m_sinkHelper = new SinkHelper();

        public EventProvider(Object container)
        {
            // The cast throws InvalidCastException when container does not implement
            // IConnectionPointContainer.
            m_pIConnectionPointContainer = (IConnectionPointContainer)container;
        }

        ~EventProvider()
        {
            Cleanup();
        }

        /// <summary>
        /// Runs only under the lock while disconnected. It finds the connection point by the sink
        /// interface's GUID and advises the sink, which receives the cookie.
        /// </summary>
        private void Init()
        {
            Guid iidEvent = typeof(_ICMapObjectInspectorEvents).GUID;
            m_pIConnectionPointContainer.FindConnectionPoint(ref iidEvent, out m_pIConnectionPoint);
            m_pIConnectionPoint.Advise(m_sinkHelper, out m_sinkHelper.m_cookie);
        }

        private void Cleanup()
        {
            lock (this)
            {
                if (m_pIConnectionPoint != null)
                {
                    // A failed Unadvise is ignored so the sink is still reset and the connection
                    // point still released.
                    try { m_pIConnectionPoint.Unadvise(m_sinkHelper.m_cookie); }
                    catch (Exception) { }

                    m_sinkHelper.Cleanup();

                    Marshal.ReleaseComObject(m_pIConnectionPoint);
                    // Setting this to null marks the provider as disconnected, so the next add
                    // calls Init again.
                    m_pIConnectionPoint = null;
                }
            }
        }

        #region _ICMapObjectInspectorEvents Members

        public event ehSelectObject SelectObject
        {
            add
            {
                if (value != null)
                {
                    lock (this)
                    {
                        // The connection is made before the handler is combined in, so a failing
                        // Init stores nothing.
                        if (m_pIConnectionPoint == null)
                            Init();

                        m_sinkHelper.m_delegateSelectObject = (ehSelectObject)
                            System.Delegate.Combine(value, m_sinkHelper.m_delegateSelectObject);
                    }
                }
            }

            remove
            {
                if (value != null)
                {
                    lock (this)
                    {
                        if (m_sinkHelper.m_delegateSelectObject != null)
                        {
                            m_sinkHelper.m_delegateSelectObject = (ehSelectObject)
                                System.Delegate.Remove(m_sinkHelper.m_delegateSelectObject, value);

                            // Because there is only one event, removing the last SelectObject
                            // handler always disconnects.
                            if (m_sinkHelper.IsFree())
                                Cleanup();
                        }
                    }
                }
            }
        }

        #endregion
    }
}
