using System;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Modeling.Mapping.View;
using AlreRo.Common.Modeling.Orienteering;
using LorveDex.GeoControl;

namespace AlreRo.Common.Interactive.Mapping.View
{
	/// <summary>
	/// The view state of a view on the ZenriTix data sources: the chart engine's control draws the
	/// vector charts. Each redraw hands the control the view's scale (1 : Scale),
	/// centre and rotation, then has it redraw its scene; the vessel's moves are handed on too. The perspective (tilt) angle runs from 0
	/// (looking straight down) to 80°.
	/// </summary>
	public class ZenriTixViewState : ViewState
	{
		#region Fields
		private ICMapGeoControl mControl;
		private Angle mPerspectiveAngle = Angle.Default;
		#endregion

		/// <summary>Raised after the perspective angle of any ZenriTix view changed.</summary>
		public static event EventHandler PerspectiveAngleChanged;

		/// <summary>
		/// A state over a new chart control of the engine.
		/// </summary>
		public ZenriTixViewState()
			: this(new ChartEngine.GeoControl())
		{
		}

		public ZenriTixViewState(ICMapGeoControl control)
		{
			mControl = control;
			mControl.SetResolution((int)DotsPerMeter, (int)DotsPerMeter);
		}

		#region Properties
		/// <summary>The chart engine's control.</summary>
		public ICMapGeoControl Control
		{
			get { return mControl; }
		}

		/// <summary>The tilt, kept within 0 to 80°.</summary>
		public Angle PerspectiveAngle
		{
			get { return mPerspectiveAngle; }
			set
			{
				Angle max = AngleMeasure.PIOverTwo * 8 / 9;
				mPerspectiveAngle = value.BaseValue < 0 ? Angle.Default : value.BaseValue > max.BaseValue ? max : value;
				if (PerspectiveAngleChanged != null)
					PerspectiveAngleChanged(this, EventArgs.Empty);
				InvokeModified();
			}
		}

		#endregion

		/// <summary>
		/// Hands the engine the vessel it draws: position, course and speed (knots) over ground,
		/// the course standing in for the heading and the speed for the speed through water.
		/// </summary>
		public void SetVessel(Step step)
		{
			double knots = step.Speed.BaseValue / Speed.MPS_PER_KNOT;
			double course = step.TrueCourse.ToDegree();
			if (mControl != null)
				mControl.SetVessel(step.LatitudeD, step.LongitudeD, course, knots, course, knots);
		}

		public override void Redraw(bool full)
		{
			if (mControl != null && DrawingOn)
			{
				mControl.PutParams(Scale, CenterCoordinate.LongitudeD, CenterCoordinate.LatitudeD, RotationAngle.ToDegree(), null);
				if (full)
					mControl.ClearScene();
				mControl.RedrawScene();
			}
			base.Redraw(full);
		}

		public override void Dispose()
		{
			mControl = null;
		}
	}
}
