/*
 * Holds the program's single set of parallel index lines, built on first use from the registered
 * DatabaseManager and NumberServer when a primary database exists. Each two-point line records the
 * vessel's position when it is created. Draw shifts both points by how far the vessel has moved
 * since then, in degrees. It then stretches the line far past the view on both sides.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using AlreRo.Common.Fundamental.Database;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Interactive.Navigation;
using AlreRo.Common.Modeling.Mapping.View;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Objects
{
	/// <summary>
	/// The radar's parallel index lines (Action.ParallelIndexLine.Create: two clicks). Each line
	/// keeps its offset from the vessel: it is drawn shifted by how far the vessel moved since it
	/// was placed, dashed across the whole view. Kept in the primary database of the registered
	/// DatabaseManager (for the session without one).
	/// </summary>
	public class ParallelIndexLineManager : ProjectedShapeManager
	{
		#region Fields
		private static ParallelIndexLineManager mInstance;
		#endregion

		private ParallelIndexLineManager(IDatabase db, NumberServer numberServer)
			: base(db, numberServer)
		{
		}

		private ParallelIndexLineManager()
		{
		}

		public static ParallelIndexLineManager Instance
		{
			get
			{
				if (mInstance == null)
				{
					DatabaseManager dbm = ComponentToolbox.GetComponent("DatabaseManager") as DatabaseManager;
					// The database choice is made once, at first access; a database registered
					// later is not picked up because mInstance is then already set.
					if (dbm != null && dbm.Primary != null)
						mInstance = new ParallelIndexLineManager(dbm.Primary, ComponentToolbox.GetComponent("NumberServer") as NumberServer);
					else
						mInstance = new ParallelIndexLineManager();
				}
				return mInstance;
			}
		}

		public override string Name
		{
			get { return "Parallel Index Line"; }
		}

		protected override int MaximumPoints
		{
			get { return 2; }
		}

		#region Methods
		private static NavigationControllerManager Navigation
		{
			get { return ComponentToolbox.GetComponent("NavigationControllerManager") as NavigationControllerManager; }
		}

		/// <summary>A new line, tied to where the vessel is now.</summary>
		protected override ProjectedShape CreateShape()
		{
			ParallelIndexLine line = new ParallelIndexLine();
			NavigationControllerManager navigation = Navigation;
			// Without a valid fix Reference stays null, and Draw never shifts this line, so it
			// stays where it was placed.
			if (navigation != null && navigation.ValidPosition)
				line.Reference = new Coordinate(navigation.Position.LatitudeD, navigation.Position.LongitudeD);
			return line;
		}

		public override void Draw(Graphics graphics, IViewState viewState)
		{
			NavigationControllerManager navigation = Navigation;
			// On screen, far is twice the larger side, so far pixels each way from an on-screen
			// point always runs past the view's edges.
			float far = 2 * Math.Max(viewState.Width, viewState.Height);
			foreach (ParallelIndexLine line in this)
			{
				if (!line.IsVisible || line.Count < 2)
					continue;
				double dLat = 0, dLon = 0;
				// Plain difference in degrees: a vessel moving from 45.00 N to 45.01 N shifts both
				// points 0.01 degrees north.
				if (line.Reference != null && navigation != null && navigation.ValidPosition)
				{
					dLat = navigation.Position.LatitudeD - line.Reference.LatitudeD;
					dLon = navigation.Position.LongitudeD - line.Reference.LongitudeD;
				}
				PointF a = viewState.ToScreenPoint(new Coordinate(line[0].LatitudeD + dLat, line[0].LongitudeD + dLon));
				PointF b = viewState.ToScreenPoint(new Coordinate(line[1].LatitudeD + dLat, line[1].LongitudeD + dLon));
				double length = Math.Sqrt((b.X - a.X) * (b.X - a.X) + (b.Y - a.Y) * (b.Y - a.Y));
				// Under one pixel the direction cannot be normalised, so the line is skipped.
				if (length < 1)
					continue;
				// Unit direction from a to b scaled to far; a=(0,0), b=(3,4) gives length 5, and
				// with far 2000 the offsets are (1200, 1600).
				float dx = (float)((b.X - a.X) / length * far), dy = (float)((b.Y - a.Y) / length * far);
				using (Pen pen = new Pen(line.IsSelected ? Color.Red : Color.Teal, 2))
				{
					pen.DashStyle = DashStyle.DashDot;
					// Drawn from a minus the offset to a plus the offset, so the line runs through
					// both placed points and crosses the whole view.
					graphics.DrawLine(pen, a.X - dx, a.Y - dy, a.X + dx, a.Y + dy);
				}
			}
		}
		#endregion
	}
}
