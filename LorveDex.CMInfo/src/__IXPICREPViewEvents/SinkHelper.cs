namespace LorveDex.CMInfo.__IXPICREPViewEvents
{
	//
	// This sink helper is provided to simplify event handling.
	// The client should pass in delegates they want to have
	// invoked when the events fires.
	//
	internal sealed class SinkHelper : _IXPICREPViewEvents 
	{					
		/// <summary>
		/// Stays 0 until Advise writes the connection cookie.
		/// </summary>
		public int m_cookie;

		
		internal SinkHelper() 
		{
			this.Cleanup();
		}					

		public void Cleanup()
		{
			this.m_cookie = 0;
		}		
	
		/// <summary>
		/// There are no delegates, so this always returns true.
		/// </summary>
		public bool IsFree() 
		{
			return 
				true;
		}
	}
}
