using System;
using System.Collections;
using System.Drawing;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Modeling.Mapping.View
{
	/// <summary>
	/// Thinning a line of positions to what the view shows (Douglas–Peucker in the view's pixels).
	/// </summary>
	public partial class ViewState : IPixelProjectionBase
	{
		/// <summary>How far (pixels) a dropped point may lie from the thinned line.</summary>
		private const double ReduceTolerance = 1.0;

		public void ReduceCoordinats(CoordinateList coordinates, out ICoordinateList reduced)
		{
			int count = coordinates.Count;
			bool[] keep = new bool[count];
			PointF[] points = new PointF[count];
			for (int i = 0; i < count; i++)
				points[i] = ToScreenPoint(coordinates[i]);
			if (count > 0)
			{
				keep[0] = keep[count - 1] = true;
				Reduce(points, 0, count - 1, keep);
			}
			ArrayList list = new ArrayList();
			for (int i = 0; i < count; i++)
				if (keep[i])
					list.Add(coordinates[i]);
			reduced = new CoordinateList(list);
		}

		/// <summary>Keeps the point between first and last farthest off their line, when too far, and goes on either side of it.</summary>
		private static void Reduce(PointF[] points, int first, int last, bool[] keep)
		{
			if (last - first < 2)
				return;
			double dx = points[last].X - points[first].X, dy = points[last].Y - points[first].Y;
			double length = Math.Sqrt(dx * dx + dy * dy);
			double farthest = 0;
			int index = -1;
			for (int i = first + 1; i < last; i++)
			{
				double ex = points[i].X - points[first].X, ey = points[i].Y - points[first].Y;
				double distance = length > 0 ? Math.Abs(dx * ey - dy * ex) / length : Math.Sqrt(ex * ex + ey * ey);
				if (distance > farthest)
				{
					farthest = distance;
					index = i;
				}
			}
			if (index < 0 || farthest <= ReduceTolerance)
				return;
			keep[index] = true;
			Reduce(points, first, index, keep);
			Reduce(points, index, last, keep);
		}
	}
}
