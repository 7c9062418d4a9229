using System;
using System.Drawing;
using AlreRo.Common.Interactive.Mapping;
using AlreRo.Common.Modeling.Mapping.View;

namespace AlreRo.Common.Interactive.Managers
{
	/// <summary>
	/// The select box: the objects with a position inside the dragged box are selected.
	/// </summary>
	public class SelectBoxManager : MouseDragManager
	{
		private static SelectBoxManager mInstance = new SelectBoxManager();

		public static SelectBoxManager Instance
		{
			get { return mInstance; }
		}

		public override string Name
		{
			get { return "Select Box"; }
		}

		protected override void Finish(IMapView view, Point start, Point end)
		{
			RectangleF box = RectangleF.FromLTRB(Math.Min(start.X, end.X), Math.Min(start.Y, end.Y),
				Math.Max(start.X, end.X), Math.Max(start.Y, end.Y));
			ViewManager.Instance.ObjectManager.SelectInRectangle(view.ViewState, box);
		}
	}
}
