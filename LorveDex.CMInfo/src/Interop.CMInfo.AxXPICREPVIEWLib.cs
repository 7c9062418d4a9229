namespace LorveDex.CMInfo
{
	using System.Security.Permissions;
	using System.Windows.Forms;
	using AxHost = System.Windows.Forms.AxHost;
	using ComTypes = System.Runtime.InteropServices.ComTypes;

	/// <summary>
	/// AxXPICREPViewEventMulticaster wraps the connection point management and event forwarding 
	/// for objects that support the _IXPICREPViewEvents interface.
	/// </summary>
	public class AxXPICREPViewEventMulticaster : _IXPICREPViewEvents
	{
		// holds the AxXPICREPView that will respond to events raised by this wrapper class 
		private AxXPICREPView parent;

		public AxXPICREPViewEventMulticaster(AxXPICREPView parent)
		{
			// Stores the view that receives forwarded events; the constructor does not check
			// parent for null.
			this.parent = parent;
		}
	}
}
