/*
 * Receives MouseAction callbacks from a COM connection point and routes them to .NET delegates.
 * _IWeatherGraphEvents_SinkHelper is the sink object, one per subscribed delegate, each holding
 * its own advise cookie. _IWeatherGraphEvents_EventProvider wraps a connection-point container,
 * finds the connection point on the first subscription, keeps the advised helpers in a list and
 * unadvises them on removal, releasing the connection point once the list empties so a later
 * subscription starts over. Dispose or Finalize unadvises every remaining helper, and all of this
 * shared state is guarded by locking the provider.
 */
using System;
using System.Collections;

namespace LorveDex.WeatherAX
{
    /// <include file='doc\IWeatherGraphEvents_SinkHelper.uex' path='docs/doc[@for="_IWeatherGraphEvents_SinkHelper"]/*' />
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class _IWeatherGraphEvents_SinkHelper : _IWeatherGraphEvents
    {
        /// <include file='doc\IWeatherGraphEvents_SinkHelper.uex' path='docs/doc[@for="_IWeatherGraphEvents_SinkHelper.m_dwCookie"]/*' />
        public int m_dwCookie;
        /// <include file='doc\IWeatherGraphEvents_SinkHelper.uex' path='docs/doc[@for="_IWeatherGraphEvents_SinkHelper.m_MouseActionDelegate"]/*' />
        public _IWeatherGraphEvents_MouseActionEventHandler m_MouseActionDelegate;

        /// <include file='doc\IWeatherGraphEvents_SinkHelper.uex' path='docs/doc[@for="_IWeatherGraphEvents_SinkHelper.MouseAction"]/*' />
        public void MouseAction(double num1)
        {
            // The delegate is assigned after Advise, so a callback that arrives in between finds
            // it null and is ignored.
            if (m_MouseActionDelegate != null)
                m_MouseActionDelegate(num1);
        }
    }

    internal sealed class _IWeatherGraphEvents_EventProvider : _IWeatherGraphEvents_Event, IDisposable
    {
        private ArrayList m_aEventSinkHelpers;
        private System.Runtime.InteropServices.UCOMIConnectionPoint m_ConnectionPoint;
        private System.Runtime.InteropServices.UCOMIConnectionPointContainer
            m_ConnectionPointContainer;

        /// <summary>
        /// The passed object must implement the connection-point container interface, or this cast
        /// throws InvalidCastException.
        /// </summary>
        public _IWeatherGraphEvents_EventProvider(object obj1)
        { m_ConnectionPointContainer = (System.Runtime.InteropServices.
                 UCOMIConnectionPointContainer)obj1; }

        public void Dispose()
        {
            // The cleanup runs here, then the runtime is told not to finalize the object a second
            // time.
            Finalize();
            GC.SuppressFinalize(this);
        }

        public void Finalize()
        {
            lock (this)
            {
                try
                {
                    // Null means nothing was ever advised or everything has already been removed,
                    // so there is nothing to unadvise.
                    if (m_ConnectionPoint == null)
                    return;

                    int num1 = m_aEventSinkHelpers.Count;
                    for (int num2 = 0; num2 < num1; num2++)
                    {
                        _IWeatherGraphEvents_SinkHelper helper1 =
                            (_IWeatherGraphEvents_SinkHelper)m_aEventSinkHelpers[num2];
                        m_ConnectionPoint.Unadvise(helper1.m_dwCookie);
                    }
                    System.Runtime.InteropServices.Marshal.
                        ReleaseComObject(m_ConnectionPoint);
                }
                catch (Exception)
                {
                    return;
                }
            }
        }

        private void Init()
        {
            System.Runtime.InteropServices.UCOMIConnectionPoint point1 = null;
            // These 16 bytes form the interface id passed to FindConnectionPoint.
            byte[] buffer1 = { 0x2d, 0x8a, 0xf9, 0xf9, 0xad, 0xdd, 0xa2,
                                 0x48, 0xae, 0x15, 0xaf, 0x30, 0xc3, 0x81,
                                 0xdf, 0x93 };
            Guid guid1 = new Guid(buffer1);

            m_ConnectionPointContainer.FindConnectionPoint(ref guid1, out
                point1);
            m_ConnectionPoint = point1;
            // A fresh list pairs with the newly found connection point; remove resets both to null
            // together.
            m_aEventSinkHelpers = new ArrayList();
        }

        public event _IWeatherGraphEvents_MouseActionEventHandler MouseAction
        {
            add
            {
                _IWeatherGraphEvents_SinkHelper helper1;

                lock (this)
                {
                    // Lazy setup: the connection point is looked up on the first subscription and
                    // again after the last one was removed.
                    if (m_ConnectionPoint == null) Init();
                    helper1 = new _IWeatherGraphEvents_SinkHelper();
                    // Advise writes the cookie straight into the helper, and remove and Finalize
                    // later hand that cookie to Unadvise.
                    m_ConnectionPoint.Advise(helper1, out helper1.m_dwCookie);
                    helper1.m_MouseActionDelegate = value;
                    m_aEventSinkHelpers.Add(helper1);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        foreach (_IWeatherGraphEvents_SinkHelper helper1 in 
                            m_aEventSinkHelpers)
                        {
                            // Delegates are compared by value, so the first helper holding an
                            // equal delegate is the one removed.
                            if (helper1 != null && helper1.m_MouseActionDelegate != null
 && helper1.m_MouseActionDelegate == value)
                            {
                                m_ConnectionPoint.Unadvise(helper1.m_dwCookie);
                                m_aEventSinkHelpers.Remove(helper1);
                                // Leaving right after Remove matters, because enumerating an
                                // ArrayList further after changing it throws
                                // InvalidOperationException.
                                break;
                            }
                        }

                        // Once no helper is left, the connection point is released and both fields
                        // are nulled, so the next add runs Init again.
                        if (m_aEventSinkHelpers.Count <= 0)
                        {
                            System.Runtime.InteropServices.Marshal.
                                ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                    }
                }
            }
        }
    }
}
