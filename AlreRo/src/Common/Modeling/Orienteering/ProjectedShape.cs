using System;
using System.Collections;
using System.Runtime.Serialization;
using AlreRo.Common.Fundamental.Database;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Viewable;
using AlreRo.Common.Interactive.Viewable;
using AlreRo.Common.Modeling.Managers;

namespace AlreRo.Common.Modeling.Orienteering
{
	/// <summary>
	/// A named object drawn on the chart over a list of positions (a mark, a route, a zone), which
	/// the user selects, hides and locks. A shape published to the cloud by an administrator is
	/// read-only to users signed in under other cloud credentials.
	/// </summary>
	[Serializable]
	public class ProjectedShape : ISelectable, IStorable, INameable, IEnumerable, IObject, IDrawable, IModified
	{
		#region Fields
		/// <summary>Cloud credentials of the user signed in on this computer.</summary>
		public static string sUserInfoCloudUsername = "";
		public static string sUserInfoCloudPassword = "";

		private ArrayList mCoordinates = new ArrayList();
		private string mName = "";
		[NonSerialized]
		private bool mIsSelected;
		private bool mIsVisible = true;
		private bool mIsLocked;
		private bool mIsCloudAdmin;
		private string mCloudUsername = "";
		private string mCloudPassword = "";
		private long mVersion;
		[OptionalField]
		private string mDescription = "";
		[OptionalField]
		private DateTime mDate = DateTime.Now;
		[OptionalField]
		private DateTime mLastPublished = DateTime.MinValue;
		[OptionalField]
		private string mCloudLastFileName = "";
		[OptionalField]
		private string mPath;
		[NonSerialized]
		private IManager mManager;
		#endregion

		[field: NonSerialized]
		public event EventHandler ModifiedEvent;

		#region Properties
		public string Name
		{
			get { return mName; }
			set { mName = value; OnModified(); }
		}

		public bool IsSelected
		{
			get { return mIsSelected; }
			set { mIsSelected = value; }
		}

		public bool IsVisible
		{
			get { return mIsVisible; }
			set { mIsVisible = value; OnModified(); }
		}

		public bool IsLocked
		{
			get { return mIsLocked; }
			set { mIsLocked = value; OnModified(); }
		}

		/// <summary>True for a shape an administrator published to the cloud.</summary>
		public bool IsCloudAdmin
		{
			get { return mIsCloudAdmin; }
			set { mIsCloudAdmin = value; }
		}

		/// <summary>Cloud credentials the shape was published under.</summary>
		public string CloudUsername
		{
			get { return mCloudUsername; }
			set { mCloudUsername = value; }
		}

		public string CloudPassword
		{
			get { return mCloudPassword; }
			set { mCloudPassword = value; }
		}

		/// <summary>The file the shape was last published to the cloud in.</summary>
		public string CloudLastFileName
		{
			get { return mCloudLastFileName; }
			set { mCloudLastFileName = value; }
		}

		public string Description
		{
			get { return mDescription; }
			set { mDescription = value; OnModified(); }
		}

		/// <summary>When the shape was made.</summary>
		public DateTime Date
		{
			get { return mDate; }
			set { mDate = value; OnModified(); }
		}

		/// <summary>Who the shape came from through the cloud: "Admin", the publisher, or "" for a local shape.</summary>
		public string CloudSource
		{
			get { return mIsCloudAdmin ? "Admin" : mCloudUsername; }
		}

		/// <summary>When the shape was last published to the cloud (UTC; MinValue when never).</summary>
		public DateTime LastPublished
		{
			get { return mLastPublished; }
			set { mLastPublished = value; }
		}

		public DateTime LastPublished_LocalTime
		{
			get { return mLastPublished == DateTime.MinValue ? mLastPublished : mLastPublished.ToLocalTime(); }
		}

		/// <summary>The manager that holds the shape (set when a manager takes it in).</summary>
		public IManager Manager
		{
			get { return mManager; }
			set { mManager = value; }
		}

		public string ViewableName
		{
			get { return mName; }
		}

		/// <summary>
		/// The NavManager folder of the shape's kind: its manager's name (the type name when no
		/// manager holds it), ended by a backslash.
		/// </summary>
		public virtual string DefaultPath
		{
			get { return (mManager != null && mManager.Name != null ? mManager.Name : GetType().Name) + "\\"; }
		}

		/// <summary>
		/// The NavManager folders the shape is in, separated by ';' (its kind's folder when none
		/// is set).
		/// </summary>
		public string Path
		{
			get { return mPath != null && mPath.Length > 0 ? mPath : DefaultPath; }
			set { mPath = value; OnModified(); }
		}

		/// <summary>Goes up with every change of the shape (IStorable).</summary>
		public long Version
		{
			get { return mVersion; }
		}

		public int Count
		{
			get { return mCoordinates.Count; }
		}

		public Coordinate this[int index]
		{
			get { return (Coordinate)mCoordinates[index]; }
			set { mCoordinates[index] = Keep(value); OnModified(); }
		}
		#endregion

		#region Methods
		/// <summary>
		/// True when the administrator's cloud shape is read-only here: the user is signed in
		/// under other credentials than it was published with.
		/// </summary>
		public static bool CheckForAdminReadOnly(ProjectedShape shape)
		{
			return shape.IsCloudAdmin && (shape.CloudUsername != sUserInfoCloudUsername
				|| shape.CloudPassword != sUserInfoCloudPassword);
		}

		public void Add(ICoordinate coordinate)
		{
			mCoordinates.Add(Keep(coordinate));
			OnModified();
		}

		public void Insert(int index, ICoordinate coordinate)
		{
			mCoordinates.Insert(index, Keep(coordinate));
			OnModified();
		}

		public void RemoveAt(int index)
		{
			mCoordinates.RemoveAt(index);
			OnModified();
		}

		/// <summary>The shape's points in order.</summary>
		public IEnumerator GetEnumerator()
		{
			return mCoordinates.GetEnumerator();
		}

		public int IndexOf(Coordinate coordinate)
		{
			return mCoordinates.IndexOf(coordinate);
		}

		/// <summary>
		/// The point as the shape keeps it: a given Coordinate (a waypoint with its own arrival
		/// radius) is kept as it is and linked to the shape; another position is copied.
		/// </summary>
		private Coordinate Keep(ICoordinate coordinate)
		{
			Coordinate point = coordinate as Coordinate ?? new Coordinate(coordinate);
			Waypoint waypoint = point as Waypoint;
			if (waypoint != null)
				waypoint.ParentShape = this;
			return point;
		}

		protected void OnModified()
		{
			mVersion++;
			if (ModifiedEvent != null)
				ModifiedEvent(this, EventArgs.Empty);
		}
		#endregion
	}
}
