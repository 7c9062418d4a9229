using System;
using System.Drawing;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Mapping.Distance
{
	/// <summary>
	/// The straight-line distance tool: a line from the start of the drag to its end.
	/// </summary>
	public class StraightLineDistanceManager : DistanceManager
	{
		private static StraightLineDistanceManager mInstance = new StraightLineDistanceManager();

		public static StraightLineDistanceManager Instance
		{
			get { return mInstance; }
		}

		public override string Name
		{
			get { return "Distance Line"; }
		}

		protected override ProjectedShape CreateShape()
		{
			return new DistanceTool();
		}

		protected override void DrawMeasurement(Graphics graphics, PointF from, PointF to)
		{
			graphics.DrawLine(Pens.Black, from, to);
		}
	}
}
