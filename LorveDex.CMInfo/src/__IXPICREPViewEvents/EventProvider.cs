/*
 * Implements the empty IXPICREPViewEvents with the same connection point plumbing as the
 * inspector's provider, advising a SinkHelper on _IXPICREPViewEvents and unadvising it in Cleanup.
 * With no events to subscribe, Cleanup is reached through Dispose or the finalizer.
 */
namespace LorveDex.CMInfo.__IXPICREPViewEvents
{
	using System;
	using System.Runtime.InteropServices;
	using System.Threading;

	//
	// This class wraps an IConnectionPoint implementation. It
	// simplifies the process of connecting and disconnecting
	// from the connection point.
	//
	internal sealed class EventProvider : IXPICREPViewEvents, IDisposable
	{
		SinkHelper m_sinkHelper = new SinkHelper();

		System.Runtime.InteropServices.ComTypes.IConnectionPointContainer  m_pIConnectionPointContainer;

		System.Runtime.InteropServices.ComTypes.IConnectionPoint m_pIConnectionPoint;

			/// <summary>
			/// Suppresses finalization because Cleanup has already run.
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
			Guid IID_IEvent = typeof( _IXPICREPViewEvents ).GUID;
			m_pIConnectionPointContainer.FindConnectionPoint(ref IID_IEvent, out m_pIConnectionPoint);			
			m_pIConnectionPoint.Advise(m_sinkHelper, out m_sinkHelper.m_cookie);
		
		}	
	
		/// <summary>
		/// Locks the instance, skips everything when no point is connected, ignores Unadvise
		/// failures, then zeroes the sink's cookie and releases the connection point.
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
	}
}
