using System;
using System.Drawing;
using System.Windows.Forms;
using AlreRo.Common.Modeling.Mapping.View;

namespace AlreRo.Common.Interactive.Managers
{
	/// <summary>
	/// A create mode worked by dragging on the chart (zoom box, select box, distance tools). One
	/// such mode is active at a time; the chart view hands it the mouse. Releasing the mouse
	/// finishes the drag and leaves the mode.
	/// </summary>
	public abstract class MouseDragManager : ICreateableManager
	{
		#region Fields
		private static MouseDragManager mActive;
		private Point mStart;
		private bool mDragging;
		#endregion

		public event ModeHandler CreatedEvent;
		public event ModeHandler EndedEvent;

		/// <summary>The manager in create mode, or null.</summary>
		public static MouseDragManager Active
		{
			get { return mActive; }
		}

		public bool IsCreateMode
		{
			get { return mActive == this; }
		}

		public object Create()
		{
			if (mActive != null && mActive != this)
				mActive.EndCreate();
			mActive = this;
			if (CreatedEvent != null)
				CreatedEvent(this, CreateMode.Created);
			return Cursors.Cross;
		}

		public void EndCreate()
		{
			if (mActive == this)
				mActive = null;
			mDragging = false;
			if (EndedEvent != null)
				EndedEvent(this, CreateMode.Ended);
		}

		public void MouseDown(IMapView view, Point point)
		{
			mStart = point;
			mDragging = true;
		}

		public void MouseUp(IMapView view, Point point)
		{
			if (!mDragging)
				return;
			mDragging = false;
			Finish(view, mStart, point);
			EndCreate();
		}

		/// <summary>Does the manager's work with the drag from start to end (view pixels).</summary>
		protected abstract void Finish(IMapView view, Point start, Point end);

		/// <summary>Removes what the manager made.</summary>
		public virtual void Clear()
		{
		}
	}
}
