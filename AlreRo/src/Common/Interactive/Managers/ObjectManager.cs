using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Database;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Interactive.Mapping;
using AlreRo.Common.Interactive.PieMenus;
using AlreRo.Common.Modeling.Managers;
using AlreRo.Common.Modeling.Mapping.View;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Managers
{
	/// <summary>
	/// The managers of what is on the chart (the ViewManager's ObjectManager; Operative adds them)
	/// and the selection of their objects: selecting, hiding, deleting, locking and unlocking what
	/// is selected. Locked objects are neither hidden nor deleted; deleted ones go to the trash bin
	/// through their manager. A manager's hidden layer is neither drawn nor found in a view.
	/// </summary>
	public class ObjectManager
	{
		#region Fields
		private ArrayList mManagers = new ArrayList();
		private ViewManager mViewManager;
		private Hashtable mPointers = new Hashtable();
		private Hashtable mHits = new Hashtable();
		#endregion

		/// <summary>Pixels around an object's point that still hit it.</summary>
		private const float HitDistance = 6;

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
		/// <summary>The objects of every manager, manager by manager.</summary>
		public ArrayList Objects
		{
			get { return GetObjects(false); }
		}

		/// <summary>The selected objects, manager by manager.</summary>
		public ArrayList SelectedObjects
		{
			get
			{
				ArrayList selected = new ArrayList();
				foreach (ISelectable s in Objects)
					if (s.IsSelected)
						selected.Add(s);
				return selected;
			}
		}

		/// <summary>The selected objects, manager by manager (Action.Properties, Send to C-Card).</summary>
		public ISelectable[] SelectedObjectList
		{
			get { return (ISelectable[])SelectedObjects.ToArray(typeof(ISelectable)); }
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
		/// <summary>The objects of the managers (only the shown ones of shown layers, if asked).</summary>
		private ArrayList GetObjects(bool shownOnly)
		{
			ArrayList objects = new ArrayList();
			foreach (object manager in mManagers)
			{
				ProjectedShapeManager shapes = manager as ProjectedShapeManager;
				if (shapes == null || (shownOnly && !shapes.IsVisible))
					continue;
				for (int i = 0; i < shapes.Count; i++)
					if (!shownOnly || shapes[i].IsVisible)
						objects.Add(shapes[i]);
			}
			return objects;
		}

		/// <summary>
		/// Adds a manager of what is on the chart (a manager of objects, a layer, a tool).
		/// </summary>
		public void Add(object manager)
		{
			if (manager != null && !mManagers.Contains(manager))
				mManagers.Add(manager);
		}

		/// <summary>
		/// The shown objects (of shown layers) with a position inside the view; with includeHidden
		/// the hidden ones (and those of hidden layers) as well.
		/// </summary>
		public ArrayList GetObjectsInView(IViewState viewState, bool includeHidden)
		{
			ArrayList inView = new ArrayList();
			RectangleF bounds = new RectangleF(0, 0, viewState.Width, viewState.Height);
			foreach (ProjectedShape shape in GetObjects(!includeHidden))
			{
				for (int i = 0; i < shape.Count; i++)
				{
					if (bounds.Contains(viewState.ToScreenPoint(shape[i])))
					{
						inView.Add(shape);
						break;
					}
				}
			}
			return inView;
		}

		/// <summary>
		/// The visible objects with a position inside the view.
		/// </summary>
		public ArrayList GetObjectsInView(IViewState viewState)
		{
			return GetObjectsInView(viewState, false);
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
			foreach (ProjectedShape shape in GetObjectsInView(viewState))
				for (int i = 0; i < shape.Count && !shape.IsSelected; i++)
					shape.IsSelected = box.Contains(viewState.ToScreenPoint(shape[i]));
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

		/// <summary>
		/// Deletes the selected objects that are not locked through their managers (to the trash
		/// bin); true when any was deleted.
		/// </summary>
		public bool DeleteSelectedObjects()
		{
			bool deleted = false;
			foreach (object manager in mManagers)
			{
				ProjectedShapeManager shapes = manager as ProjectedShapeManager;
				if (shapes == null)
					continue;
				foreach (ProjectedShape shape in shapes.SelectedObjectList)
				{
					if (shape.IsLocked)
						continue;
					shapes.Delete(shape);
					deleted = true;
				}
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

		/// <summary>
		/// A press on the chart: a left click goes to the manager in create mode, which adds the
		/// point under it to the object being created; true when it took the click.
		/// </summary>
		public bool MouseDown(IMapView view, MouseEventArgs e)
		{
			ProjectedShapeManager creating = ProjectedShapeManager.Active;
			return e.Button == MouseButtons.Left && creating != null && mManagers.Contains(creating)
				&& creating.MouseDown(view, e.Location);
		}

		/// <summary>
		/// The pointer moved over a view: remembered for the hit test; true when it came onto
		/// another object (or off one).
		/// </summary>
		public bool MouseMove(IMapView view, MouseEventArgs e, ref Rectangle viewRegion)
		{
			mPointers[view] = e.Location;
			object hit = HitTest(view.ViewState, e.Location);
			bool changed = hit != mHits[view];
			mHits[view] = hit;
			return changed;
		}

		/// <summary>
		/// A release on the chart. Left: unless a manager is creating, the object under the pointer
		/// becomes the selection (with Ctrl it is added to or taken from it; nothing under the
		/// pointer clears it). Right: the pie menu added here opens for the object under the pointer
		/// (or the chart). True when the view needs a redraw.
		/// </summary>
		public bool MouseUp(IMapView view, MouseEventArgs e, ref Rectangle viewRegion)
		{
			ProjectedShape hit = HitTest(view.ViewState, e.Location);
			if (e.Button == MouseButtons.Right)
			{
				// The menu's actions work on the selection: the object clicked becomes it.
				if (hit != null && !hit.IsSelected)
				{
					foreach (ISelectable s in SelectedObjects)
						s.IsSelected = false;
					hit.IsSelected = true;
					OnSelectionChanged();
				}
				foreach (object manager in mManagers)
					if (manager is PieMenuManager)
						return ((PieMenuManager)manager).Show(view, e.Location, hit);
				return false;
			}
			if (e.Button != MouseButtons.Left || ProjectedShapeManager.Active != null)
				return false;
			if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
			{
				if (hit == null)
					return false;
				hit.IsSelected = !hit.IsSelected;
				OnSelectionChanged();
				return true;
			}
			bool changed = false;
			foreach (ISelectable s in SelectedObjects)
				if (s != hit)
				{
					s.IsSelected = false;
					changed = true;
				}
			if (hit != null && !hit.IsSelected)
			{
				hit.IsSelected = true;
				changed = true;
			}
			if (changed)
				OnSelectionChanged();
			return changed;
		}

		/// <summary>Whether the pointer is over an object of the view.</summary>
		public bool GetHitDetect(IMapView view)
		{
			return mPointers.Contains(view) && HitTest(view.ViewState, (Point)mPointers[view]) != null;
		}

		/// <summary>The cursor of the manager in create mode (null when none is creating).</summary>
		public Cursor GetActiveCursor()
		{
			return mManagers.Contains(ProjectedShapeManager.Active) ? Cursors.Cross : null;
		}

		/// <summary>
		/// A key on a view: Escape ends the creating manager's create mode, else clears the selection.
		/// True when the view needs a redraw.
		/// </summary>
		public bool OnKeyDown(IMapView view, Control surface, KeyEventArgs e)
		{
			if (e.KeyCode != Keys.Escape)
				return false;
			ProjectedShapeManager creating = ProjectedShapeManager.Active;
			if (creating != null && mManagers.Contains(creating))
			{
				creating.EndCreate();
				return true;
			}
			return DeselectAll();
		}

		/// <summary>Restores the managers' own state (whether each layer is shown).</summary>
		public void OnLoad(ProgramState ps)
		{
			foreach (object manager in mManagers)
				if (manager is ProjectedShapeManager)
					((ProjectedShapeManager)manager).OnLoad(ps);
		}

		/// <summary>Keeps every manager's objects in the database (written by its next Commit).</summary>
		public void SaveAll(IDatabase db)
		{
			foreach (object manager in mManagers)
				if (manager is ProjectedShapeManager)
					((ProjectedShapeManager)manager).SaveAll(db);
		}

		/// <summary>The topmost shown object with a point within HitDistance pixels of the given one.</summary>
		private ProjectedShape HitTest(IViewState viewState, Point point)
		{
			ArrayList shown = GetObjects(true);
			for (int j = shown.Count - 1; j >= 0; j--)
			{
				ProjectedShape shape = (ProjectedShape)shown[j];
				for (int i = 0; i < shape.Count; i++)
				{
					PointF p = viewState.ToScreenPoint(shape[i]);
					if (Math.Abs(p.X - point.X) <= HitDistance && Math.Abs(p.Y - point.Y) <= HitDistance)
						return shape;
				}
			}
			return null;
		}

		/// <summary>Draws on a view the managers whose layer is shown (each draws its objects).</summary>
		public void Draw(Graphics graphics, IViewState viewState)
		{
			foreach (object manager in mManagers)
			{
				ProjectedShapeManager shapes = manager as ProjectedShapeManager;
				if (shapes != null && shapes.IsVisible)
					shapes.Draw(graphics, viewState);
				Objects.MeetingPlaceManager meetingPlaces = manager as Objects.MeetingPlaceManager;
				if (meetingPlaces != null && meetingPlaces.IsVisible)
					meetingPlaces.Draw(graphics, viewState);
			}
		}

		/// <summary>Tells the listeners, and each manager of objects whose selection changed.</summary>
		private void OnSelectionChanged()
		{
			foreach (object manager in mManagers)
				if (manager is ProjectedShapeManager)
					((ProjectedShapeManager)manager).OnSelectionChanged();
			if (SelectionChanged != null)
				SelectionChanged(this, EventArgs.Empty);
		}
		#endregion
	}
}
