using System;
using System.Drawing;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Modeling.Mapping.Chart;
using AlreRo.Common.Modeling.Mapping.View;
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

		/// <summary>
		/// Makes the vector charts' pictures: the view's area drawn at the picture's size, with
		/// the objects on it.
		/// </summary>
		public class ThumbnailGenerator : IThumbnailGenerator
		{
			public Bitmap Generate(IMapView view, Size size)
			{
				IViewState state = view.ViewState.Copy();
				// The same area at the smaller size: the metres a pixel grow by the same factor.
				double factor = Math.Max((double)state.Width / size.Width, (double)state.Height / size.Height);
				state.Size = size;
				if (factor > 0)
					state.MetersPerPixel = state.MetersPerPixel * factor;
				Bitmap picture = new Bitmap(size.Width, size.Height);
				using (Graphics graphics = Graphics.FromImage(picture))
				{
					state.Draw(graphics);
					ViewManager viewManager = ViewManager.Instance;
					if (viewManager != null && viewManager.ObjectManager != null)
						viewManager.ObjectManager.Draw(graphics, state);
				}
				return picture;
			}
		}
	}
}
