using System;
using System.Drawing;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Modeling.Orienteering;
using AlreRo.Common.Modeling.Orienteering.MapProjections;

namespace AlreRo.Common.Modeling.Mapping.View
{
	/// <summary>
	/// The program's view state: centre, scale and rotation of a view over the spherical Mercator
	/// plane, and the maths between the view's pixels and positions. The rotation is the bearing
	/// the top of the view points to. This state draws no chart of its own (the chart engine's
	/// state, ZenriTixViewState, does); it clears the surface to the sea colour. Changes raise
	/// Modified; the view showing the state redraws on it.
	/// </summary>
	public class ViewState : IViewState
	{
		#region Fields
		/// <summary>Scale ratio of one zoom step.</summary>
		public const double ZoomStep = 1.5;
		public const double MinMetersPerPixel = 0.05;
		public const double MaxMetersPerPixel = 100000.0;

		private Coordinate mCenter = new Coordinate(0.0, 0.0);
		private double mMetersPerPixel = 100.0;
		private Angle mRotation = Angle.Default;
		private Size mSize = new Size(640, 480);
		private bool mIsPrimary;
		private bool mIsSecondary;
		#endregion

		public event EventHandler Modified;

		/// <summary>
		/// Raised by Redraw: the view showing the state paints it again.
		/// </summary>
		public event EventHandler RedrawRequested;

		#region Properties
		public Coordinate CenterCoordinate
		{
			get { return mCenter; }
			set { mCenter = new Coordinate(value); InvokeModified(); }
		}

		public double MetersPerPixel
		{
			get { return mMetersPerPixel; }
			set { mMetersPerPixel = Math.Max(MinMetersPerPixel, Math.Min(MaxMetersPerPixel, value)); InvokeModified(); }
		}

		public Angle RotationAngle
		{
			get { return mRotation; }
			set { mRotation = value; InvokeModified(); }
		}

		public Size Size
		{
			get { return mSize; }
			set { mSize = value; InvokeModified(); }
		}

		public int Width
		{
			get { return mSize.Width; }
		}

		public int Height
		{
			get { return mSize.Height; }
		}

		public bool IsPrimary
		{
			get { return mIsPrimary; }
			set { mIsPrimary = value; }
		}

		public bool IsSecondary
		{
			get { return mIsSecondary; }
			set { mIsSecondary = value; }
		}
		#endregion

		#region Projection
		public MappingPoint ToMercatorMappingPoint(float x, float y)
		{
			MappingPoint center = Mercator.ToMappingPoint(mCenter.LatitudeD, mCenter.LongitudeD);
			double r = mRotation.ToRadian();
			double dx = x - mSize.Width / 2.0;
			double up = mSize.Height / 2.0 - y;
			double east = dx * Math.Cos(r) + up * Math.Sin(r);
			double north = -dx * Math.Sin(r) + up * Math.Cos(r);
			return new MappingPoint(center.X + east * mMetersPerPixel, center.Y + north * mMetersPerPixel);
		}

		public PointF ToScreenPoint(ICoordinate coordinate)
		{
			MappingPoint center = Mercator.ToMappingPoint(mCenter.LatitudeD, mCenter.LongitudeD);
			MappingPoint p = Mercator.ToMappingPoint(coordinate.LatitudeD, coordinate.LongitudeD);
			double r = mRotation.ToRadian();
			double east = (p.X - center.X) / mMetersPerPixel;
			double north = (p.Y - center.Y) / mMetersPerPixel;
			double dx = east * Math.Cos(r) - north * Math.Sin(r);
			double up = east * Math.Sin(r) + north * Math.Cos(r);
			return new PointF((float)(mSize.Width / 2.0 + dx), (float)(mSize.Height / 2.0 - up));
		}
		#endregion

		#region Methods
		public void ZoomByFactor(double factor)
		{
			MetersPerPixel = mMetersPerPixel / Math.Pow(ZoomStep, factor);
		}

		public void Zoom(Coordinate coordinate)
		{
			mCenter = new Coordinate(coordinate);
			ZoomByFactor(1);
		}

		public void Pan(int dx, int dy)
		{
			CenterCoordinate = new Coordinate(ToMercatorMappingPoint(mSize.Width / 2f + dx, mSize.Height / 2f + dy), this);
		}

		public virtual void Redraw(bool full)
		{
			if (RedrawRequested != null)
				RedrawRequested(this, EventArgs.Empty);
		}

		public virtual void Draw(Graphics graphics)
		{
			graphics.Clear(Color.FromArgb(181, 208, 208));
		}

		public void InvokeModified()
		{
			if (Modified != null)
				Modified(this, EventArgs.Empty);
		}

		public void Copy(IViewState other)
		{
			mCenter = new Coordinate(other.CenterCoordinate);
			mMetersPerPixel = other.MetersPerPixel;
			mRotation = other.RotationAngle;
			mSize = other.Size;
			InvokeModified();
		}

		public virtual void Dispose()
		{
		}
		#endregion
	}
}
