using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Interactive.Mapping.Distance;

namespace AlreRo.Common.Interactive.Objects
{
	/// <summary>
	/// The electronic bearing lines (EBL/VRM tool, Action.EBL.Create): dragged on the chart like
	/// the distance line, drawn dashed with their bearing and range, kept for the session.
	/// </summary>
	public class DRBLManager : DistanceManager
	{
		public delegate void CountChangedHandler();

		#region Fields
		private static DRBLManager mInstance = new DRBLManager();
		#endregion

		/// <summary>Raised when a line was added or removed.</summary>
		public event CountChangedHandler CountChanged;

		private DRBLManager()
		{
			CollectionModifiedEvent += new CollectionModifiedHandler(DRBLManager_CollectionModified);
		}

		public static DRBLManager Instance
		{
			get { return mInstance; }
		}

		public override string Name
		{
			get { return "Bearing Line"; }
		}

		/// <summary>
		/// Removes the selected lines, or every line when selectedOnly is false; true when any
		/// was removed.
		/// </summary>
		public bool DeleteSelected(bool selectedOnly)
		{
			int count = Count;
			if (!selectedOnly)
			{
				Clear();
				return count > 0;
			}
			for (int i = Count - 1; i >= 0; i--)
				if (this[i].IsSelected)
					Remove(this[i]);
			return Count < count;
		}

		protected override void DrawMeasurement(Graphics graphics, PointF from, PointF to)
		{
			using (Pen pen = new Pen(Color.DarkOrange, 2))
			{
				pen.DashStyle = DashStyle.Dash;
				graphics.DrawLine(pen, from, to);
			}
		}

		private void DRBLManager_CollectionModified(ProjectedShapeManager manager)
		{
			if (CountChanged != null)
				CountChanged();
		}
	}
}
