using System;

namespace AlreRo.Common.Fundamental.Binders
{
	/// <summary>
	/// Names a class for Binder: layouts, menus and code find the class by this name, not by its
	/// type.
	/// </summary>
	public abstract class BinderAttribute : Attribute
	{
		#region Fields
		private string mName;
		private Type mType;
		#endregion

		protected BinderAttribute(string name)
		{
			mName = name;
		}

		#region Properties
		public string Name
		{
			get { return mName; }
		}

		/// <summary>
		/// The class the attribute is on; Binder sets it when it reads the assembly.
		/// </summary>
		public Type Type
		{
			get { return mType; }
			set { mType = value; }
		}
		#endregion
	}

	/// <summary>
	/// Binds an action class to its name ("Action.X").
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public class ActionBinderAttribute : BinderAttribute
	{
		public ActionBinderAttribute(string name) : base(name)
		{
		}

		/// <summary>
		/// The static property that gives the action ("Instance": the one the class keeps); unset,
		/// or when the class has no such property, the Binder makes one.
		/// </summary>
		public string Create;
	}

	/// <summary>
	/// Binds a dialog class to its name ("Dialogs.X"). The named members are read by
	/// ApplicationManager.ShowDialog: Control is the static property that gives the dialog
	/// ("Create" makes one, "Instance" gives the one instance), Data the property that receives
	/// the caller's data, Result the property whose value goes back to the caller. One dialog may
	/// be bound under several names (the icon dialog is both the browser and the chooser).
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
	public class DialogBinderAttribute : BinderAttribute
	{
		#region Fields
		private string mControl;
		private string mData;
		private string mResult;
		private bool mModal = true;
		private int mDefaultWidth;
		private int mDefaultHeight;
		#endregion

		public DialogBinderAttribute(string name) : base(name)
		{
		}

		#region Properties
		public string Control
		{
			get { return mControl; }
			set { mControl = value; }
		}

		public string Data
		{
			get { return mData; }
			set { mData = value; }
		}

		public string Result
		{
			get { return mResult; }
			set { mResult = value; }
		}

		public bool Modal
		{
			get { return mModal; }
			set { mModal = value; }
		}

		public int DefaultWidth
		{
			get { return mDefaultWidth; }
			set { mDefaultWidth = value; }
		}

		public int DefaultHeight
		{
			get { return mDefaultHeight; }
			set { mDefaultHeight = value; }
		}
		#endregion
	}
}

namespace AlreRo.Common.Fundamental.Binders
{
	/// <summary>
	/// Binds a control class to a layout's custom item: Create is the static member that gives
	/// the control, Destroy the method its cell calls when it lets go of it.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public class CustomBinderAttribute : BinderAttribute
	{
		private string mCreate = "Create";
		private string mDestroy = "Dispose";

		public CustomBinderAttribute(string name) : base(name)
		{
		}

		public string Create
		{
			get { return mCreate; }
			set { mCreate = value; }
		}

		public string Destroy
		{
			get { return mDestroy; }
			set { mDestroy = value; }
		}

		public Accessor GetCreateAccessor(Type type)
		{
			return new Accessor(type, mCreate);
		}

		public BinderAction GetDestroyAction(Type type)
		{
			return mDestroy == null ? null : new BinderAction(mDestroy);
		}
	}

	/// <summary>
	/// Binds a value to a layout's text item: Accessor is the static member that gives the
	/// value, Triggers the static events (comma separated) raised when it changes; the title and
	/// format are the item's defaults.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
	public class TextBinderAttribute : BinderAttribute
	{
		private string mAccessor;
		private string mTriggers;
		private string mDefaultTitle;
		private string mDefaultFormat;

		public TextBinderAttribute(string name) : base(name)
		{
		}

		public string Accessor
		{
			get { return mAccessor; }
			set { mAccessor = value; }
		}

		public string Triggers
		{
			get { return mTriggers; }
			set { mTriggers = value; }
		}

		public string DefaultTitle
		{
			get { return mDefaultTitle; }
			set { mDefaultTitle = value; }
		}

		public string DefaultFormat
		{
			get { return mDefaultFormat; }
			set { mDefaultFormat = value; }
		}

		public Accessor GetAccessor(Type type)
		{
			return new Accessor(type, mAccessor);
		}

		public Trigger[] GetTriggers(Type type)
		{
			if (mTriggers == null)
				return new Trigger[0];
			string[] names = mTriggers.Split(',');
			Trigger[] triggers = new Trigger[names.Length];
			for (int i = 0; i < names.Length; i++)
				triggers[i] = new Trigger(type, names[i].Trim());
			return triggers;
		}
	}
}
