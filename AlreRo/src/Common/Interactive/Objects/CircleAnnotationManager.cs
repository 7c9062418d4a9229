using System;
using AlreRo.Common.Fundamental.Database;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Objects
{
	/// <summary>
	/// The circles drawn on the charts: the first click gives the centre, the second a point on the rim (registered as "CircleAnnotationManager").
	/// </summary>
	public class CircleAnnotationManager : ProjectedShapeManager
	{
		public CircleAnnotationManager(IDatabase db, NumberServer numberServer)
			: base(db, numberServer)
		{
		}

		public override string Name
		{
			get { return "Circle"; }
		}

		public new CircleAnnotation this[int index]
		{
			get { return (CircleAnnotation)base[index]; }
		}

		protected override int MaximumPoints
		{
			get { return 2; }
		}

		protected override ProjectedShape CreateShape()
		{
			return new CircleAnnotation();
		}
	}
}
