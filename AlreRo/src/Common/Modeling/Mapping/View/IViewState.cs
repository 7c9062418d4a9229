using System;
using System.Drawing;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Modeling.Orienteering;
using AlreRo.Common.Modeling.Orienteering.MapProjections;

namespace AlreRo.Common.Modeling.Mapping.View
{
	/// <summary>
	/// What a map view shows: the centre, the scale (Mercator metres per pixel), the rotation and
	/// the size in pixels, with the projection between pixels and positions.
	/// </summary>
	public partial interface IViewState : IMapProjection, IDisposable
	{
		Coordinate CenterCoordinate { get; set; }
		double MetersPerPixel { get; set; }

		/// <summary>The chart scale at the centre: 1 : Scale.</summary>
		double Scale { get; set; }
		Angle RotationAngle { get; set; }
		Size Size { get; set; }
		int Width { get; }
		int Height { get; }

		/// <summary>While off, redraws do nothing.</summary>
		bool DrawingOn { get; set; }

		/// <summary>The control the view draws on (pie menus and key handling draw there).</summary>
		System.Windows.Forms.Control ScreenSurface { get; }

		/// <summary>True when the view's pixels map to positions.</summary>
		bool IsGeoReferenced { get; }

		/// <summary>True for the state of the program's primary view.</summary>
		bool IsPrimary { get; }

		/// <summary>True for the state of the program's secondary view.</summary>
		bool IsSecondary { get; }

		/// <summary>How the view follows the vessel.</summary>
		FollowMode FollowMode { get; set; }

		/// <summary>Where Point mode keeps the vessel, as fractions of the view's width and height.</summary>
		PointF FollowModePointPosition { get; set; }

		/// <summary>The vessel's step when Ellipse mode was turned on.</summary>
		Step FollowStep { get; set; }

		/// <summary>Raised after the follow mode changed.</summary>
		event EventHandler FollowModeChanged;

		/// <summary>Raised after the centre, scale, rotation or size changed.</summary>
		event EventHandler Modified;

		/// <summary>Zooms by steps: positive in, negative out.</summary>
		void ZoomByFactor(double factor);

		/// <summary>Centres on the position and zooms in one step.</summary>
		void Zoom(Coordinate coordinate);

		/// <summary>Zooms to the chart scale 1 : scale, keeping the centre.</summary>
		void Zoom(double scale);

		/// <summary>Shows the whole world: centred on 0° 0°, the world's width filling the view.</summary>
		void GoToWorldView();

		/// <summary>Moves the view as its follow mode asks for the followed position.</summary>
		void Follow(Coordinate position);

		/// <summary>Moves the centre by the pixel offset.</summary>
		void Pan(int dx, int dy);

		/// <summary>Redraws the chart; full redraws the whole scene rather than what changed.</summary>
		void Redraw(bool full);

		/// <summary>Draws the state's chart on the view's surface.</summary>
		void Draw(Graphics graphics);

		/// <summary>Raises Modified.</summary>
		void InvokeModified();

		/// <summary>A state of this kind showing the same, with no listeners (a print preview's).</summary>
		IViewState Copy();
	}
}
