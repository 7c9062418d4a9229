using System;
using System.Drawing;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Mapping.Distance
{
	/// <summary>
	/// The range circle tool: a circle round the start of the drag through its end.
	/// </summary>
	public class RangeCircleManager : DistanceManager
	{
		private static RangeCircleManager mInstance = new RangeCircleManager();

		public static RangeCircleManager Instance
		{
			get { return mInstance; }
		}

		public override string Name
		{
			get { return "Range Circle"; }
		}

		protected override ProjectedShape CreateShape()
		{
			return new RangeCircleTool();
		}

		protected override void DrawMeasurement(Graphics graphics, PointF from, PointF to)
		{
			float r = (float)Math.Sqrt((to.X - from.X) * (to.X - from.X) + (to.Y - from.Y) * (to.Y - from.Y));
			graphics.DrawEllipse(Pens.Black, from.X - r, from.Y - r, 2 * r, 2 * r);
			graphics.DrawLine(Pens.Black, from, to);
		}
	}
}
