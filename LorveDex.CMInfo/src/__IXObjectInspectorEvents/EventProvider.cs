/*
 * Implements IXObjectInspectorEvents on top of a COM connection point. The first handler added
 * finds the _IXObjectInspectorEvents point and advises the SinkHelper, which fans incoming
 * SelectObject calls out to the stored delegate chain. Removing the last handler unadvises, resets
 * the sink and releases the point, so a later add reconnects. Both accessors and Cleanup hold a
 * lock on the instance.
 */
namespace LorveDex.CMInfo.__IXObjectInspectorEvents
{
	using System;
	using System.Runtime.InteropServices;
	using System.Threading;

	//
	// This class wraps an IConnectionPoint implementation. It
	// simplifies the process of connecting and disconnecting
	// from the connection point.
	//
	internal sealed class EventProvider : IXObjectInspectorEvents, IDisposable
	{
		/// <summary>
		/// Owns the advise cookie and the handler chain; Cleanup resets both.
		/// </summary>
		SinkHelper m_sinkHelper = new SinkHelper();

		System.Runtime.InteropServices.ComTypes.IConnectionPointContainer  m_pIConnectionPointContainer;

		System.Runtime.InteropServices.ComTypes.IConnectionPoint m_pIConnectionPoint;

			/// <summary>
			/// Dispose and the finalizer share Cleanup, which does nothing once the connection
			/// point is null, so repeated calls are harmless.
			/// </summary>
			public void Dispose()
		 {
			this.Cleanup();
			System.GC.SuppressFinalize(this);
		 }
		//
		// constructor
		//

		public EventProvider(object container) 
		{
			this.m_pIConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer) container;
		}
		
		~EventProvider()
		{	
			Cleanup();
		}

		private void Init()
		{
			Guid IID_IEvent = typeof( _IXObjectInspectorEvents ).GUID;
			m_pIConnectionPointContainer.FindConnectionPoint(ref IID_IEvent, out m_pIConnectionPoint);			
			m_pIConnectionPoint.Advise(m_sinkHelper, out m_sinkHelper.m_cookie);
		
		}	
	
		/// <summary>
		/// Unadvise errors are ignored so that the sink reset and the release of the connection
		/// point still happen.
		/// </summary>
		private void Cleanup()
		{
			Monitor.Enter(this);
			try{
				if (m_pIConnectionPoint != null) 
				{
					try
					{
						m_pIConnectionPoint.Unadvise(m_sinkHelper.m_cookie);
					}
					catch(Exception )
					{
						/* eating it */
					}
					m_sinkHelper.Cleanup();
					Marshal.ReleaseComObject(m_pIConnectionPoint); m_pIConnectionPoint = null;
				}	
			}				
			finally
			{
				Monitor.Exit(this);
			}
		}
						
		//
		// connection point event support
		//
	
		public event LorveDex.CMInfo.EventHandlers.IXObjectInspectorEvents.ehSelectObject SelectObject
		{
			add
			{
				if (value != null) 
				{
					Monitor.Enter(this);
					try{
						if (m_pIConnectionPoint == null)
							Init();
						// Combine puts the new handler first: adding A and then B gives the chain
						// B, A, so B runs first.
						m_sinkHelper.m_delegateSelectObject = 
							(LorveDex.CMInfo.EventHandlers.IXObjectInspectorEvents.ehSelectObject) System.Delegate.Combine(value, m_sinkHelper.m_delegateSelectObject);				
					}				
					finally
					{
						Monitor.Exit(this);
					}
				}
			}

			remove
			{
				if (value != null) 
				{
					Monitor.Enter(this);
					try{			
						if ( m_sinkHelper.m_delegateSelectObject != null){
							m_sinkHelper.m_delegateSelectObject = (LorveDex.CMInfo.EventHandlers.IXObjectInspectorEvents.ehSelectObject) System.Delegate.Remove(m_sinkHelper.m_delegateSelectObject, value);						
							if(m_sinkHelper.IsFree())
								Cleanup();
						}
					}				
					finally
					{
						Monitor.Exit(this);
					}
				}
			}
		}
	}
}
