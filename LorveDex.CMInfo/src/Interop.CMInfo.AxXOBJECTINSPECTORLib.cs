namespace LorveDex.CMInfo
{
	using System.Security.Permissions;
	using System.Windows.Forms;
	using AxHost = System.Windows.Forms.AxHost;

	/// <summary>
	/// AxXObjectInspectorEventMulticaster wraps the connection point management and event forwarding 
	/// for objects that support the _IXObjectInspectorEvents interface.
	/// </summary>
	public class AxXObjectInspectorEventMulticaster : _IXObjectInspectorEvents
	{
		// holds the AxXObjectInspector that will respond to events raised by this wrapper class 
		private AxXObjectInspector parent;

		public AxXObjectInspectorEventMulticaster(AxXObjectInspector parent)
		{
			this.parent = parent;
		}

		public virtual void SelectObject(string selObjectGUID, ref object pOwner, int bDblClk)
		{
			_IXObjectInspectorEvents_SelectObjectEvent e = new _IXObjectInspectorEvents_SelectObjectEvent(selObjectGUID, pOwner, bDblClk);
			// Handlers run before the copy-back below, with the inspector itself as sender.
			parent.RaiseOnSelectObject(parent, e);
			// Copy the owner back so a handler's replacement reaches the control through the ref
			// parameter.
			pOwner = e.pOwner;
		}
	}
}
