/*
 * Adapts the control's COM connection point to a .NET MouseAction event. Each handler that is
 * added gets its own sink helper advised on the connection point, and the cookie Advise returns is
 * kept for the later unadvise. The connection point is looked up lazily on the first add. It is
 * released again when the last handler is removed, or when Dispose runs Finalize. Add, remove and
 * Finalize are synchronized on the instance.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Collections;


namespace LorveDex.LorroRa
{
	internal sealed class _ICMCLStreamDiagramEvents_EventProvider : _ICMCLStreamDiagramEvents_Event, IDisposable
	{

		/// <summary>
		/// Null until Init runs, and null again after the last handler is removed.
		/// </summary>
		private ArrayList m_aEventSinkHelpers;

		private UCOMIConnectionPoint            m_ConnectionPoint;

		private UCOMIConnectionPointContainer   m_ConnectionPointContainer;



		public _ICMCLStreamDiagramEvents_EventProvider(Object obj1)
		{
			m_ConnectionPointContainer = (UCOMIConnectionPointContainer)obj1;
		}


		public void Dispose()
		{
			this.Finalize();
			GC.SuppressFinalize(this);
		}


		[MethodImplAttribute(MethodImplOptions.Synchronized)]
		public void Finalize()
		{
			try
			{
				if (m_ConnectionPoint == null)
					return;

				int count = m_aEventSinkHelpers.Count;
				
				for(int cookieIndex = 0; cookieIndex < count;cookieIndex++)
				{
					_ICMCLStreamDiagramEvents_SinkHelper sinkHelper = 
					(_ICMCLStreamDiagramEvents_SinkHelper)m_aEventSinkHelpers[cookieIndex];

					m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);

				}

				Marshal.ReleaseComObject(m_ConnectionPoint);
			}
			catch
			{
			}
		}






		private void Init()
		{
			UCOMIConnectionPoint pCP = null;
			Guid IID__ICMCLStreamDiagramEvents = new System.Guid("907877AC-1DE6-41fd-B97F-DAEF6A957E9E");
			// Asks the container given to the constructor for the connection point of the event
			// interface with this GUID.
			m_ConnectionPointContainer.FindConnectionPoint(ref IID__ICMCLStreamDiagramEvents, out pCP);
			m_ConnectionPoint = pCP;
			m_aEventSinkHelpers = new ArrayList();
		}



		public event _ICMCLStreamDiagramEvents_MouseActionEventHandler MouseAction
		{
			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			add
			{
				if (m_ConnectionPoint == null) Init();
					
				_ICMCLStreamDiagramEvents_SinkHelper sinkHelper = new _ICMCLStreamDiagramEvents_SinkHelper();
				m_ConnectionPoint.Advise(sinkHelper, out sinkHelper.m_dwCookie);
				sinkHelper.m_MouseActionDelegate = (_ICMCLStreamDiagramEvents_MouseActionEventHandler)System.Delegate.Combine(sinkHelper.m_MouseActionDelegate, value);
				m_aEventSinkHelpers.Add(sinkHelper);
					
			}
			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			remove
			{
					
				if (m_aEventSinkHelpers == null) return;
					
				// Removing from the list inside the foreach works only because the loop breaks
				// right after it. Only the first helper that holds exactly this delegate is
				// detached.
				foreach(_ICMCLStreamDiagramEvents_SinkHelper sinkHelper in m_aEventSinkHelpers)
				{
					if (sinkHelper == null) continue;
					if (sinkHelper.m_MouseActionDelegate == null) continue;
					if (sinkHelper.m_MouseActionDelegate != value) continue;
					
					m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
					m_aEventSinkHelpers.Remove(sinkHelper);
					break;
			
				}
					
			   // Once the list is empty, the connection point is released and both fields are
			   // reset, so the next add runs Init again.
			   if(m_aEventSinkHelpers.Count <= 0)
			   {
					Marshal.ReleaseComObject(m_ConnectionPoint);
					m_ConnectionPoint = null;
					m_aEventSinkHelpers = null;
			   }
					
				

			}
		}


	}
}
