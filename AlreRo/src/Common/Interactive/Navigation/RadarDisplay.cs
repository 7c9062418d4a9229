using System;
using System.Drawing;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Interactive.Options;
using AlreRo.Common.Modeling.Mapping.View;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Navigation
{
	/// <summary>
	/// The radar overlay round the vessel (Action.ViewRadarRing shows the layer): range rings
	/// every SmallRing nautical miles, and the two variable range markers (circles) and
	/// electronic bearing lines of its RadarOptions (bearings true, or from the course made good
	/// when UseCOG…; the opposite half-line when ShowOpposite…). The options are kept with the
	/// program state.
	/// </summary>
	public class RadarDisplay : ProjectedShapeManager
	{
		#region Fields
		private const string StateName = "RadarDisplay.Options";
		private const double MetersPerNauticalMile = 1852;
		private const int RingCount = 4;
		private static RadarDisplay mInstance = new RadarDisplay();
		private RadarOptions mOptions = new RadarOptions();
		#endregion

		private RadarDisplay()
		{
		}

		public static RadarDisplay Instance
		{
			get { return mInstance; }
		}

		public override string Name
		{
			get { return "Radar"; }
		}

		public RadarOptions Options
		{
			get { return mOptions; }
		}

		#region Methods
		/// <summary>Whether the layer is shown, and the radar options (kept in the state).</summary>
		public override void OnLoad(ProgramState ps)
		{
			base.OnLoad(ps);
			if (ps.Contains(StateName))
				mOptions = (RadarOptions)ps[StateName];
			else
				ps[StateName] = mOptions;
		}

		public override void Draw(Graphics graphics, IViewState viewState)
		{
			NavigationControllerManager navigation = ComponentToolbox.GetComponent("NavigationControllerManager") as NavigationControllerManager;
			if (navigation == null || !navigation.ValidPosition || !viewState.IsGeoReferenced)
				return;
			Coordinate position = navigation.Position;
			PointF c = viewState.ToScreenPoint(position);
			// Mercator pixels are shorter on the ground away from the equator.
			double metersPerPixel = viewState.MetersPerPixel * Math.Cos(position.LatitudeD * Math.PI / 180);
			double viewBearing = viewState.RotationAngle == null ? 0 : viewState.RotationAngle.ToDegree();
			double course = navigation.CurrentStep != null && navigation.CurrentStep.TrueCourse != null ? navigation.CurrentStep.TrueCourse.ToDegree() : 0;

			if (mOptions.ShowRadarRing && mOptions.SmallRing > 0)
				using (Pen pen = new Pen(mOptions.RadarRingColor))
					for (int i = 1; i <= RingCount; i++)
						Circle(graphics, pen, c, (float)(i * mOptions.SmallRing * MetersPerNauticalMile / metersPerPixel));

			float far = 2 * Math.Max(viewState.Width, viewState.Height);
			DrawMarker(graphics, c, metersPerPixel, far, viewBearing, course, mOptions.EBLVRM1Color, mOptions.EBLVRM1Width,
				mOptions.ShowVRM1, mOptions.VRM1.BaseValue, mOptions.ShowEBL1, mOptions.EBL1.ToDegree(), mOptions.UseCOGForEBLVRM1, mOptions.ShowOppositeEBLVRM1);
			DrawMarker(graphics, c, metersPerPixel, far, viewBearing, course, mOptions.EBLVRM2Color, mOptions.EBLVRM2Width,
				mOptions.ShowVRM2, mOptions.VRM2.BaseValue, mOptions.ShowEBL2, mOptions.EBL2.ToDegree(), mOptions.UseCOGForEBLVRM2, mOptions.ShowOppositeEBLVRM2);
		}

		/// <summary>One VRM circle (metres) and EBL (degrees) in their colour and width.</summary>
		private static void DrawMarker(Graphics graphics, PointF c, double metersPerPixel, float far, double viewBearing, double course,
			Color color, int width, bool showVRM, double vrm, bool showEBL, double ebl, bool useCOG, bool opposite)
		{
			using (Pen pen = new Pen(color, width))
			{
				if (showVRM && vrm > 0)
					Circle(graphics, pen, c, (float)(vrm / metersPerPixel));
				if (!showEBL)
					return;
				double a = ((useCOG ? course : 0) + ebl - viewBearing) * Math.PI / 180;
				PointF end = new PointF(c.X + (float)Math.Sin(a) * far, c.Y - (float)Math.Cos(a) * far);
				graphics.DrawLine(pen, opposite ? new PointF(2 * c.X - end.X, 2 * c.Y - end.Y) : c, end);
			}
		}

		private static void Circle(Graphics graphics, Pen pen, PointF c, float radius)
		{
			graphics.DrawEllipse(pen, c.X - radius, c.Y - radius, 2 * radius, 2 * radius);
		}

		protected override ProjectedShape CreateShape()
		{
			return new ProjectedShape();
		}
		#endregion
	}
}
