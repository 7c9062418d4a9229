/*
 * Receives the three manager callbacks as the sink object and passes each one on to the handlers
 * stored in its public delegate fields, calling them one at a time. The cookie and delegate fields
 * are public so other code can set them. Cleanup resets all of them, and IsFree reports true only
 * when all three delegate fields are null.
 */
namespace LorveDex.GeoControl.__ICMapCM93ManagerEvents
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using LorveDex.GeoControl.EventHandlers.ICMapCM93ManagerEvents;

    internal sealed class
    SinkHelper : _ICMapCM93ManagerEvents
    {
        /// <summary>
        /// Connection cookie kept for whoever advises this sink. Cleanup resets it to zero.
        /// </summary>
        public int m_cookie;
        public ehDisplayTypeChanged m_delegateDisplayTypeChanged = null;
        public ehGDBListChanged m_delegateGDBListChanged = null;
        public ehDataSetLoadStatus m_delegateDataSetLoadStatus = null;

        internal SinkHelper()
        {
            Cleanup();
        }
        public void Cleanup()
        {
            m_cookie = 0;
            m_delegateDisplayTypeChanged = null;
            m_delegateGDBListChanged = null;
            m_delegateDataSetLoadStatus = null;
        }

        public bool IsFree()
        { return (m_delegateDisplayTypeChanged == null && m_delegateGDBListChanged == null && m_delegateDataSetLoadStatus == null); }

        public void DisplayTypeChanged(int type, string mapViewName, string pageName)
        {
            if (m_delegateDisplayTypeChanged != null)
            {
                // Each handler is called separately inside its own try. An exception from one
                // handler is swallowed, the rest still run, and none reaches the caller of the
                // sink.
                foreach (ehDisplayTypeChanged e in m_delegateDisplayTypeChanged.GetInvocationList())
                {
                    try { e(type, mapViewName, pageName); }
                    catch (Exception) { }
                }
            }
        }

        public void GDBListChanged()
        {
            if (m_delegateGDBListChanged != null)
            {
                foreach (ehGDBListChanged e in m_delegateGDBListChanged.GetInvocationList())
                {
                    try { e(); }
                    catch (Exception) { }
                }
            }
        }

        public void DataSetLoadStatus(int hrStatus, ref Guid guidDataSet)
        {
            if (m_delegateDataSetLoadStatus != null)
            {
                foreach (ehDataSetLoadStatus e in m_delegateDataSetLoadStatus.GetInvocationList())
                {
                    // guidDataSet is passed by reference down the chain, so a change made by one
                    // handler is what the next handler and the caller see.
                    try { e(hrStatus, ref guidDataSet); }
                    catch (Exception) { }
                }
            }
        }
    }
} // namespace __ICMapCM93ManagerEvents
