using System;
using System.Drawing;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Modeling.Mapping.View;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Mapping.Distance
{
	/// <summary>
	/// A distance tool: each drag on the chart measures from where it started to where it ended
	/// (true bearing and great-circle distance), kept until cleared and drawn on the views.
	/// </summary>
	public abstract class DistanceManager : MouseDragManager
	{
		/// <summary>Raised after a tool's measurements were added or cleared.</summary>
		public static event EventHandler CountChanged;

		/// <summary>Keeps the drag as a measurement (a shape from the start to the end).</summary>
		protected override void Finish(IMapView view, Point start, Point end)
		{
			Creating.Add(new Coordinate(start.X, start.Y, view.ViewState));
			Creating.Add(new Coordinate(end.X, end.Y, view.ViewState));
			OnCountChanged();
		}

		public override void Clear()
		{
			base.Clear();
			OnCountChanged();
		}

		/// <summary>
		/// The bearing and distance of the measurement as the readouts show them: 045° 1.23 nm.
		/// </summary>
		public static string Describe(Coordinate from, Coordinate to)
		{
			Measure distance = from.TrueDistanceTo(to).GetOptimal();
			return String.Format("{0:000}° {1:F2} {2}", Math.Round(from.BearingTo(to).ToDegree()) % 360,
				distance.Value, distance.Abbreviation);
		}

		/// <summary>Draws the tool's shown measurements on a view.</summary>
		public override void Draw(Graphics graphics, IViewState state)
		{
			for (int i = 0; i < Count; i++)
			{
				ProjectedShape m = this[i];
				if (!m.IsVisible || m.Count < 2)
					continue;
				PointF from = state.ToScreenPoint(m[0]);
				PointF to = state.ToScreenPoint(m[1]);
				DrawMeasurement(graphics, from, to);
				graphics.DrawString(Describe(m[0], m[1]), SystemFonts.DefaultFont, Brushes.Black, to);
			}
		}

		protected abstract void DrawMeasurement(Graphics graphics, PointF from, PointF to);

		private static void OnCountChanged()
		{
			if (CountChanged != null)
				CountChanged(null, EventArgs.Empty);
		}
	}
}
