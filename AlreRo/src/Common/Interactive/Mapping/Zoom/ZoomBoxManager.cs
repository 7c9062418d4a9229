using System;
using System.Drawing;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Modeling.Mapping.View;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Mapping.Zoom
{
	/// <summary>
	/// The zoom box: the view zooms to show the dragged box; a click (a box of a few pixels)
	/// zooms in one step there.
	/// </summary>
	public class ZoomBoxManager : MouseDragManager
	{
		private const int MinBox = 4;
		private static ZoomBoxManager mInstance = new ZoomBoxManager();

		public static ZoomBoxManager Instance
		{
			get { return mInstance; }
		}

		public override string Name
		{
			get { return "Zoom Box"; }
		}

		protected override void Finish(IMapView view, Point start, Point end)
		{
			IViewState state = view.ViewState;
			int width = Math.Abs(end.X - start.X);
			int height = Math.Abs(end.Y - start.Y);
			Coordinate center = new Coordinate(state.ToMercatorMappingPoint((start.X + end.X) / 2f, (start.Y + end.Y) / 2f), state);
			if (width < MinBox && height < MinBox)
			{
				state.Zoom(center);
				return;
			}
			state.CenterCoordinate = center;
			state.MetersPerPixel = state.MetersPerPixel * Math.Max((double)width / state.Width, (double)height / state.Height);
		}
	}
}
