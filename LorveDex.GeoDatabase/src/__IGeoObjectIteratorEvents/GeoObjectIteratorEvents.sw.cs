/*
 * Forwards COM callbacks about pre- and post-processing of Z-priority layers to .NET handlers;
 * both events share one delegate type that receives the sender and the layer number. EventProvider
 * connects a SinkHelper to the container's connection point when a handler is first added. The
 * sink invokes each handler separately and ignores its exceptions. When both handler lists become
 * empty, when Dispose is called, or when the object is finalized, the provider unadvises and
 * releases the connection point; adding a handler afterwards connects again.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using LorveDex.GeoDatabase.EventHandlers;
namespace LorveDex.GeoDatabase.__IGeoObjectIteratorEvents
{
	using IGeoObjectIteratorEvents = LorveDex.GeoDatabase.EventHandlers.IGeoObjectIteratorEvents;

	internal sealed class SinkHelper: _IGeoObjectIteratorEvents
	{
		public int m_cookie;
		public IGeoObjectIteratorEvents.ehProcessZPriorityLayer m_delegatePreprocessZPriorityLayer;
		public IGeoObjectIteratorEvents.ehProcessZPriorityLayer m_delegatePostprocessZPriorityLayer;
		internal SinkHelper()
		{
			Cleanup();
		}
		internal void Cleanup() 
		{
			m_cookie = 0;
			m_delegatePreprocessZPriorityLayer = null;
			m_delegatePostprocessZPriorityLayer = null;
		}
		internal bool IsFree()
		{
			// True only when both events have no handlers; ReleaseSinkHelper checks this before
			// disconnecting.
			return (null == m_delegatePreprocessZPriorityLayer) && (null == m_delegatePostprocessZPriorityLayer);
		}
		public void PreprocessZPriorityLayer( object punkSender, int PriLayerNum )
		{
			if( null != m_delegatePreprocessZPriorityLayer ) 
			{
				// Each handler is called on its own so that an exception from one does not stop
				// the rest.
				foreach( IGeoObjectIteratorEvents.ehProcessZPriorityLayer callback in m_delegatePreprocessZPriorityLayer.GetInvocationList() )
				{
					try
					{
						callback( punkSender, PriLayerNum );
					}
					catch( Exception )
					{}
				}
			}
		}
		public void PostprocessZPriorityLayer( object punkSender, int PriLayerNum )
		{
			if( null != m_delegatePostprocessZPriorityLayer ) 
			{
				foreach( IGeoObjectIteratorEvents.ehProcessZPriorityLayer callback in m_delegatePostprocessZPriorityLayer.GetInvocationList() )
				{
					try
					{
						callback( punkSender, PriLayerNum );
					}
					catch( Exception )
					{}
				}
			}
		}
	};

	/// <summary>
	/// Its add and remove accessors have no null check. Adding null still connects if not yet
	/// connected, because Combine with null returns the existing list unchanged, and removing null
	/// leaves the list as it was.
	/// </summary>
	internal class EventProvider : LorveDex.GeoDatabase.IGeoObjectIteratorEvents, IDisposable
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

		~EventProvider()
		{
			Cleanup();
		}

		/// <summary>
		/// Finds the connection point for _IGeoObjectIteratorEvents and advises the sink; the
		/// cookie is kept in the sink for Unadvise.
		/// </summary>
		private void Init()
		{
			Guid sinkGuid = typeof(_IGeoObjectIteratorEvents).GUID;
			m_pIConnectionPointContainer.FindConnectionPoint(ref sinkGuid, out m_pIConnectionPoint);
			m_pIConnectionPoint.Advise(m_sinkHelper, out m_sinkHelper.m_cookie);
		}

		/// <summary>
		/// Locks and does nothing once the connection point is null, so remove, Dispose and the
		/// finalizer can each call it. An Unadvise failure is swallowed, and the sink is still
		/// cleared and the connection point released.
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

		/// <summary>
		/// Called from the remove accessors while they hold the lock; Cleanup takes the same lock
		/// again, which Monitor allows on one thread.
		/// </summary>
		private void ReleaseSinkHelper()
		{
			if(m_sinkHelper.IsFree())
				Cleanup();
		}

		public event IGeoObjectIteratorEvents.ehProcessZPriorityLayer PreprocessZPriorityLayer
		{
			add
			{
				lock(this)
				{
					if(m_pIConnectionPoint == null)
						Init();
					// Init runs first, so a connection failure leaves the handler list unchanged.
					// The newest handler is put at the front of the list.
					m_sinkHelper.m_delegatePreprocessZPriorityLayer = (IGeoObjectIteratorEvents.ehProcessZPriorityLayer)System.Delegate.Combine(value, m_sinkHelper.m_delegatePreprocessZPriorityLayer);
				}
			}
			remove
			{
				lock(this)
				{
					if(m_sinkHelper.m_delegatePreprocessZPriorityLayer != null)
					{
						// After removal, the connection is released only if the post-processing
						// list is empty as well.
						m_sinkHelper.m_delegatePreprocessZPriorityLayer = (IGeoObjectIteratorEvents.ehProcessZPriorityLayer)System.Delegate.Remove(m_sinkHelper.m_delegatePreprocessZPriorityLayer, value);		
						ReleaseSinkHelper();
					}
				}
			}
		}

		public event IGeoObjectIteratorEvents.ehProcessZPriorityLayer PostprocessZPriorityLayer
		{
			add
			{
				lock(this)
				{
					if(m_pIConnectionPoint == null)
						Init();
					m_sinkHelper.m_delegatePostprocessZPriorityLayer = (IGeoObjectIteratorEvents.ehProcessZPriorityLayer)System.Delegate.Combine(value, m_sinkHelper.m_delegatePostprocessZPriorityLayer);
				}
			}
			remove
			{
				lock(this)
				{
					if(m_sinkHelper.m_delegatePostprocessZPriorityLayer != null)
					{
						// Same as above, for post-processing: the connection is released only when
						// the pre-processing list is empty too.
						m_sinkHelper.m_delegatePostprocessZPriorityLayer = (IGeoObjectIteratorEvents.ehProcessZPriorityLayer)System.Delegate.Remove(m_sinkHelper.m_delegatePostprocessZPriorityLayer, value);
						ReleaseSinkHelper();
					}
				}
			}
		}
	};
}
