using System;
using System.Collections;
using AlreRo.Common.Fundamental.Database;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Modules.DockingAddOn
{
	/// <summary>
	/// The docking module's manager (registered as "DockManager" when the module is associated): the
	/// docks kept in the database and the vessel's docking points.
	/// </summary>
	public class DockManager : ProjectedShapeManager
	{
		#region Fields
		private BoatDockingPoints mDockingPoints = new BoatDockingPoints();
		#endregion

		/// <summary>Raised when the docking cell should read the docking settings again.</summary>
		public static event EventHandler RefreshSettingsInDockingCell;

		public DockManager(IDatabase db, NumberServer numberServer)
			: base(db, numberServer)
		{
		}

		#region Properties
		public override string Name
		{
			get { return "Dock"; }
		}

		public new Dock this[int index]
		{
			get { return (Dock)base[index]; }
		}

		/// <summary>The points on the vessel's outline whose distance to the docks is shown.</summary>
		public BoatDockingPoints DockingPoints
		{
			get { return mDockingPoints; }
		}

		protected override int MinimumPoints
		{
			get { return 2; }
		}

		protected override int MaximumPoints
		{
			get { return 2; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// Tells the docking cell that DockingSettings or the docking points changed.
		/// </summary>
		public static void TriggerRefreshSettingsInDockingCell()
		{
			EventHandler handler = RefreshSettingsInDockingCell;
			if (handler != null)
				handler(null, EventArgs.Empty);
		}

		protected override ProjectedShape CreateShape()
		{
			return new Dock();
		}
		#endregion
	}
}
