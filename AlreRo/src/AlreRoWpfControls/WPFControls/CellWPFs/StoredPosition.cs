using System;
using AlreRo.Common.Interactive.Mapping;
using AlreRo.Common.Modeling.Mapping.View;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.AlreRoWpfControls.WPFControls.CellWPFs
{
	/// <summary>
	/// A chart position the user stored (Action "Store Position"): its name, centre, description
	/// and the chart scale it was stored at. The profile keeps the list and the quad chart's
	/// corner picks.
	/// </summary>
	public class StoredPosition
	{
		#region Fields
		private string mName;
		private Coordinate mPosition;
		private string mDescription = string.Empty;
		private int mScale;
		#endregion

		public StoredPosition(string name, Coordinate position)
		{
			mName = name;
			mPosition = position;
		}

		#region Properties
		public string Name
		{
			get { return mName; }
		}

		public Coordinate Position
		{
			get { return mPosition; }
		}

		public string Description
		{
			get { return mDescription; }
			set { mDescription = value; }
		}

		/// <summary>The chart scale (1:Scale) the position was stored at.</summary>
		public int Scale
		{
			get { return mScale; }
			set { mScale = value; }
		}
		#endregion

		/// <summary>
		/// Centres the focused chart view on the position at the stored scale; false without a
		/// view.
		/// </summary>
		public bool GoTo()
		{
			ViewManager manager = ViewManager.Instance;
			IMapView view = manager == null ? null : manager.FocusedView;
			if (view == null)
				return false;
			if (mScale > 0)
				view.ViewState.Scale = mScale;
			manager.GoToLocation(view, mPosition);
			return true;
		}

		public override string ToString()
		{
			return mName;
		}
	}
}
