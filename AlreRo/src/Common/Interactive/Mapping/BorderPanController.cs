using System;
using System.Drawing;
using System.Windows.Forms;
using AlreRo.Common.Interactive.Mapping.View;

namespace AlreRo.Common.Interactive.Mapping
{
	/// <summary>
	/// Border panning of a chart view: over the band along the view's edges the cursor shows the
	/// direction; a left press there pans the chart that way, step by step, until the release.
	/// </summary>
	public class BorderPanController
	{
		#region Fields
		/// <summary>Width of the border band in pixels.</summary>
		public const int BorderWidth = 16;
		/// <summary>Pixels the chart moves per step.</summary>
		public const int PanStep = 30;

		private MapView mView;
		private Timer mTimer;
		private Point mDirection = Point.Empty;
		private bool mPanning;
		#endregion

		public BorderPanController(MapView view)
		{
			mView = view;
			mTimer = new Timer();
			mTimer.Interval = 100;
			mTimer.Tick += new EventHandler(Timer_Tick);
		}

		#region Properties
		/// <summary>Whether the chart is being border-panned.</summary>
		public bool Panning
		{
			get { return mPanning; }
		}

		/// <summary>Whether the pointer is over the border band (the cursor shows the direction).</summary>
		public bool HasCursor
		{
			get { return mDirection != Point.Empty; }
		}

		/// <summary>The cursor of the direction under the pointer (Default off the band).</summary>
		public Cursor CurrentCursor
		{
			get
			{
				int x = mDirection.X, y = mDirection.Y;
				if (y < 0) return x < 0 ? Cursors.PanNW : x > 0 ? Cursors.PanNE : Cursors.PanNorth;
				if (y > 0) return x < 0 ? Cursors.PanSW : x > 0 ? Cursors.PanSE : Cursors.PanSouth;
				if (x < 0) return Cursors.PanWest;
				if (x > 0) return Cursors.PanEast;
				return Cursors.Default;
			}
		}
		#endregion

		#region Methods
		/// <summary>The direction (-1, 0, 1 per axis) of a point in the band; Empty off it.</summary>
		private Point GetDirection(Point p)
		{
			Size size = mView.ClientSize;
			int x = p.X < BorderWidth ? -1 : p.X >= size.Width - BorderWidth ? 1 : 0;
			int y = p.Y < BorderWidth ? -1 : p.Y >= size.Height - BorderWidth ? 1 : 0;
			return new Point(x, y);
		}

		public void PanMouseMove(object sender, MouseEventArgs e)
		{
			mDirection = GetDirection(e.Location);
			if (mPanning && mDirection == Point.Empty)
				Stop();
		}

		/// <summary>A left press on the band starts panning (one step at once).</summary>
		public void PanMouseDown(object sender, MouseEventArgs e)
		{
			mDirection = GetDirection(e.Location);
			if (e.Button != MouseButtons.Left || mDirection == Point.Empty)
				return;
			mPanning = true;
			Step();
			mTimer.Start();
		}

		public void PanMouseUp(object sender, MouseEventArgs e)
		{
			mDirection = GetDirection(e.Location);
			Stop();
		}

		private void Stop()
		{
			mTimer.Stop();
			mPanning = false;
		}

		private void Step()
		{
			mView.Pan(mDirection.X * PanStep, mDirection.Y * PanStep);
		}

		private void Timer_Tick(object sender, EventArgs e)
		{
			if (mPanning)
				Step();
		}
		#endregion
	}
}
