/*
 * Carries one SelectObject notification's arguments in public fields set by the constructor; the
 * double-click flag stays an int.
 */
namespace LorveDex.CMInfo {
	public class _IXObjectInspectorEvents_SelectObjectEvent {

		public string selObjectGUID;
		
		public object pOwner;
		
		public int bDblClk;
		
		public _IXObjectInspectorEvents_SelectObjectEvent(
			string selObjectGUID, object pOwner, int bDblClk) {
			this.selObjectGUID = selObjectGUID;
			this.pOwner = pOwner;
			this.bDblClk = bDblClk;
		}
	}
}
