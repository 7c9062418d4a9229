using System;
using AlreRo.Common.Fundamental.Database;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Objects
{
	/// <summary>
	/// The fishing spots: marks placed with one click, kept in the primary database of the
	/// registered DatabaseManager (Operative saves them with SaveAll); without one, for the
	/// session only.
	/// </summary>
	public class FishLocationManager : ProjectedShapeManager
	{
		#region Fields
		private static FishLocationManager mInstance;
		#endregion

		private FishLocationManager(IDatabase db, NumberServer numberServer)
			: base(db, numberServer)
		{
		}

		private FishLocationManager()
		{
		}

		public static FishLocationManager Instance
		{
			get
			{
				if (mInstance == null)
				{
					DatabaseManager dbm = ComponentToolbox.GetComponent("DatabaseManager") as DatabaseManager;
					if (dbm != null && dbm.Primary != null)
						mInstance = new FishLocationManager(dbm.Primary, ComponentToolbox.GetComponent("NumberServer") as NumberServer);
					else
						mInstance = new FishLocationManager();
				}
				return mInstance;
			}
		}

		public override string Name
		{
			get { return "Fish Location"; }
		}

		protected override int MinimumPoints
		{
			get { return 1; }
		}

		protected override int MaximumPoints
		{
			get { return 1; }
		}

		protected override ProjectedShape CreateShape()
		{
			return new Marker();
		}
	}
}
