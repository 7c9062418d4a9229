using System;
using System.Drawing;

namespace AlreRo.Common.Interactive.Navigation
{
	/// <summary>
	/// Navigation display settings shared by the views and the docking cell (kept in the profile),
	/// and the base of the managers the vessel's position can come from (dead reckoning, playback),
	/// which the positioning device chooser reports as the active one.
	/// </summary>
	public partial class NavigationManager
	{
		#region Fields
		private static double sDockingVectorTimeSpan = 30;
		private static Color sDockingVectorOnChartColor = Color.Orange;
		private static bool sShowBowSternVectorInChartView = true;
		private static Color sCtLineColor = Color.Magenta;
		private static int sCtLineThickness = 2;
		private static bool sShowTextOnCurve = true;
		#endregion

		/// <summary>Raised when the docking cell should be drawn again (time locked or unlocked …).</summary>
		public static event EventHandler ReloadDockingCell;

		#region Properties
		/// <summary>The seconds ahead the docking vectors show the vessel's movement.</summary>
		public static double DockingVectorTimeSpan
		{
			get { return sDockingVectorTimeSpan; }
			set { sDockingVectorTimeSpan = value; }
		}

		public static Color DockingVectorOnChartColor
		{
			get { return sDockingVectorOnChartColor; }
			set { sDockingVectorOnChartColor = value; }
		}

		/// <summary>Whether the chart shows the bow's and the stern's movement vectors.</summary>
		public static bool ShowBowSternVectorInChartView
		{
			get { return sShowBowSternVectorInChartView; }
			set { sShowBowSternVectorInChartView = value; }
		}

		/// <summary>The colour of the curved EBL (the curved track ahead while turning).</summary>
		public static Color CtLineColor
		{
			get { return sCtLineColor; }
			set { sCtLineColor = value; }
		}

		/// <summary>The curved EBL's line thickness in pixels.</summary>
		public static int CtLineThickness
		{
			get { return sCtLineThickness; }
			set { sCtLineThickness = value; }
		}

		/// <summary>Whether the curved EBL is labelled along the curve.</summary>
		public static bool ShowTextOnCurve
		{
			get { return sShowTextOnCurve; }
			set { sShowTextOnCurve = value; }
		}
		#endregion

		public static void InvokeReloadDockingCell()
		{
			EventHandler handler = ReloadDockingCell;
			if (handler != null)
				handler(null, EventArgs.Empty);
		}
	}
}
