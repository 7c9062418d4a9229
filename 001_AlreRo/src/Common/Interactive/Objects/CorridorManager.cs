using System;
using AlreRo.Common.Fundamental.Database;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Objects
{
	/// <summary>
	/// The program's corridors: lanes along two or more points (registered as "CorridorManager").
	/// </summary>
	public class CorridorManager : ProjectedShapeManager
	{
		public CorridorManager(IDatabase db, NumberServer numberServer)
			: base(db, numberServer)
		{
		}

		public override string Name
		{
			get { return "Corridor"; }
		}

		public new Corridor this[int index]
		{
			get { return (Corridor)base[index]; }
		}

		protected override ProjectedShape CreateShape()
		{
			return new Corridor();
		}
	}
}
