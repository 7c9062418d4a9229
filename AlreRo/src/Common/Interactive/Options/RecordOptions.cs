using System;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Options
{
	/// <summary>
	/// Options of a recorded vessel: the shape it is drawn with, and the event telling listeners (the status
	/// bar, the views) that the options changed.
	/// </summary>
	[Serializable]
	public class RecordOptions
	{
		#region Types
		public delegate void Modified(RecordOptions sender);
		#endregion

		#region Events
		/// <summary>
		/// Raised by InvokeModifiedEvent.
		/// </summary>
		[field: NonSerialized]
		public event Modified ModifiedEvent;
		#endregion

		#region Fields
		private GPSShape mShape = new GPSShape();
		#endregion

		#region Properties
		/// <summary>
		/// The shape the vessel is drawn with (its Name picks the docking points).
		/// </summary>
		public GPSShape Shape
		{
			get { return mShape; }
			set { mShape = value; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// Tells the listeners that the options of sender changed.
		/// </summary>
		public void InvokeModifiedEvent(RecordOptions sender)
		{
			if (ModifiedEvent != null)
				ModifiedEvent(sender);
		}
		#endregion
	}
}
