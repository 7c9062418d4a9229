using System;
using System.Collections;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Interactive.Mapping;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Objects
{
	/// <summary>
	/// The program's marks (registered as "MarkerManager"). A mark added here is shown on the
	/// charts and can be selected there.
	/// </summary>
	public class MarkerManager
	{
		#region Fields
		private ArrayList mMarkers = new ArrayList();
		#endregion

		/// <summary>Raised after marks were added or removed.</summary>
		public event EventHandler CollectionModifiedEvent;

		public int Count
		{
			get { return mMarkers.Count; }
		}

		public Marker this[int index]
		{
			get { return (Marker)mMarkers[index]; }
		}

		public void Add(Marker marker)
		{
			mMarkers.Add(marker);
			ViewManager viewManager = ViewManager.Instance;
			if (viewManager != null)
			{
				viewManager.ObjectManager.Add(marker);
				viewManager.Redraw();
			}
			if (CollectionModifiedEvent != null)
				CollectionModifiedEvent(this, EventArgs.Empty);
		}
	}
}
