using System;
using System.Collections;

namespace AlreRo.Modules.DockingAddOn
{
	/// <summary>
	/// The docking points of the vessel's shape, in the order the profile's columns keep them: the
	/// bow, then the starboard side aft to the stern, then the port side forward. "Ship" has 7 points,
	/// "Ship2" 9 and "Boat" 11. The bow and the sterns are on at first.
	/// </summary>
	public class BoatDockingPoints
	{
		#region Fields
		private static readonly string[] sShip = { "Bow", "StarboardFrontEdge", "StarboardSide", "StarboardStern",
			"PortStern", "PortSide", "PortFrontEdge" };
		private static readonly string[] sShip2 = { "Bow", "StarboardFrontEdge", "StarboardSide", "StarboardBackEdge",
			"StarboardStern", "PortStern", "PortBackEdge", "PortSide", "PortFrontEdge" };
		private static readonly string[] sBoat = { "Bow", "StarboardFrontEdge", "StarboardFrontSide", "StarboardBackSide",
			"StarboardBackEdge", "StarboardStern", "PortStern", "PortBackEdge", "PortBackSide", "PortFrontSide",
			"PortFrontEdge" };

		private string mShapeName;
		private ArrayList mPoints = new ArrayList();
		#endregion

		public BoatDockingPoints()
		{
			ShapeName = "Boat";
		}

		#region Properties
		public int Count
		{
			get { return mPoints.Count; }
		}

		/// <summary>
		/// The vessel shape ("Ship", "Ship2" or "Boat"; any other name is drawn as a boat). Setting
		/// another shape builds its points; a point of the same name keeps its state.
		/// </summary>
		public string ShapeName
		{
			get { return mShapeName; }
			set
			{
				string[] names = value == "Ship" ? sShip : value == "Ship2" ? sShip2 : sBoat;
				ArrayList points = new ArrayList();
				foreach (string name in names)
				{
					DockingPoint old = Find(name);
					points.Add(old != null ? old : new DockingPoint(name, name == "Bow" || name.EndsWith("Stern")));
				}
				mShapeName = value;
				mPoints = points;
			}
		}
		#endregion

		#region Methods
		public DockingPoint GetDockingPoint(int index)
		{
			return (DockingPoint)mPoints[index];
		}

		/// <summary>Turns the point at index on or off and tells the docking cell.</summary>
		public void Toggle(int index)
		{
			DockingPoint point = GetDockingPoint(index);
			point.IsOn = !point.IsOn;
			DockManager.TriggerRefreshSettingsInDockingCell();
		}

		private DockingPoint Find(string name)
		{
			foreach (DockingPoint point in mPoints)
				if (point.Name == name)
					return point;
			return null;
		}
		#endregion
	}
}
