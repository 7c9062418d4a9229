using System;
using System.Collections;
using System.Drawing;
using AlreRo.Common.Interactive.Mapping;
using AlreRo.Common.Modeling.Managers;
using AlreRo.Common.Modeling.Mapping.View;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Managers
{
	/// <summary>
	/// The objects on the chart and their selection (the ViewManager's ObjectManager): selecting,
	/// hiding, deleting, locking and unlocking what is selected. Locked objects are neither hidden
	/// nor deleted.
	/// </summary>
	public class ObjectManager
	{
		#region Fields
		private ArrayList mObjects = new ArrayList();
		private ViewManager mViewManager;
		#endregion

		/// <summary>
		/// The objects of the view manager's views (the primary and the secondary one).
		/// </summary>
		public ObjectManager(ViewManager viewManager, IMapView primary, IMapView secondary)
		{
			mViewManager = viewManager;
		}

		/// <summary>Raised after objects were selected or deselected.</summary>
		public event EventHandler SelectionChanged;

		#region Properties
		public ArrayList Objects
		{
			get { return mObjects; }
		}

		/// <summary>The selected objects, in the order they were added.</summary>
		public ArrayList SelectedObjects
		{
			get
			{
				ArrayList selected = new ArrayList();
				foreach (ISelectable s in mObjects)
					if (s.IsSelected)
						selected.Add(s);
				return selected;
			}
		}

		public int SelectedCount
		{
			get { return SelectedObjects.Count; }
		}

		public bool AtLeastOneLockedSelectedObject
		{
			get
			{
				foreach (ISelectable s in SelectedObjects)
					if (s.IsLocked)
						return true;
				return false;
			}
		}

		public bool AtLeastOneUnlockedSelectedObject
		{
			get
			{
				foreach (ISelectable s in SelectedObjects)
					if (!s.IsLocked)
						return true;
				return false;
			}
		}
		#endregion

		#region Methods
		public void Add(ISelectable selectable)
		{
			if (!mObjects.Contains(selectable))
				mObjects.Add(selectable);
		}

		public void Remove(ISelectable selectable)
		{
			mObjects.Remove(selectable);
			OnSelectionChanged();
		}

		/// <summary>
		/// The visible objects with a position inside the view.
		/// </summary>
		public ArrayList GetObjectsInView(IViewState viewState)
		{
			ArrayList inView = new ArrayList();
			RectangleF bounds = new RectangleF(0, 0, viewState.Width, viewState.Height);
			foreach (ISelectable s in mObjects)
			{
				ProjectedShape shape = s as ProjectedShape;
				if (!s.IsVisible || shape == null)
					continue;
				for (int i = 0; i < shape.Count; i++)
				{
					if (bounds.Contains(viewState.ToScreenPoint(shape[i])))
					{
						inView.Add(s);
						break;
					}
				}
			}
			return inView;
		}

		/// <summary>Selects every object in the view.</summary>
		public void SelectAll(IMapView view)
		{
			foreach (ISelectable s in GetObjectsInView(view.ViewState))
				s.IsSelected = true;
			OnSelectionChanged();
		}

		/// <summary>Selects the visible objects with a position inside the box (view pixels).</summary>
		public void SelectInRectangle(IViewState viewState, RectangleF box)
		{
			foreach (ISelectable s in mObjects)
			{
				ProjectedShape shape = s as ProjectedShape;
				if (!s.IsVisible || shape == null)
					continue;
				for (int i = 0; i < shape.Count && !s.IsSelected; i++)
					s.IsSelected = box.Contains(viewState.ToScreenPoint(shape[i]));
			}
			OnSelectionChanged();
		}

		/// <summary>Deselects every object; true when any was selected.</summary>
		public bool DeselectAll()
		{
			ArrayList selected = SelectedObjects;
			foreach (ISelectable s in selected)
				s.IsSelected = false;
			OnSelectionChanged();
			return selected.Count > 0;
		}

		/// <summary>Hides and deselects the selected objects that are not locked.</summary>
		public void HideSelectedObjects()
		{
			foreach (ISelectable s in SelectedObjects)
			{
				if (s.IsLocked)
					continue;
				s.IsVisible = false;
				s.IsSelected = false;
			}
			OnSelectionChanged();
			mViewManager.Redraw();
		}

		/// <summary>Removes the selected objects that are not locked; true when any was removed.</summary>
		public bool DeleteSelectedObjects()
		{
			bool deleted = false;
			foreach (ISelectable s in SelectedObjects)
			{
				if (s.IsLocked)
					continue;
				mObjects.Remove(s);
				s.IsSelected = false;
				deleted = true;
			}
			OnSelectionChanged();
			mViewManager.Redraw();
			return deleted;
		}

		public void SetLockState_SelectedObjects(bool locked)
		{
			foreach (ISelectable s in SelectedObjects)
				s.IsLocked = locked;
			OnSelectionChanged();
		}

		private void OnSelectionChanged()
		{
			if (SelectionChanged != null)
				SelectionChanged(this, EventArgs.Empty);
		}
		#endregion
	}
}
