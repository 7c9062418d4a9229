/*
 * Exposes the geodatabase search's progress callback as a .NET event. SinkHelper is the object
 * advised on the source; it hands each callback's three counts to every stored handler and
 * swallows exceptions per handler. EventProvider advises the sink when the first handler is added
 * and unadvises it, releasing the connection point, when the last one is removed. A later add
 * reconnects. All changes run under the provider lock.
 */
namespace LorveDex.GeoControl.__IFindInGeoDatabaseEvents
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using LorveDex.GeoControl.EventHandlers.IFindInGeoDatabaseEvents;

    internal sealed class
    SinkHelper : _IFindInGeoDatabaseEvents
    {
        /// <summary>
        /// Cookie filled by Advise in EventProvider.Init and passed to Unadvise. Cleanup resets it
        /// to zero.
        /// </summary>
        public int m_cookie;
        public ehAction m_delegateAction = null;
        internal SinkHelper()
        {
            Cleanup();
        }
        public void Cleanup()
        {
            m_cookie = 0;
            m_delegateAction = null;
        }
        /// <summary>
        /// True exactly when no Action handler is stored, since this is the only delegate field.
        /// </summary>
        public bool IsFree()
        { return (m_delegateAction == null); }

        public void Action(int indxDataset, int countDataset, int countFoundObject)
        {
            if (m_delegateAction != null)
            {
                // Each handler is called on its own, newest first, with exceptions swallowed so
                // later handlers still receive the counts.
                foreach (ehAction e in m_delegateAction.GetInvocationList())
                {
                    try { e(indxDataset, countDataset, countFoundObject); }
                    catch (Exception) { }
                }
            }
        }
    }

    /// <summary>
    /// Connects one shared sink lazily and disconnects it once the only event has no handlers.
    /// </summary>
    internal sealed class EventProvider : IFindInGeoDatabaseEvents, IDisposable
    {
        private IConnectionPointContainer m_pIConnectionPointContainer;
        private IConnectionPoint m_pIConnectionPoint;

        /// <summary>
        /// Disconnects and drops the handler, then suppresses the finalizer because Cleanup has
        /// already run.
        /// </summary>
        public void Dispose()
        {
            Cleanup();
            GC.SuppressFinalize(this);
        }


        private SinkHelper m_sinkHelper = new SinkHelper();

        public EventProvider(Object container)
        {
            // Throws InvalidCastException here if container does not implement
            // IConnectionPointContainer.
            m_pIConnectionPointContainer = (IConnectionPointContainer)container;
        }

        ~EventProvider()
        {
            Cleanup();
        }

        /// <summary>
        /// Called under the lock only while disconnected. The connection point is found by the sink
        /// interface's GUID, and Advise writes the cookie into the sink.
        /// </summary>
        private void Init()
        {
            Guid iidEvent = typeof(_IFindInGeoDatabaseEvents).GUID;
            m_pIConnectionPointContainer.FindConnectionPoint(ref iidEvent, out m_pIConnectionPoint);
            m_pIConnectionPoint.Advise(m_sinkHelper, out m_sinkHelper.m_cookie);
        }

        private void Cleanup()
        {
            // The lock is reentrant, so this call from inside the remove accessor's lock is
            // allowed.
            lock (this)
            {
                if (m_pIConnectionPoint != null)
                {
                    // Unadvise errors are ignored so the reset and release below still happen.
                    try { m_pIConnectionPoint.Unadvise(m_sinkHelper.m_cookie); }
                    catch (Exception) { }

                    m_sinkHelper.Cleanup();

                    Marshal.ReleaseComObject(m_pIConnectionPoint);
                    m_pIConnectionPoint = null;
                }
            }
        }

        #region IFindInGeoDatabaseEvents Members

        public event ehAction Action
        {
            add
            {
                if (value != null)
                {
                    lock (this)
                    {
                        // Connects before storing, so a handler is kept only if Init succeeded.
                        if (m_pIConnectionPoint == null)
                            Init();

                        m_sinkHelper.m_delegateAction = (ehAction)
                            System.Delegate.Combine(value, m_sinkHelper.m_delegateAction);
                    }
                }
            }

            remove
            {
                if (value != null)
                {
                    lock (this)
                    {
                        if (m_sinkHelper.m_delegateAction != null)
                        {
                            // Delegate.Remove drops only the last matching occurrence, so a
                            // handler added twice stays registered after one removal.
                            m_sinkHelper.m_delegateAction = (ehAction)
                                System.Delegate.Remove(m_sinkHelper.m_delegateAction, value);

                            // Once the last handler is removed, Cleanup unadvises the sink and
                            // releases the connection point.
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
