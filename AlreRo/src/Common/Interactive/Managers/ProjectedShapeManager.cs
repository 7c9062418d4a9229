using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Collections;
using AlreRo.Common.Fundamental.Database;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Interactive.Mapping;
using AlreRo.Common.Interactive.Objects.TrashBin;
using AlreRo.Common.Interactive.Viewable;
using AlreRo.Common.Modeling.Managers;
using AlreRo.Common.Modeling.Mapping.View;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Managers
{
	/// <summary>
	/// The objects of one kind (marks, routes, zones …): kept in the database, shown on the charts
	/// as one layer through the ViewManager's ObjectManager (Operative adds the manager to it),
	/// created on the chart in create mode (each click adds a point; a mark is done after one),
	/// and moved to the trash bin when deleted.
	/// </summary>
	public abstract partial class ProjectedShapeManager : ISelectableManager, ICreateableManager, IViewableManager, IManager
	{
		#region Types
		public delegate void CollectionModifiedHandler(ProjectedShapeManager manager);
		public delegate void DeleteEventHandler(ProjectedShapeManager manager, ArrayList_ProjectedShape_ projectedShapes);

		/// <summary>
		/// The stored list of one manager's objects.
		/// </summary>
		[Serializable]
		protected class ShapeList : ArrayList, IStorable
		{
			public string Kind;

			public long Version
			{
				get { return Count; }
			}
		}
		#endregion

		#region Fields
		/// <summary>The manager in create mode, or null.</summary>
		private static ProjectedShapeManager mActive;

		private NumberServer mNumberServer;
		private ShapeList mShapes;
		private ProjectedShape mCreating;
		private bool mIsVisible = true;
		private int mSelectedCount;
		private ProgramState mProgramState;
		private bool mKeptInDatabase;
		#endregion

		#region Events
		public event ModeHandler CreatedEvent;
		public event ModeHandler EndedEvent;
		public event SelectedHandler SelectedEvent;
		public event SelectedHandler UnselectedEvent;
		public event VisibleHandler VisibleEvent;
		public event ModifiedHandler ModifiedEvent;
		public event CollectionModifiedHandler CollectionModifiedEvent;
		/// <summary>Raised after objects were deleted (moved to the trash bin).</summary>
		public event DeleteEventHandler DeleteAfterEvent;
		/// <summary>Raised after a manager entered or left create mode (the views' mode changed).</summary>
		public static event EventHandler ActiveChanged;
		#endregion

		/// <summary>
		/// The objects of the manager's kind kept in the database.
		/// </summary>
		protected ProjectedShapeManager(IDatabase db, NumberServer numberServer)
		{
			mNumberServer = numberServer;
			mKeptInDatabase = true;
			foreach (ShapeList list in db.GetObjects(typeof(ShapeList)))
				if (list.Kind == GetType().FullName)
					mShapes = list;
			if (mShapes == null)
			{
				mShapes = new ShapeList();
				mShapes.Kind = GetType().FullName;
				db.Store(mShapes);
			}
			foreach (ProjectedShape shape in mShapes)
			{
				shape.Manager = this;
				shape.ModifiedEvent += new EventHandler(Shape_ModifiedEvent);
			}
		}

		/// <summary>
		/// Objects kept for the session only (the chart tools: distance lines, range circles …).
		/// </summary>
		protected ProjectedShapeManager()
		{
			mShapes = new ShapeList();
			mShapes.Kind = GetType().FullName;
		}

		#region Properties
		/// <summary>The name of the manager's kind of object, also the start of new objects' names.</summary>
		public abstract string Name { get; }

		public virtual string PluralName
		{
			get { return Name + "s"; }
		}

		public int Count
		{
			get { return mShapes.Count; }
		}

		public ProjectedShape this[int index]
		{
			get { return (ProjectedShape)mShapes[index]; }
		}

		public ISelectable[] SelectedObjectList
		{
			get
			{
				ArrayList selected = new ArrayList();
				foreach (ProjectedShape shape in mShapes)
					if (shape.IsSelected)
						selected.Add(shape);
				return (ISelectable[])selected.ToArray(typeof(ISelectable));
			}
		}

		public int SelectedCount
		{
			get { return SelectedObjectList.Length; }
		}

		public bool IsCreateMode
		{
			get { return mActive == this; }
		}

		/// <summary>The manager in create mode (the chart's clicks go to its MouseDown), or null.</summary>
		public static ProjectedShapeManager Active
		{
			get { return mActive; }
		}

		/// <summary>Whether the manager's objects are shown on the charts (one layer).</summary>
		public bool IsVisible
		{
			get { return mIsVisible; }
			set
			{
				mIsVisible = value;
				if (mProgramState != null)
					mProgramState[Name + ".Visible"] = value;
				if (VisibleEvent != null)
					VisibleEvent(this);
				Redraw();
			}
		}

		/// <summary>The object being created, or null.</summary>
		protected ProjectedShape Creating
		{
			get { return mCreating; }
		}

		/// <summary>Points an object needs before its creation can end (a route needs two).</summary>
		protected virtual int MinimumPoints
		{
			get { return 2; }
		}
		#endregion

		#region Methods
		/// <summary>Restores whether the objects are shown.</summary>
		public virtual void OnLoad(ProgramState ps)
		{
			mProgramState = ps;
			if (ps.Contains(Name + ".Visible"))
				mIsVisible = (bool)ps[Name + ".Visible"];
		}

		/// <summary>The indices of the selected objects.</summary>
		public int[] SelectedIndices()
		{
			ArrayList indices = new ArrayList();
			for (int i = 0; i < mShapes.Count; i++)
				if (this[i].IsSelected)
					indices.Add(i);
			return (int[])indices.ToArray(typeof(int));
		}

		/// <summary>Adds the object (a shape of the manager's kind), shown and selectable on the charts.</summary>
		public void Add(object obj)
		{
			ProjectedShape shape = (ProjectedShape)obj;
			if (mShapes.Contains(shape))
				return;
			mShapes.Add(shape);
			shape.Manager = this;
			shape.ModifiedEvent += new EventHandler(Shape_ModifiedEvent);
			OnCollectionModified();
		}

		/// <summary>
		/// Keeps the objects in the database (its next Commit writes them); false for the tools'
		/// session-only objects.
		/// </summary>
		public bool SaveAll(IDatabase db)
		{
			if (!mKeptInDatabase)
				return false;
			db.Store(mShapes);
			return true;
		}

		/// <summary>A new object of the manager's kind with the next number in its name, added.</summary>
		public ProjectedShape CreateAndAddProjectedShape()
		{
			ProjectedShape shape = CreateShape();
			shape.Name = NewName();
			Add(shape);
			return shape;
		}

		/// <summary>
		/// Enters create mode (ending another manager's) with a new object appended: the clicks on
		/// the chart give its points. Gives back the cursor the chart shows meanwhile.
		/// </summary>
		public object Create()
		{
			if (mActive != null)
				mActive.EndCreate();
			mActive = this;
			mCreating = CreateAndAddProjectedShape();
			if (CreatedEvent != null)
				CreatedEvent(this, CreateMode.Created);
			if (ActiveChanged != null)
				ActiveChanged(this, EventArgs.Empty);
			return Cursors.Cross;
		}

		/// <summary>
		/// Leaves create mode; the object being created is dropped when it has too few points.
		/// </summary>
		public void EndCreate()
		{
			if (mActive == this)
				mActive = null;
			ProjectedShape creating = mCreating;
			mCreating = null;
			if (creating != null && creating.Count < MinimumPoints)
				Remove(creating);
			if (EndedEvent != null)
				EndedEvent(this, CreateMode.Ended);
			if (ActiveChanged != null)
				ActiveChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// A click on the chart in create mode: the position under it is added to the object being
		/// created (creation ends once the object can take no more points).
		/// </summary>
		public virtual bool MouseDown(IMapView view, Point point)
		{
			if (!IsCreateMode || mCreating == null)
				return false;
			mCreating.Add(new Coordinate(point.X, point.Y, view.ViewState));
			if (mCreating.Count >= MaximumPoints)
				EndCreate();
			return true;
		}

		/// <summary>Points an object can take during creation.</summary>
		protected virtual int MaximumPoints
		{
			get { return int.MaxValue; }
		}

		/// <summary>
		/// Moves the object to the trash bin (or drops it when there is none); its manager keeps
		/// it no longer.
		/// </summary>
		public void Delete(ProjectedShape shape)
		{
			if (!mShapes.Contains(shape))
				return;
			Remove(shape);
			TrashBin trashBin = ComponentToolbox.GetComponent("TrashBin") as TrashBin;
			if (trashBin != null)
				trashBin.Add(new ObjectBinItem(shape, this));
			if (DeleteAfterEvent != null)
			{
				ArrayList_ProjectedShape_ deleted = new ArrayList_ProjectedShape_();
				deleted.Add(shape);
				DeleteAfterEvent(this, deleted);
			}
		}

		/// <summary>The name of a new object: the kind with the kind's next number (Route 001).</summary>
		protected virtual string NewName()
		{
			int number = mNumberServer != null ? mNumberServer.GetNextNumber(GetType().Name) : Count + 1;
			return Name + " " + number.ToString("000");
		}

		/// <summary>Draws the manager's shown objects on a view: their points, joined by lines.</summary>
		public virtual void Draw(Graphics graphics, IViewState viewState)
		{
			foreach (ProjectedShape shape in mShapes)
			{
				if (!shape.IsVisible || shape.Count == 0)
					continue;
				PointF[] points = new PointF[shape.Count];
				for (int i = 0; i < points.Length; i++)
					points[i] = viewState.ToScreenPoint(shape[i]);
				Color color = shape.IsSelected ? Color.Red : Color.Navy;
				using (Pen pen = new Pen(color, 2))
				using (Brush brush = new SolidBrush(color))
				{
					if (points.Length > 1)
						graphics.DrawLines(pen, points);
					foreach (PointF p in points)
						graphics.FillEllipse(brush, p.X - 3, p.Y - 3, 6, 6);
				}
			}
		}

		/// <summary>A new, empty object of the manager's kind.</summary>
		protected abstract ProjectedShape CreateShape();

		/// <summary>Takes the object out of the manager (not to the trash bin).</summary>
		protected void Remove(ProjectedShape shape)
		{
			mShapes.Remove(shape);
			if (shape.Manager == this)
				shape.Manager = null;
			shape.ModifiedEvent -= new EventHandler(Shape_ModifiedEvent);
			shape.IsSelected = false;
			OnSelectionChanged();
			OnCollectionModified();
		}

		private void OnCollectionModified()
		{
			if (CollectionModifiedEvent != null)
				CollectionModifiedEvent(this);
			Redraw();
		}

		protected static void Redraw()
		{
			ViewManager viewManager = ComponentToolbox.GetComponent("ViewManager") as ViewManager;
			if (viewManager != null)
				viewManager.Redraw();
		}

		private void Shape_ModifiedEvent(object sender, EventArgs e)
		{
			if (ModifiedEvent != null)
				ModifiedEvent(sender, e);
		}

		/// <summary>
		/// The selection may have changed (the ObjectManager tells after it selected or deselected):
		/// a change of this manager's selection is told.
		/// </summary>
		public void OnSelectionChanged()
		{
			int selected = SelectedCount;
			if (selected == mSelectedCount)
				return;
			SelectedHandler handler = selected > mSelectedCount ? SelectedEvent : UnselectedEvent;
			mSelectedCount = selected;
			if (handler != null)
				handler(this);
		}
		#endregion
	}
}
