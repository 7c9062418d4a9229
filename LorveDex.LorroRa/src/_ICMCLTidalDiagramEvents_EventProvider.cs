/*
 * Turns the tidal diagram's COM connection point into a .NET MouseAction event. Every add creates
 * a separate sink helper, advises it and stores it together with its cookie. Remove unadvises the
 * matching helper, and the connection point is found on first use and released when no helpers
 * remain. Finalize, which Dispose calls, unadvises all remaining helpers, and any COM error there
 * is swallowed.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Collections;


namespace LorveDex.LorroRa
{
	internal sealed class _ICMCLTidalDiagramEvents_EventProvider : _ICMCLTidalDiagramEvents_Event, IDisposable
	{

		/// <summary>
		/// Created by Init and cleared when the last helper is removed, so it is null whenever no
		/// handler is attached.
		/// </summary>
		private ArrayList m_aEventSinkHelpers;

		private UCOMIConnectionPoint            m_ConnectionPoint;

		private UCOMIConnectionPointContainer   m_ConnectionPointContainer;



		public _ICMCLTidalDiagramEvents_EventProvider(Object obj1)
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

				// Relies on the list existing whenever m_ConnectionPoint is set, because Init
				// assigns both together.
				int count = m_aEventSinkHelpers.Count;
				
				for(int cookieIndex = 0; cookieIndex < count;cookieIndex++)
				{
					_ICMCLTidalDiagramEvents_SinkHelper sinkHelper = 
					(_ICMCLTidalDiagramEvents_SinkHelper)m_aEventSinkHelpers[cookieIndex];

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
			Guid IID__ICMCLTidalDiagramEvents = new System.Guid("18DCE7D9-C445-4861-A15B-9190E638AE6D");
			// The GUID names the tidal event interface whose connection point the container is
			// asked for.
			m_ConnectionPointContainer.FindConnectionPoint(ref IID__ICMCLTidalDiagramEvents, out pCP);
			m_ConnectionPoint = pCP;
			m_aEventSinkHelpers = new ArrayList();
		}



		public event _ICMCLTidalDiagramEvents_MouseActionEventHandler MouseAction
		{
			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			add
			{
				if (m_ConnectionPoint == null) Init();
					
				_ICMCLTidalDiagramEvents_SinkHelper sinkHelper = new _ICMCLTidalDiagramEvents_SinkHelper();
				m_ConnectionPoint.Advise(sinkHelper, out sinkHelper.m_dwCookie);
				sinkHelper.m_MouseActionDelegate = (_ICMCLTidalDiagramEvents_MouseActionEventHandler)System.Delegate.Combine(sinkHelper.m_MouseActionDelegate, value);
				m_aEventSinkHelpers.Add(sinkHelper);
					
			}
			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			remove
			{
					
				if (m_aEventSinkHelpers == null) return;
					
				// The loop breaks right after Remove, so the changed list is never enumerated
				// again, and only the first helper whose delegate equals value is detached.
				foreach(_ICMCLTidalDiagramEvents_SinkHelper sinkHelper in m_aEventSinkHelpers)
				{
					if (sinkHelper == null) continue;
					if (sinkHelper.m_MouseActionDelegate == null) continue;
					if (sinkHelper.m_MouseActionDelegate != value) continue;
					
					m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
					m_aEventSinkHelpers.Remove(sinkHelper);
					break;
			
				}
					
			   // With no helpers left, the connection point is released and both fields are
			   // nulled, so a later add starts again through Init.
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
