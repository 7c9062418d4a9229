using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Mapping
{
	/// <summary>
	/// The vector charts' layer of the program's own marks: the star the search dialogs put on
	/// the place found (StarLocation; null takes it away). The views draw it with the other
	/// objects once the ObjectManager has the manager.
	/// </summary>
	public class VectorChartManager : ProjectedShapeManager
	{
		#region Fields
		private ViewManager mViewManager;
		#endregion

		public VectorChartManager(ViewManager viewManager)
		{
			mViewManager = viewManager;
		}

		#region Properties
		public override string Name
		{
			get { return "Search Location"; }
		}

		/// <summary>The place marked with the star; null when none.</summary>
		public Coordinate StarLocation
		{
			get { return Count > 0 ? ((Marker)this[0]).Coordinate : null; }
			set
			{
				for (int i = Count - 1; i >= 0; i--)
					Remove(this[i]);
				if (value != null)
				{
					Marker star = new Marker();
					star.Name = Name;
					star.Coordinate = value;
					Add(star);
				}
				mViewManager.InvalidateMapViews();
			}
		}

		protected override int MinimumPoints
		{
			get { return 1; }
		}

		protected override int MaximumPoints
		{
			get { return 1; }
		}
		#endregion

		protected override ProjectedShape CreateShape()
		{
			return new Marker();
		}
	}
}
