using System;
using System.Drawing;
using System.Windows.Forms;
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
	/// Modified; the view showing the state redraws on it. A following view moves with the position
	/// it follows (Follow). A state taking over from another (CopyFrom) keeps its follow settings and
	/// listeners.
	/// </summary>
	public partial class ViewState : IViewState, IViewPixelProjection
	{
		#region Fields
		/// <summary>Scale ratio of one zoom step.</summary>
		public const double ZoomStep = 1.5;
		public const double MinMetersPerPixel = 0.05;
		public const double MaxMetersPerPixel = 100000.0;
		/// <summary>Screen dots per metre (96 dpi).</summary>
		public const double DotsPerMeter = 96.0 / 0.0254;

		private Coordinate mCenter = new Coordinate(0.0, 0.0);
		private double mMetersPerPixel = 100.0;
		private Angle mRotation = Angle.Default;
		private Size mSize = new Size(640, 480);
		private bool mIsPrimary;
		private bool mIsSecondary;
		private bool mDrawingOn = true;
		private FollowMode mFollowMode = FollowMode.None;
		private FollowType mFollowType = FollowType.None;
		private PointF mFollowModePointPosition = PointF.Empty;
		private Step mFollowStep;
		private Control mMapView;
		/// <summary>Half-axes of Ellipse mode's ellipse, as fractions of the view's size.</summary>
		private const float EllipseFraction = 0.4f;
		#endregion

		public event EventHandler Modified;

		public event EventHandler FollowModeChanged;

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

		/// <summary>
		/// The chart scale at the centre (1 : Scale): ground metres per metre of screen, the
		/// Mercator metres of a pixel shrinking with the cosine of the latitude.
		/// </summary>
		public double Scale
		{
			get { return mMetersPerPixel * Math.Cos(mCenter.LatitudeD * Math.PI / 180.0) * DotsPerMeter; }
			set { MetersPerPixel = value / (Math.Cos(mCenter.LatitudeD * Math.PI / 180.0) * DotsPerMeter); }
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

		/// <summary>Always: every pixel of the Mercator view maps to a position.</summary>
		public virtual bool IsGeoReferenced
		{
			get { return true; }
		}

		/// <summary>Turning a mode on makes it the one the follow buttons turn on again.</summary>
		public FollowMode FollowMode
		{
			get { return mFollowMode; }
			set
			{
				mFollowMode = value;
				if (value != FollowMode.None)
					ViewOptions.PreviousFollowMode = value;
				if (FollowModeChanged != null)
					FollowModeChanged(this, EventArgs.Empty);
			}
		}

		public FollowType FollowType
		{
			get { return mFollowType; }
			set { mFollowType = value; }
		}

		public PointF FollowModePointPosition
		{
			get { return mFollowModePointPosition; }
			set { mFollowModePointPosition = value; }
		}

		public Step FollowStep
		{
			get { return mFollowStep; }
			set { mFollowStep = value; }
		}

		/// <summary>The view showing the state.</summary>
		public Control MapView
		{
			get { return mMapView; }
			set { mMapView = value; }
		}

		/// <summary>The control the view draws on: its MapView.</summary>
		public Control ScreenSurface
		{
			get { return mMapView; }
		}

		/// <summary>While off (at start, before the layout is up), redraws do nothing.</summary>
		public bool DrawingOn
		{
			get { return mDrawingOn; }
			set { mDrawingOn = value; }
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

		public void Zoom(double scale)
		{
			Scale = scale;
		}

		public void GoToWorldView()
		{
			mCenter = new Coordinate(0.0, 0.0);
			MetersPerPixel = 2 * Math.PI * Mercator.EarthRadius / Math.Max(1, mSize.Width);
		}

		public void Follow(Coordinate position)
		{
			if (mFollowMode == FollowMode.None || position == null)
				return;
			PointF p = ToScreenPoint(position);
			float w = mSize.Width, h = mSize.Height;
			switch (mFollowMode)
			{
				case FollowMode.Center:
					CenterCoordinate = position;
					break;
				case FollowMode.Screen:
					if (p.X < 0 || p.Y < 0 || p.X > w || p.Y > h)
						CenterCoordinate = position;
					break;
				case FollowMode.Point:
					PointF target = mFollowModePointPosition.IsEmpty ? new PointF(0.5f, 0.5f) : mFollowModePointPosition;
					CenterCoordinate = new Coordinate(ToMercatorMappingPoint(w / 2 + p.X - target.X * w, h / 2 + p.Y - target.Y * h), this);
					break;
				case FollowMode.Ellipse:
					double ex = (p.X - w / 2) / (EllipseFraction * w);
					double ey = (p.Y - h / 2) / (EllipseFraction * h);
					if (ex * ex + ey * ey > 1)
						CenterCoordinate = position;
					break;
			}
		}

		public void Pan(int dx, int dy)
		{
			CenterCoordinate = new Coordinate(ToMercatorMappingPoint(mSize.Width / 2f + dx, mSize.Height / 2f + dy), this);
		}

		public virtual void Redraw(bool full)
		{
			if (mDrawingOn && RedrawRequested != null)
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

		public IViewState Copy()
		{
			ViewState copy = (ViewState)MemberwiseClone();
			copy.Modified = null;
			copy.RedrawRequested = null;
			copy.FollowModeChanged = null;
			return copy;
		}

		/// <summary>
		/// Takes over what the other state shows, its follow settings and its follow-mode
		/// listeners (a view changing its kind of state).
		/// </summary>
		public void CopyFrom(IViewState other)
		{
			mCenter = new Coordinate(other.CenterCoordinate);
			mMetersPerPixel = other.MetersPerPixel;
			mRotation = other.RotationAngle;
			mSize = other.Size;
			ViewState state = other as ViewState;
			if (state != null)
			{
				mFollowMode = state.mFollowMode;
				mFollowType = state.mFollowType;
				mFollowModePointPosition = state.mFollowModePointPosition;
				mFollowStep = state.mFollowStep;
				mMapView = state.mMapView;
				FollowModeChanged = state.FollowModeChanged;
			}
			InvokeModified();
		}

		public virtual void Dispose()
		{
		}
		#endregion
	}
}
