namespace LorveDex.CMInfo.__IXObjectInspectorEvents
{
	using System;

	//
	// This sink helper is provided to simplify event handling.
	// The client should pass in delegates they want to have
	// invoked when the events fires.
	//
	internal sealed class SinkHelper : _IXObjectInspectorEvents 
	{					
		public int m_cookie;

		public LorveDex.CMInfo.EventHandlers.IXObjectInspectorEvents.ehSelectObject m_delegateSelectObject = null;
		
		internal SinkHelper() 
		{
			// Starts the sink with cookie 0 and no delegates.
			this.Cleanup();
		}					

		public void Cleanup()
		{
			this.m_cookie = 0;
			this.m_delegateSelectObject = null;
		}		
	
		/// <summary>
		/// The sink counts as free only when no SelectObject delegate is attached, and the provider
		/// then disconnects.
		/// </summary>
		public bool IsFree() 
		{
			return 
				this.m_delegateSelectObject== null;
		}

		#region _IXObjectInspectorEvents Members

		/// <summary>
		/// Each handler is called on its own, so one that throws does not stop the rest, and its
		/// exception is lost.
		/// </summary>
		public void SelectObject(string selObjectGUID, ref object owner, int dblClick)
		{
			if( m_delegateSelectObject != null ){
				
				LorveDex.CMInfo.EventHandlers.IXObjectInspectorEvents.ehSelectObject eventDelegate;
				foreach(Delegate d in m_delegateSelectObject.GetInvocationList()){
					eventDelegate = (LorveDex.CMInfo.EventHandlers.IXObjectInspectorEvents.ehSelectObject) d; 
					try
					{
						eventDelegate(selObjectGUID, ref owner, dblClick);
					}
					catch(Exception )
					{
					}
				}
			}
		}

		#endregion
	}
}
