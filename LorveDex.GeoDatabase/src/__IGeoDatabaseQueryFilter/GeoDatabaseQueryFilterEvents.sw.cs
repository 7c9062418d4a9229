/*
 * Connects a .NET handler list to the COM query-filter callback of a geodatabase object, using the
 * same lazy advise and unadvise scheme as the other event providers. The first CheckGeoObject
 * handler added advises a SinkHelper on the container's connection point, and removing the last
 * one, calling Dispose, or finalization unadvises it. Unlike plain notifications, this callback
 * returns a result: the sink merges the answers of all handlers into one GDBQueryFilterResult that
 * goes back to the caller.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using LorveDex.GeoDatabase.EventHandlers;
namespace LorveDex.GeoDatabase.__IGeoDatabaseQueryFilter
{
	using IGeoDatabaseQueryFilter = LorveDex.GeoDatabase.EventHandlers.IGeoDatabaseQueryFilter;

	internal sealed class SinkHelper: _IGeoDatabaseQueryFilter
	{
		public int m_cookie;
		public IGeoDatabaseQueryFilter.ehCheckGeoObject m_delegateCheckGeoObject;
		internal SinkHelper()
		{
			Cleanup();
		}
		public void Cleanup() 
		{
			m_cookie = 0;
			m_delegateCheckGeoObject = null;
		}
		internal bool IsFree()
		{
			return(null == m_delegateCheckGeoObject);
		}
		#region _IGeoDatabaseQueryFilter Event Handlers
		/// <summary>
		/// Starts from ACCEPT, so the answer is ACCEPT when there are no handlers or all of them
		/// throw. It keeps the largest result by the enum's numeric order and returns at once on
		/// BREAK, so the remaining handlers are not called. A handler that throws contributes
		/// nothing.
		/// </summary>
		public GDBQueryFilterResult CheckGeoObject( object punkSender, IGeoObject pIGeoObject )
		{
			GDBQueryFilterResult iRes = GDBQueryFilterResult.ACCEPT;
			if( null != m_delegateCheckGeoObject ) 
			{
				foreach( IGeoDatabaseQueryFilter.ehCheckGeoObject callback in m_delegateCheckGeoObject.GetInvocationList() )
				{
					try
					{
						GDBQueryFilterResult res = callback( punkSender, pIGeoObject );
						if(iRes < res)
							iRes = res;
						if(iRes == GDBQueryFilterResult.BREAK)
							return iRes;
					}
					catch( Exception )
					{}
				}
			}
			return iRes;
		}
		#endregion
	};

	internal sealed class EventProvider : LorveDex.GeoDatabase.IGeoDatabaseQueryFilter, IDisposable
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
		/// Finds the connection point for _IGeoDatabaseQueryFilter and advises the sink, storing
		/// its cookie for Unadvise.
		/// </summary>
		private void Init()
		{
			Guid sinkGuid = typeof(_IGeoDatabaseQueryFilter).GUID;
			m_pIConnectionPointContainer.FindConnectionPoint(ref sinkGuid, out m_pIConnectionPoint);
			m_pIConnectionPoint.Advise(m_sinkHelper, out m_sinkHelper.m_cookie);
		}
		/// <summary>
		/// Safe to repeat: once the connection point is null, nothing is done. The sink's delegates
		/// and cookie are reset along with the release.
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
		public event IGeoDatabaseQueryFilter.ehCheckGeoObject CheckGeoObject
		{
			add
			{
				if(value == null)
					return;
				lock(this)
				{
					if(m_pIConnectionPoint == null)
						Init();
					// Connects before storing the handler; the newest handler runs first because
					// it is combined in front.
					m_sinkHelper.m_delegateCheckGeoObject = (IGeoDatabaseQueryFilter.ehCheckGeoObject)System.Delegate.Combine(value, m_sinkHelper.m_delegateCheckGeoObject);
				}
			}
			remove
			{
				if(value == null)
					return;
				lock(this)
				{
					if(m_sinkHelper.m_delegateCheckGeoObject != null)
					{
						m_sinkHelper.m_delegateCheckGeoObject = (IGeoDatabaseQueryFilter.ehCheckGeoObject)System.Delegate.Remove(m_sinkHelper.m_delegateCheckGeoObject, value);		
						// Disconnects from the source once no handler remains.
						if(m_sinkHelper.IsFree())
							Cleanup();
					}
				}
			}
		}
	};
}
