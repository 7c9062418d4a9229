/*
 * Relays the chart engine's per-priority-layer drawing notifications from COM to .NET delegates.
 * EventProvider is built on the engine object's connection point container and holds one
 * SinkHelper. The first handler added to either event finds the connection point and advises the
 * sink, and removing the last handler of both events unadvises it. The engine then calls the sink,
 * which runs each registered handler in turn. Both event accessors and Cleanup lock on the
 * provider, so the connection state and the handler lists change together.
 */
using System;
using System.Runtime.InteropServices;

namespace LorveDex.GeoPres.__IGeoDrawEvents
{
    using IGeoDrawEvents = LorveDex.GeoPres.EventHandlers.IGeoDrawEvents;

    /// <summary>
    /// COM sink of the drawing events; it hands each one to the .NET handlers with the device
    /// context as an IntPtr.
    /// </summary>
    internal sealed class SinkHelper : _IGeoDrawEvents
    {
        /// <summary>
        /// Cookie returned by Advise and passed back to Unadvise; Cleanup sets it back to 0.
        /// </summary>
        public int m_cookie;
        public IGeoDrawEvents.ehBeforeZPriorityLayer m_delegateBeforeZPriorityLayer;
        public IGeoDrawEvents.ehAfterZPriorityLayer m_delegateAfterZPriorityLayer;
        internal SinkHelper()
        {
            Cleanup();
        }
        public void Cleanup()
        {
            m_cookie = 0;
            m_delegateBeforeZPriorityLayer = null;
            m_delegateAfterZPriorityLayer = null;
        }
        /// <summary>
        /// Both lists must be empty; with only one event's handlers removed, the connection stays
        /// advised.
        /// </summary>
        public bool IsFree()
        {
            return (null == m_delegateBeforeZPriorityLayer) && (null == m_delegateAfterZPriorityLayer);
        }
        #region _IGeoDrawEvents Event Handlers
        /// <summary>
        /// BREAK from any handler is returned at once; otherwise SKIP from any handler wins over
        /// ACCEPT. A handler that throws counts as ACCEPT.
        /// </summary>
        public IGeoDrawEventsResult BeforeZPriorityLayer(int hDC, int lZPriority)
        {
            IGeoDrawEventsResult iRes = IGeoDrawEventsResult.ACCEPT;
            if (null != m_delegateBeforeZPriorityLayer)
            {
                // Handlers are called one at a time so each verdict can be checked and one
                // throwing handler does not stop the rest.
                foreach (IGeoDrawEvents.ehBeforeZPriorityLayer callback in m_delegateBeforeZPriorityLayer.GetInvocationList())
                {
                    try
                    {
                        IGeoDrawEventsResult res = callback(new IntPtr(hDC), lZPriority);
                        if (res == IGeoDrawEventsResult.BREAK)
                            return res;
                        if (res == IGeoDrawEventsResult.SKIP)
                            iRes = res;
                    }
                    catch (Exception)
                    { }
                }
            }
            return iRes;
        }
        /// <summary>
        /// No verdict is gathered here: every handler runs, and exceptions are dropped so the
        /// engine never sees them.
        /// </summary>
        public void AfterZPriorityLayer(int hDC, int lZPriority)
        {
            if (null != m_delegateAfterZPriorityLayer)
            {
                foreach (IGeoDrawEvents.ehAfterZPriorityLayer callback in m_delegateAfterZPriorityLayer.GetInvocationList())
                {
                    try
                    {
                        callback(new IntPtr(hDC), lZPriority);
                    }
                    catch (Exception)
                    { }
                }
            }
        }
        #endregion
    };

    /// <summary>
    /// Advises the drawing events' connection point on the first handler and unadvises it when the
    /// last handler of both events is removed.
    /// </summary>
    internal sealed class EventProvider : LorveDex.GeoPres.IGeoDrawEvents, IDisposable
    {
        /// <summary>
        /// The constructor casts the container it is given, so an object without connection points
        /// fails at construction rather than at the first add.
        /// </summary>
        System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_pIConnectionPointContainer = null;
        System.Runtime.InteropServices.ComTypes.IConnectionPoint m_pIConnectionPoint = null;
        #region IDisposable Members
        public void Dispose()
        {
            Cleanup();
            GC.SuppressFinalize(this);
        }
        #endregion
        SinkHelper m_sinkHelper;
        public EventProvider(object container)
        {
            m_sinkHelper = new SinkHelper();
            m_pIConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)container;
        }
        /// <summary>
        /// Unadvises and releases the connection point if Dispose was never called.
        /// </summary>
        ~EventProvider()
        {
            Cleanup();
        }
        private void Init()
        {
            Guid sinkGuid = typeof(_IGeoDrawEvents).GUID;
            // The connection point is looked up by the GUID of the sink interface that SinkHelper
            // implements.
            m_pIConnectionPointContainer.FindConnectionPoint(ref sinkGuid, out m_pIConnectionPoint);
            // The cookie is written straight into the sink, where Cleanup reads it for Unadvise.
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
                        // A failed Unadvise is ignored so the sink is still cleared and the
                        // connection point still released.
                        m_pIConnectionPoint.Unadvise(m_sinkHelper.m_cookie);
                    }
                    catch (Exception)
                    { }
                    // This also drops every handler of both events, so Dispose leaves neither
                    // event with handlers.
                    m_sinkHelper.Cleanup();
                    Marshal.ReleaseComObject(m_pIConnectionPoint);
                    // Nulling the field makes the next add call Init and advise again.
                    m_pIConnectionPoint = null;
                }
            }
        }
        public event IGeoDrawEvents.ehBeforeZPriorityLayer BeforeZPriorityLayer
        {
            add
            {
                // A null handler neither advises the connection nor changes the list.
                if (value == null)
                    return;
                lock (this)
                {
                    if (m_pIConnectionPoint == null)
                        Init();
                    // Combine(value, existing) puts the new handler first: after adding A and then
                    // B, B runs first, so a BREAK from B means A is never called.
                    m_sinkHelper.m_delegateBeforeZPriorityLayer = (IGeoDrawEvents.ehBeforeZPriorityLayer)Delegate.Combine(value, m_sinkHelper.m_delegateBeforeZPriorityLayer);
                }
            }
            remove
            {
                if (value == null)
                    return;
                lock (this)
                {
                    // With no handlers registered there is nothing to remove, and Cleanup is not
                    // reached.
                    if (m_sinkHelper.m_delegateBeforeZPriorityLayer != null)
                    {
                        m_sinkHelper.m_delegateBeforeZPriorityLayer = (IGeoDrawEvents.ehBeforeZPriorityLayer)Delegate.Remove(m_sinkHelper.m_delegateBeforeZPriorityLayer, value);
                        // Unadvise only once the other event has no handlers either.
                        if (m_sinkHelper.IsFree())
                            Cleanup();
                    }
                }
            }
        }
        public event IGeoDrawEvents.ehAfterZPriorityLayer AfterZPriorityLayer
        {
            add
            {
                if (value == null)
                    return;
                lock (this)
                {
                    if (m_pIConnectionPoint == null)
                        Init();
                    // As with BeforeZPriorityLayer, the most recently added handler is called
                    // first.
                    m_sinkHelper.m_delegateAfterZPriorityLayer = (IGeoDrawEvents.ehAfterZPriorityLayer)Delegate.Combine(value, m_sinkHelper.m_delegateAfterZPriorityLayer);
                }
            }
            remove
            {
                if (value == null)
                    return;
                lock (this)
                {
                    if (m_sinkHelper.m_delegateAfterZPriorityLayer != null)
                    {
                        m_sinkHelper.m_delegateAfterZPriorityLayer = (IGeoDrawEvents.ehAfterZPriorityLayer)Delegate.Remove(m_sinkHelper.m_delegateAfterZPriorityLayer, value);
                        if (m_sinkHelper.IsFree())
                            Cleanup();
                    }
                }
            }
        }
    };
}
