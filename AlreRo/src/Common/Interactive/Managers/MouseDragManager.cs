using System;
using System.Drawing;
using AlreRo.Common.Modeling.Mapping.View;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Managers
{
	/// <summary>
	/// A chart tool worked by dragging (zoom box, select box, distance tools): a manager of the
	/// session's objects whose create mode takes one drag. Like every ProjectedShapeManager, one
	/// is in create mode at a time; the chart view hands it the mouse. Releasing the mouse
	/// finishes the drag and leaves the mode.
	/// </summary>
	public abstract class MouseDragManager : ProjectedShapeManager
	{
		#region Fields
		private Point mStart;
		private bool mDragging;
		#endregion

		/// <summary>The drag tool in create mode, or null.</summary>
		public new static MouseDragManager Active
		{
			get { return ProjectedShapeManager.Active as MouseDragManager; }
		}

		/// <summary>Starts the drag (in create mode).</summary>
		public override bool MouseDown(IMapView view, Point point)
		{
			if (!IsCreateMode)
				return false;
			mStart = point;
			mDragging = true;
			return true;
		}

		public void MouseUp(IMapView view, Point point)
		{
			if (!mDragging || !IsCreateMode)
				return;
			mDragging = false;
			Finish(view, mStart, point);
			EndCreate();
		}

		/// <summary>
		/// Does the manager's work with the drag from start to end (view pixels); what the drag
		/// leaves on the chart are the points it adds to the object being created.
		/// </summary>
		protected abstract void Finish(IMapView view, Point start, Point end);

		/// <summary>A new, empty object of the tool's kind.</summary>
		protected override ProjectedShape CreateShape()
		{
			return new ProjectedShape();
		}

		/// <summary>Removes what the manager made.</summary>
		public virtual void Clear()
		{
			EndCreate();
			while (Count > 0)
				Remove(this[Count - 1]);
		}
	}
}
