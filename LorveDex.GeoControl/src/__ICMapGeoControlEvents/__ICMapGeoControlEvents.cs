/*
 * Turns the geo control's seven outgoing callbacks into ordinary .NET events. SinkHelper is the
 * object handed to the control; each callback it receives is forwarded to every handler in the
 * matching delegate field, and exceptions are swallowed per handler. EventProvider wraps a
 * connection point container and exposes one event per callback. The first handler added to any
 * event looks up the connection point and advises the sink. When a removal leaves every delegate
 * field null, the sink is unadvised and the connection point released. Adds, removes and teardown
 * all lock the provider, and the next add after teardown connects again.
 */
namespace LorveDex.GeoControl.__ICMapGeoControlEvents
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using LorveDex.GeoControl.EventHandlers.ICMapGeoControlEvents;

    internal sealed class
    SinkHelper : _ICMapGeoControlEvents
    {
        /// <summary>
        /// Connection cookie written by EventProvider.Init through Advise and passed back to
        /// Unadvise. It is zero when the sink is not connected.
        /// </summary>
        public int m_cookie;
        /// <summary>
        /// There is one multicast delegate per callback. Null means no handler, and the dispatch
        /// methods then do nothing.
        /// </summary>
        public ehMouseAction m_delegateMouseAction = null;
        public ehSelfDraw m_delegateSelfDraw = null;
        public ehViewChanged m_delegateViewChanged = null;
        public ehAntigrounding m_delegateAntigrounding = null;
        public ehKeyAction m_delegateKeyAction = null;
        public ehFrameAction m_delegateFrameAction = null;
        public ehNotify m_delegateNotify = null;

        internal SinkHelper()
        {
            Cleanup();
        }
        public void Cleanup()
        {
            m_cookie = 0;
            m_delegateMouseAction = null;
            m_delegateSelfDraw = null;
            m_delegateViewChanged = null;
            m_delegateAntigrounding = null;
            m_delegateKeyAction = null;
            m_delegateFrameAction = null;
            m_delegateNotify = null;
        }

        /// <summary>
        /// True only when all seven fields are null. EventProvider checks this after a removal to
        /// decide whether to disconnect.
        /// </summary>
        public bool IsFree()
        {
            return (m_delegateMouseAction == null && m_delegateSelfDraw == null && m_delegateViewChanged == null
                && m_delegateAntigrounding == null && m_delegateKeyAction == null && m_delegateFrameAction == null
                && m_delegateNotify == null);
        }

        /// <summary>
        /// Calls every mouse handler in turn. The value left in handled is the one written by the
        /// last handler to run, and it stays 0 when there are none.
        /// </summary>
        public void MouseAction(int msg, int flags, int geoPointLa, int geoPointFi, int winPointX, int winPointY,
            out int handled)
        {
            // handled must be assigned before return even when no handler exists, so it starts at
            // 0.
            handled = 0;

            if (m_delegateMouseAction != null)
            {
                // Add accessors combine the new handler in front, so the list runs newest first
                // and the oldest handler writes last. For example, add A then B: B sets handled to
                // 1, A then sets 0, and the caller receives 0.
                foreach (ehMouseAction e in m_delegateMouseAction.GetInvocationList())
                {
                    // A throwing handler is skipped silently. Anything it already wrote to handled
                    // stays unless a later handler overwrites it.
                    try { e(msg, flags, geoPointLa, geoPointFi, winPointX, winPointY, out handled); }
                    catch (Exception) { }
                }
            }
        }

        /// <summary>
        /// Uses the same out rule as MouseAction: handled starts at 0 and the last handler to run
        /// decides it.
        /// </summary>
        public void SelfDraw(int hdc, int hdcMem, out int handled)
        {
            handled = 0;

            if (m_delegateSelfDraw != null)
            {
                foreach (ehSelfDraw e in m_delegateSelfDraw.GetInvocationList())
                {
                    try { e(hdc, hdcMem, out handled); }
                    catch (Exception) { }
                }
            }
        }

        /// <summary>
        /// Forwards the five values unchanged to each handler; nothing is returned to the caller.
        /// </summary>
        public void ViewChanged(int scale, int la, int fi, int azimuth, int dataScale)
        {
            if (m_delegateViewChanged != null)
            {
                foreach (ehViewChanged e in m_delegateViewChanged.GetInvocationList())
                {
                    try { e(scale, la, fi, azimuth, dataScale); }
                    catch (Exception) { }
                }
            }
        }

        /// <summary>
        /// objects and sectors are passed by reference along the chain. A handler sees any
        /// replacement made by the handlers before it, and the caller gets the final values.
        /// </summary>
        public void Antigrounding(int task, ref object objects, ref object sectors)
        {
            if (m_delegateAntigrounding != null)
            {
                foreach (ehAntigrounding e in m_delegateAntigrounding.GetInvocationList())
                {
                    try { e(task, ref objects, ref sectors); }
                    catch (Exception) { }
                }
            }
        }

        /// <summary>
        /// handled starts at 0 and follows the same last-writer rule as MouseAction.
        /// </summary>
        public void KeyAction(int msg, int wParam, int lParam, out int handled)
        {
            handled = 0;

            if (m_delegateKeyAction != null)
            {
                foreach (ehKeyAction e in m_delegateKeyAction.GetInvocationList())
                {
                    try { e(msg, wParam, lParam, out handled); }
                    catch (Exception) { }
                }
            }
        }

        /// <summary>
        /// x and y are passed by reference and handled is an out value. Handlers can change the
        /// coordinates seen by later handlers and by the caller; handled starts at 0.
        /// </summary>
        public void FrameAction(int msg, ref int x, ref int y, out int handled)
        {
            handled = 0;

            if (m_delegateFrameAction != null)
            {
                foreach (ehFrameAction e in m_delegateFrameAction.GetInvocationList())
                {
                    try { e(msg, ref x, ref y, out handled); }
                    catch (Exception) { }
                }
            }
        }

        /// <summary>
        /// data is passed by reference, so the value a handler leaves is passed to the next one and
        /// back to the caller.
        /// </summary>
        public void Notify(NotifyCode code, ref object data)
        {
            if (m_delegateNotify != null)
            {
                foreach (ehNotify e in m_delegateNotify.GetInvocationList())
                {
                    try { e(code, ref data); }
                    catch (Exception) { }
                }
            }
        }
    }

    /// <summary>
    /// Exposes the seven callbacks as events over one shared SinkHelper. It connects lazily and
    /// disconnects once no event has a handler.
    /// </summary>
    internal sealed class EventProvider : ICMapGeoControlEvents, IDisposable
    {
        /// <summary>
        /// Kept for the provider's lifetime so Init can look up the connection point again after a
        /// teardown.
        /// </summary>
        private IConnectionPointContainer m_pIConnectionPointContainer;
        /// <summary>
        /// Non-null exactly while the sink is advised. The add accessors test it to decide whether
        /// to call Init, and Cleanup sets it back to null.
        /// </summary>
        private IConnectionPoint m_pIConnectionPoint;

        /// <summary>
        /// Disconnects and drops all handlers, then suppresses the finalizer because Cleanup has
        /// already run. A later add would reconnect through Init.
        /// </summary>
        public void Dispose()
        {
            Cleanup();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// A single sink is shared by all seven events, so one Advise covers every callback and one
        /// Unadvise removes them all.
        /// </summary>
        private SinkHelper m_sinkHelper = new SinkHelper();

        /// <summary>
        /// The cast throws InvalidCastException if container does not implement
        /// IConnectionPointContainer, so a bad argument fails here rather than on the first add.
        /// </summary>
        public EventProvider(Object container)
        {
            m_pIConnectionPointContainer = (IConnectionPointContainer)container;
        }

        /// <summary>
        /// Covers providers that were never disposed. Cleanup does nothing when the sink is not
        /// connected.
        /// </summary>
        ~EventProvider()
        {
            Cleanup();
        }

        /// <summary>
        /// Called only under the provider lock while m_pIConnectionPoint is null. It finds the
        /// connection point by the GUID of the sink interface and advises the sink, and Advise
        /// writes the cookie straight into m_sinkHelper.m_cookie. If FindConnectionPoint throws,
        /// the exception leaves the add accessor before the handler is stored.
        /// </summary>
        private void Init()
        {
            Guid iidEvent = typeof(_ICMapGeoControlEvents).GUID;
            m_pIConnectionPointContainer.FindConnectionPoint(ref iidEvent, out m_pIConnectionPoint);
            m_pIConnectionPoint.Advise(m_sinkHelper, out m_sinkHelper.m_cookie);
        }

        private void Cleanup()
        {
            // The lock is reentrant, so calling Cleanup from a remove accessor that already holds
            // it does not deadlock.
            lock (this)
            {
                if (m_pIConnectionPoint != null)
                {
                    // Unadvise errors are swallowed so the sink is still reset and the reference
                    // still released.
                    try { m_pIConnectionPoint.Unadvise(m_sinkHelper.m_cookie); }
                    catch (Exception) { }

                    // Resets the cookie and clears every delegate field. Disconnecting therefore
                    // drops all handlers, not only the one just removed.
                    m_sinkHelper.Cleanup();

                    // Releases the runtime wrapper's reference to the connection point. Setting
                    // the field to null afterwards marks the provider as disconnected, so the next
                    // add calls Init.
                    Marshal.ReleaseComObject(m_pIConnectionPoint);
                    m_pIConnectionPoint = null;
                }
            }
        }

        #region _ICMapGeoControlEvents Members

        /// <summary>
        /// Adding a non-null handler connects first if needed, then puts the handler in front of
        /// the existing ones. Null is ignored.
        /// </summary>
        public event ehMouseAction MouseAction
        {
            add
            {
                if (value != null)
                {
                    lock (this)
                    {
                        // The connection is made before the handler is stored, so a failed Init
                        // leaves the delegate field unchanged.
                        if (m_pIConnectionPoint == null)
                            Init();

                        m_sinkHelper.m_delegateMouseAction = (ehMouseAction)
                            System.Delegate.Combine(value, m_sinkHelper.m_delegateMouseAction);
                    }
                }
            }

            // Removal does nothing for null or when no mouse handler is stored. Delegate.Remove
            // drops only the last matching occurrence, so a handler added twice needs two
            // removals.
            remove
            {
                if (value != null)
                {
                    lock (this)
                    {
                        if (m_sinkHelper.m_delegateMouseAction != null)
                        {
                            m_sinkHelper.m_delegateMouseAction = (ehMouseAction)
                                System.Delegate.Remove(m_sinkHelper.m_delegateMouseAction, value);

                            // Disconnects only when this removal leaves every callback without
                            // handlers. Handlers on other events keep the connection alive.
                            if (m_sinkHelper.IsFree())
                                Cleanup();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies the same lazy connect and disconnect-when-empty pattern as MouseAction to the
        /// SelfDraw field.
        /// </summary>
        public event ehSelfDraw SelfDraw
        {
            add
            {
                if (value != null)
                {
                    lock (this)
                    {
                        if (m_pIConnectionPoint == null)
                            Init();

                        m_sinkHelper.m_delegateSelfDraw = (ehSelfDraw)
                            System.Delegate.Combine(value, m_sinkHelper.m_delegateSelfDraw);
                    }
                }
            }

            remove
            {
                if (value != null)
                {
                    lock (this)
                    {
                        if (m_sinkHelper.m_delegateSelfDraw != null)
                        {
                            m_sinkHelper.m_delegateSelfDraw = (ehSelfDraw)
                                System.Delegate.Remove(m_sinkHelper.m_delegateSelfDraw, value);

                            if (m_sinkHelper.IsFree())
                                Cleanup();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// ViewChanged handlers share the one connection with the other events; adding one when any
        /// event already has handlers does not call Init again.
        /// </summary>
        public event ehViewChanged ViewChanged
        {
            add
            {
                if (value != null)
                {
                    lock (this)
                    {
                        if (m_pIConnectionPoint == null)
                            Init();

                        m_sinkHelper.m_delegateViewChanged = (ehViewChanged)
                           System.Delegate.Combine(value, m_sinkHelper.m_delegateViewChanged);
                    }
                }
            }

            remove
            {
                if (value != null)
                {
                    lock (this)
                    {
                        if (m_sinkHelper.m_delegateViewChanged != null)
                        {
                            m_sinkHelper.m_delegateViewChanged = (ehViewChanged)
                                System.Delegate.Remove(m_sinkHelper.m_delegateViewChanged, value);

                            if (m_sinkHelper.IsFree())
                                Cleanup();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removing the last Antigrounding handler disconnects only if all six other fields are
        /// already null.
        /// </summary>
        public event ehAntigrounding Antigrounding
        {
            add
            {
                if (value != null)
                {
                    lock (this)
                    {
                        if (m_pIConnectionPoint == null)
                            Init();

                        m_sinkHelper.m_delegateAntigrounding = (ehAntigrounding)
                            System.Delegate.Combine(value, m_sinkHelper.m_delegateAntigrounding);
                    }
                }
            }

            remove
            {
                if (value != null)
                {
                    lock (this)
                    {
                        if (m_sinkHelper.m_delegateAntigrounding != null)
                        {
                            m_sinkHelper.m_delegateAntigrounding = (ehAntigrounding)
                                System.Delegate.Remove(m_sinkHelper.m_delegateAntigrounding, value);

                            if (m_sinkHelper.IsFree())
                                Cleanup();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// KeyAction handlers run newest first, so the earliest one added has the last word on
        /// handled.
        /// </summary>
        public event ehKeyAction KeyAction
        {
            add
            {
                if (value != null)
                {
                    lock (this)
                    {
                        if (m_pIConnectionPoint == null)
                            Init();

                        m_sinkHelper.m_delegateKeyAction = (ehKeyAction)
                            System.Delegate.Combine(value, m_sinkHelper.m_delegateKeyAction);
                    }
                }
            }

            remove
            {
                if (value != null)
                {
                    lock (this)
                    {
                        if (m_sinkHelper.m_delegateKeyAction != null)
                        {
                            m_sinkHelper.m_delegateKeyAction = (ehKeyAction)
                                System.Delegate.Remove(m_sinkHelper.m_delegateKeyAction, value);

                            if (m_sinkHelper.IsFree())
                                Cleanup();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// FrameAction handlers added here also see x and y as changed by the handlers that ran
        /// before them.
        /// </summary>
        public event ehFrameAction FrameAction
        {
            add
            {
                if (value != null)
                {
                    lock (this)
                    {
                        if (m_pIConnectionPoint == null)
                            Init();

                        m_sinkHelper.m_delegateFrameAction = (ehFrameAction)
                            System.Delegate.Combine(value, m_sinkHelper.m_delegateFrameAction);
                    }
                }
            }

            remove
            {
                if (value != null)
                {
                    lock (this)
                    {
                        if (m_sinkHelper.m_delegateFrameAction != null)
                        {
                            m_sinkHelper.m_delegateFrameAction = (ehFrameAction)
                                System.Delegate.Remove(m_sinkHelper.m_delegateFrameAction, value);

                            if (m_sinkHelper.IsFree())
                                Cleanup();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Notify follows the same pattern. Its removal, like every other removal, calls Cleanup
        /// only through IsFree.
        /// </summary>
        public event ehNotify Notify
        {
            add
            {
                if (value != null)
                {
                    lock (this)
                    {
                        if (m_pIConnectionPoint == null)
                            Init();

                        m_sinkHelper.m_delegateNotify = (ehNotify)
                            System.Delegate.Combine(value, m_sinkHelper.m_delegateNotify);
                    }
                }
            }

            remove
            {
                if (value != null)
                {
                    lock (this)
                    {
                        if (m_sinkHelper.m_delegateNotify != null)
                        {
                            m_sinkHelper.m_delegateNotify = (ehNotify)
                                System.Delegate.Remove(m_sinkHelper.m_delegateNotify, value);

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
