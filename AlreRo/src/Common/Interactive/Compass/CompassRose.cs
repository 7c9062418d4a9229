using System;
using System.Drawing;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Modeling.Mapping.View;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Compass
{
	/// <summary>
	/// Compass roses placed on the chart (one click each in create mode, for the session): a ring
	/// marked every 10° with its north pointing to true north however the view is turned.
	/// A layer (Action.ViewCompassRose) whose being shown is kept with the program state.
	/// </summary>
	public class CompassRose : ProjectedShapeManager
	{
		#region Fields
		private const float Radius = 60;
		private static CompassRose mInstance = new CompassRose();
		#endregion

		private CompassRose()
		{
		}

		public static CompassRose Instance
		{
			get { return mInstance; }
		}

		public override string Name
		{
			get { return "Compass Rose"; }
		}

		protected override int MinimumPoints
		{
			get { return 1; }
		}

		protected override int MaximumPoints
		{
			get { return 1; }
		}

		#region Methods
		public override void Draw(Graphics graphics, IViewState viewState)
		{
			// Screen angle of true north: the view's top is the bearing RotationAngle.
			double north = viewState.RotationAngle == null ? 0 : -viewState.RotationAngle.ToDegree();
			for (int r = 0; r < Count; r++)
			{
				ProjectedShape rose = this[r];
				if (!rose.IsVisible || rose.Count == 0)
					continue;
				PointF c = viewState.ToScreenPoint(rose[0]);
				using (Pen pen = new Pen(rose.IsSelected ? Color.Red : Color.DarkMagenta, 1))
				{
					graphics.DrawEllipse(pen, c.X - Radius, c.Y - Radius, 2 * Radius, 2 * Radius);
					for (int degree = 0; degree < 360; degree += 10)
					{
						double a = (north + degree) * Math.PI / 180;
						float inner = degree % 90 == 0 ? 0 : degree % 30 == 0 ? Radius * 0.8f : Radius * 0.9f;
						graphics.DrawLine(pen, c.X + (float)Math.Sin(a) * inner, c.Y - (float)Math.Cos(a) * inner,
							c.X + (float)Math.Sin(a) * Radius, c.Y - (float)Math.Cos(a) * Radius);
					}
					double n = north * Math.PI / 180;
					using (Font font = new Font(FontFamily.GenericSansSerif, 9f, FontStyle.Bold))
						graphics.DrawString("N", font, Brushes.DarkMagenta, c.X + (float)Math.Sin(n) * (Radius + 8) - 6, c.Y - (float)Math.Cos(n) * (Radius + 8) - 8);
				}
			}
		}

		protected override ProjectedShape CreateShape()
		{
			return new ProjectedShape();
		}
		#endregion
	}
}
