using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace LorveDex.GeoControl
{
	namespace __ICMapCM93ManagerEvents
	{
		/// <summary>
		/// EventProvider handles connection point management and event firing.
		/// </summary>
		internal sealed class EventProvider : ICMapCM93ManagerEvents, IDisposable
		{
			#region fields

			/// <summary>
			/// Underlying connection point container.
			/// </summary>
			private IConnectionPointContainer m_pIConnectionPointContainer = null;

			/// <summary>
			/// Connection point for our event interface.
			/// </summary>
			private IConnectionPoint m_pIConnectionPoint = null;

			/// <summary>
			/// Private helper class that serves as event sink for
			/// underlying connection point.
			/// </summary>
			private SinkHelper m_sinkHelper = new SinkHelper();

			#endregion

			#region Constructors, Initialization and clean-up.

			/// <summary>
			/// Bind to connection point container.
			/// </summary>
			/// <param name="container">Connection point container containing the service.</param>
			public EventProvider(object container)
			{
				// The cast throws InvalidCastException at once if the object is not a connection
				// point container, so a wrong object fails here and not on first subscription.
				m_pIConnectionPointContainer = (IConnectionPointContainer)container;
			}

			/// <summary>
			/// Destructor to ensure clean-up.
			/// </summary>
			~EventProvider()
			{
				// Runs only when Dispose was not called; it unadvises so the server stops holding
				// a sink for an object that is being collected.
				Cleanup();
			}

			/// <summary>
			/// Initialize the connection 
			/// </summary>
			private void Init()
			{
				// The connection point is looked up by the GUID of the source interface, so the
				// sink must answer for exactly that interface.
				System.Guid guid = typeof(_ICMapCM93ManagerEvents).GUID;
				// Runs only from an add accessor under the lock, so two first subscribers cannot
				// advise twice.
				m_pIConnectionPointContainer.FindConnectionPoint(ref guid, out m_pIConnectionPoint);

				// Advise the connection point.
				m_pIConnectionPoint.Advise(m_sinkHelper, out m_sinkHelper.m_cookie);
			}

			/// <summary>
			/// Cleanup - unadvises the connection point if required.	
			/// </summary>
			private void Cleanup()
			{
				// Lock this for thread safety.
				// CAUTION: Dispose()/Finalize() must not call clients
				// (i.e. the event handler into the application) for
				// thread safety reasons.
				lock(this)
				{	// If we are connected, unadvise.
					// A null connection point means never connected or already cleaned up, which
					// makes repeated Dispose and a later finalizer harmless.
					if (null!=m_pIConnectionPoint)
					{
						// Unhook the underlying connection point.
						// Do it protected - Unadvise may throw for various reasons,
						// including shutdown race conditions.
						try
						{	m_pIConnectionPoint.Unadvise(m_sinkHelper.m_cookie);
						}
						catch(Exception)
						{	// Eat the exception.	If the client is not around to handle events,
							// we don't care, and the server doesn't need to know.
						}

						// Our event sink is disconnected.
						m_sinkHelper.Cleanup();

						// Release the connection point (not strictly required).
						System.Runtime.InteropServices.Marshal.ReleaseComObject(m_pIConnectionPoint);

						// Remove reference to the connection point.
						m_pIConnectionPoint = null;
					}
				}
			}
			#region IDisposable Members

			/// <summary>
			/// Standard Dispose - calls cleanup and suppresses finalize.
			/// </summary>
			public void Dispose()
			{
				// Cleanup takes the same lock as the accessors, so disposing cannot interleave
				// with an add or remove in progress.
				Cleanup();
				// After an explicit cleanup the finalizer has nothing left to do.
				System.GC.SuppressFinalize(this);
			}
			#endregion

			#endregion

			#region Events

			/// <summary>
			/// Each of the three events follows the same rule: connect on the first handler and
			/// disconnect once the sink holds no handlers of any kind.
			/// </summary>
			public event LorveDex.GeoControl.EventHandlers.ICMapCM93ManagerEvents.ehDisplayTypeChanged DisplayTypeChanged
			{
				add
				{
					// Null handlers are ignored so that adding them never advises the server.
					if (null!=value)
					{
						lock(this)
						{
							// Connect on first subscription.
							if (null==m_pIConnectionPoint)
							{
								Init();
							}
							// The new handler is placed ahead of the existing ones, so later
							// subscribers are invoked first.
							m_sinkHelper.m_delegateDisplayTypeChanged = (LorveDex.GeoControl.EventHandlers.ICMapCM93ManagerEvents.ehDisplayTypeChanged)Delegate.Combine(value, m_sinkHelper.m_delegateDisplayTypeChanged);
						}
					}
				}
				remove
				{
					if (null!=value)
					{
						lock(this)
						{
							// Removing from an empty list does nothing, so an unmatched remove
							// never triggers a disconnect.
							if (null!=m_sinkHelper.m_delegateDisplayTypeChanged)
							{
								// Delegate.Remove drops only the last matching occurrence; a
								// handler added twice must be removed twice.
								m_sinkHelper.m_delegateDisplayTypeChanged = (LorveDex.GeoControl.EventHandlers.ICMapCM93ManagerEvents.ehDisplayTypeChanged)Delegate.Remove(m_sinkHelper.m_delegateDisplayTypeChanged, value);
								// Disconnect when no handlers are left.
								if (m_sinkHelper.IsFree())
								{
									// IsFree covers all three handler lists, so removing the last
									// handler of one event keeps the link open while the others
									// still have handlers.
									Cleanup();
								}
							}
						}
					}
				}
			}

			public event LorveDex.GeoControl.EventHandlers.ICMapCM93ManagerEvents.ehGDBListChanged GDBListChanged
			{
				add
				{
					if (null!=value)
					{
						lock(this)
						{
							if (null==m_pIConnectionPoint)
							{
								Init();
							}
							// Adding to this event can be the first subscription, and then it
							// opens the connection for all three events.
							m_sinkHelper.m_delegateGDBListChanged = (LorveDex.GeoControl.EventHandlers.ICMapCM93ManagerEvents.ehGDBListChanged)Delegate.Combine(value, m_sinkHelper.m_delegateGDBListChanged);
						}
					}
				}
				remove
				{
					if (null!=value)
					{
						lock(this)
						{
							if (null!=m_sinkHelper.m_delegateGDBListChanged)
							{
								m_sinkHelper.m_delegateGDBListChanged = (LorveDex.GeoControl.EventHandlers.ICMapCM93ManagerEvents.ehGDBListChanged)Delegate.Remove(m_sinkHelper.m_delegateGDBListChanged, value);
								// The connection closes only when every event is left without
								// handlers.
								if (m_sinkHelper.IsFree())
								{
									Cleanup();
								}
							}
						}
					}
				}
			}

			public event LorveDex.GeoControl.EventHandlers.ICMapCM93ManagerEvents.ehDataSetLoadStatus DataSetLoadStatus
			{
				add
				{
					if (null!=value)
					{
						lock(this)
						{
							if (null==m_pIConnectionPoint)
							{
								Init();
							}
							m_sinkHelper.m_delegateDataSetLoadStatus = (LorveDex.GeoControl.EventHandlers.ICMapCM93ManagerEvents.ehDataSetLoadStatus)Delegate.Combine(value, m_sinkHelper.m_delegateDataSetLoadStatus);
						}
					}
				}
				remove
				{
					if (null!=value)
					{
						lock(this)
						{
							if (null!=m_sinkHelper.m_delegateDataSetLoadStatus)
							{
								m_sinkHelper.m_delegateDataSetLoadStatus = (LorveDex.GeoControl.EventHandlers.ICMapCM93ManagerEvents.ehDataSetLoadStatus)Delegate.Remove(m_sinkHelper.m_delegateDataSetLoadStatus, value);
								// Same rule as the other events: disconnect only when no handler
								// of any event remains.
								if (m_sinkHelper.IsFree())
								{
									Cleanup();
								}
							}
						}
					}
				}
			}

			#endregion
		} 	// class EventProvider
	}
}
