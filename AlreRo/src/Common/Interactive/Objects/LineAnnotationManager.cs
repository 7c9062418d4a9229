using System;
using AlreRo.Common.Fundamental.Database;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Objects
{
	/// <summary>
	/// The lines drawn on the charts: two clicks give the ends (registered as "LineAnnotationManager").
	/// </summary>
	public class LineAnnotationManager : ProjectedShapeManager
	{
		public LineAnnotationManager(IDatabase db, NumberServer numberServer)
			: base(db, numberServer)
		{
		}

		public override string Name
		{
			get { return "Line"; }
		}

		public new LineAnnotation this[int index]
		{
			get { return (LineAnnotation)base[index]; }
		}

		protected override int MaximumPoints
		{
			get { return 2; }
		}

		protected override ProjectedShape CreateShape()
		{
			return new LineAnnotation();
		}
	}
}
