using System;
using AlreRo.Common.Fundamental.Database;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Objects
{
	/// <summary>
	/// The program's zones: areas of three or more points (registered as "ZoneManager").
	/// </summary>
	public class ZoneManager : ProjectedShapeManager
	{
		public ZoneManager(IDatabase db, NumberServer numberServer)
			: base(db, numberServer)
		{
		}

		public override string Name
		{
			get { return "Zone"; }
		}

		public new Zone this[int index]
		{
			get { return (Zone)base[index]; }
		}

		protected override int MinimumPoints
		{
			get { return 3; }
		}

		protected override ProjectedShape CreateShape()
		{
			return new Zone();
		}
	}
}
