using System;
using System.Drawing;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Modeling.Mapping.View;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Mapping.Scale
{
	/// <summary>
	/// The scale bar in the lower left corner of each chart view: a round length (1, 2 or 5 times
	/// a power of ten metres) near a fifth of the view's width, labelled in the user's units.
	/// A layer (Action.ViewScale) whose being shown is kept with the program state.
	/// </summary>
	public class ScaleBar : ProjectedShapeManager
	{
		#region Fields
		private const int Margin = 10;
		private static ScaleBar mInstance = new ScaleBar();
		#endregion

		private ScaleBar()
		{
		}

		public static ScaleBar Instance
		{
			get { return mInstance; }
		}

		public override string Name
		{
			get { return "Scale Bar"; }
		}

		#region Methods
		/// <summary>The round length in metres at most the given one (1, 2 or 5 × 10^n).</summary>
		public static double RoundLength(double meters)
		{
			double power = Math.Pow(10, Math.Floor(Math.Log10(meters)));
			double first = meters / power;
			return (first >= 5 ? 5 : first >= 2 ? 2 : 1) * power;
		}

		public override void Draw(Graphics graphics, IViewState viewState)
		{
			if (!viewState.IsGeoReferenced || viewState.MetersPerPixel <= 0 || viewState.Width <= 0)
				return;
			double meters = RoundLength(viewState.Width / 5.0 * viewState.MetersPerPixel);
			float width = (float)(meters / viewState.MetersPerPixel);
			float y = viewState.Height - Margin;
			UnitSystem units = ComponentToolbox.GetComponent("UnitSystem") as UnitSystem;
			Length length = Length.CreateDefault(meters);
			string text = units != null ? units.FormatObject(length) : meters.ToString("0") + " m";
			using (Pen pen = new Pen(Color.Black, 2))
			using (Font font = new Font(FontFamily.GenericSansSerif, 8f))
			{
				graphics.DrawLine(pen, Margin, y, Margin + width, y);
				graphics.DrawLine(pen, Margin, y - 5, Margin, y);
				graphics.DrawLine(pen, Margin + width, y - 5, Margin + width, y);
				graphics.DrawString(text, font, Brushes.Black, Margin, y - 20);
			}
		}

		protected override ProjectedShape CreateShape()
		{
			return new ProjectedShape();
		}
		#endregion
	}
}
