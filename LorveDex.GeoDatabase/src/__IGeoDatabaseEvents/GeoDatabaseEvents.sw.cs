/*
 * Bridges COM connection-point events raised by a geodatabase object to .NET event handlers.
 * EventProvider holds the object's IConnectionPointContainer. The first handler added finds the
 * connection point for _IGeoDatabaseEvents and advises a SinkHelper, which stores the combined
 * delegates and the advise cookie. When the source fires BeforeChange or AfterChange, the sink
 * invokes each subscribed handler separately and discards any exception it throws. Removing the
 * last handler, calling Dispose, or finalization unadvises, clears the sink and releases the
 * connection point, and a later add connects again.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using LorveDex.GeoDatabase.EventHandlers;
namespace LorveDex.GeoDatabase.__IGeoDatabaseEvents
{
	using IGeoDatabaseEvents = LorveDex.GeoDatabase.EventHandlers.IGeoDatabaseEvents;

	/// <summary>
	/// Receives the COM callbacks and fans them out to the delegates that EventProvider stores in
	/// it.
	/// </summary>
	internal sealed class SinkHelper: _IGeoDatabaseEvents
	{
		public int m_cookie;
		public IGeoDatabaseEvents.ehBeforeChange m_delegateBeforeChange;
		public IGeoDatabaseEvents.ehAfterChange m_delegateAfterChange;
		internal SinkHelper()
		{
			Cleanup();
		}
		public void Cleanup() 
		{
			m_cookie = 0;
			m_delegateBeforeChange = null;
			m_delegateAfterChange = null;
		}
		public bool IsFree()
		{
			// True when neither event has a handler left; the provider disconnects at that point.
			return (null == m_delegateBeforeChange) &&(null == m_delegateAfterChange);
		}
		#region _IGeoDatabaseEvents Event Handlers
		public void BeforeChange(object punkSender, LorveDex.ComTypes.IEnumGUID pIEnumGUID)
		{
			if( null != m_delegateBeforeChange ) 
			{
				// Walking the invocation list, rather than invoking the multicast delegate once,
				// lets every handler run even if an earlier one throws.
				foreach( IGeoDatabaseEvents.ehBeforeChange callback in m_delegateBeforeChange.GetInvocationList() )
				{
					try
					{
						callback(punkSender, pIEnumGUID);
					}
					catch( Exception )
					{}
				}
			}
		}
		public void AfterChange(object punkSender)
		{
			if( null != m_delegateAfterChange ) 
			{
				foreach( IGeoDatabaseEvents.ehAfterChange callback in m_delegateAfterChange.GetInvocationList() )
				{
					try
					{
						callback(punkSender);
					}
					catch( Exception )
					{}
				}
			}
		}
		#endregion
	};

	internal sealed class EventProvider : LorveDex.GeoDatabase.IGeoDatabaseEvents, IDisposable
	{
		System.Runtime.InteropServices.ComTypes.IConnectionPointContainer	m_pIConnectionPointContainer = null;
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
		/// Disconnects if Dispose was never called.
		/// </summary>
		~EventProvider()
		{
			Cleanup();
		}
		/// <summary>
		/// The cookie returned by Advise is kept in the sink because Unadvise needs it.
		/// </summary>
		private void Init()
		{
			Guid sinkGuid = typeof(_IGeoDatabaseEvents).GUID;
			m_pIConnectionPointContainer.FindConnectionPoint(ref sinkGuid, out m_pIConnectionPoint);
			m_pIConnectionPoint.Advise(m_sinkHelper, out m_sinkHelper.m_cookie);
		}
		/// <summary>
		/// Runs under the lock and does nothing once the connection point is null, so repeated
		/// calls from remove, Dispose and the finalizer are harmless. An Unadvise failure is
		/// ignored so that the release still happens.
		/// </summary>
		private void Cleanup()
		{ 
			lock(this)
			{
				if(m_pIConnectionPoint != null)
				{
					try
					{
						m_pIConnectionPoint.Unadvise(m_sinkHelper.m_cookie);
					}
					catch(Exception)
					{ }
					m_sinkHelper.Cleanup();
					Marshal.ReleaseComObject(m_pIConnectionPoint);
					m_pIConnectionPoint = null;
				}
			}
		}
		public event IGeoDatabaseEvents.ehBeforeChange BeforeChange
		{
			add
			{
				if(value == null)
					return;
				lock(this)
				{
					if(m_pIConnectionPoint == null)
						Init();
					// Init runs before the delegate is stored, so if connecting throws, the
					// handler is not added. Combine(value, existing) puts the newest handler at
					// the front of the invocation list.
					m_sinkHelper.m_delegateBeforeChange = (IGeoDatabaseEvents.ehBeforeChange)System.Delegate.Combine(value, m_sinkHelper.m_delegateBeforeChange);
				}
			}
			remove
			{
				if(value == null)
					return;
				lock(this)
				{
					if(m_sinkHelper.m_delegateBeforeChange != null)
					{
						// After removal, the connection is dropped if this was the last handler of
						// either event.
						m_sinkHelper.m_delegateBeforeChange = (IGeoDatabaseEvents.ehBeforeChange)System.Delegate.Remove(m_sinkHelper.m_delegateBeforeChange, value);		
						if(m_sinkHelper.IsFree())
							Cleanup();
					}
				}
			}
		}
		public event IGeoDatabaseEvents.ehAfterChange AfterChange
		{
			add
			{
				if(value == null)
					return;
				lock(this)
				{
					if(m_pIConnectionPoint == null)
						Init();
					m_sinkHelper.m_delegateAfterChange = (IGeoDatabaseEvents.ehAfterChange)System.Delegate.Combine(value, m_sinkHelper.m_delegateAfterChange);
				}
			}
			remove
			{
				if(value == null)
					return;
				lock(this)
				{
					if(m_sinkHelper.m_delegateAfterChange != null)
					{
						m_sinkHelper.m_delegateAfterChange = (IGeoDatabaseEvents.ehAfterChange)System.Delegate.Remove(m_sinkHelper.m_delegateAfterChange, value);		
						if(m_sinkHelper.IsFree())
							Cleanup();
					}
				}
			}
		}
	};
}
