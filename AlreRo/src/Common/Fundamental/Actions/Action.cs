using System;
using System.Windows.Forms;

namespace AlreRo.Common.Fundamental.Actions
{
	/// <summary>
	/// Base of every action. Binder creates one instance per [ActionBinder] name; subclasses
	/// override Execute and, where the state depends on the program, Enabled and On.
	/// </summary>
	public class Action : IAction
	{
		#region Fields
		private string mName;
		private Shortcut mShortcut = Shortcut.None;
		private bool mShowShortcut = true;
		private bool mEnabled = true;
		/// <summary>
		/// The object the action works on, when it is given one outside its event arguments.
		/// </summary>
		protected object mParameter;
		/// <summary>
		/// A result beyond the success flag; Binder.ExecuteAction hands it to the caller.
		/// </summary>
		protected object mReturnValue;
		#endregion

		public event EventHandler PropertyChanged;

		#region Constructors
		public Action()
		{
		}

		public Action(string name)
		{
			mName = name;
		}
		#endregion

		#region Properties
		/// <summary>
		/// The binder name the action was made with ("Action.X").
		/// </summary>
		public string Name
		{
			get { return mName; }
		}

		public virtual bool Enabled
		{
			get { return mEnabled; }
			set
			{
				mEnabled = value;
				OnPropertyChanged();
			}
		}

		public virtual bool On
		{
			get { return false; }
		}

		public Shortcut Shortcut
		{
			get { return mShortcut; }
			set { mShortcut = value; }
		}

		/// <summary>
		/// The shortcut as keys, for key combinations the Shortcut enum does not name (a menu
		/// can't show those, so they are not shown).
		/// </summary>
		public Keys Keys
		{
			get { return (Keys)mShortcut; }
			set
			{
				mShortcut = (Shortcut)value;
				mShowShortcut = Enum.IsDefined(typeof(Shortcut), mShortcut);
			}
		}

		public bool ShowShortcut
		{
			get { return mShowShortcut; }
			set { mShowShortcut = value; }
		}

		public object Parameter
		{
			get { return mParameter; }
			set { mParameter = value; }
		}

		public object ReturnValue
		{
			get { return mReturnValue; }
		}
		#endregion

		/// <summary>
		/// The base action does nothing and reports that nothing was done.
		/// </summary>
		public virtual bool Execute(object sender, ActionEventArgs e)
		{
			return false;
		}

		/// <summary>
		/// Runs the action on one part of the sender, the index naming it (a corridor's section);
		/// an action without parts runs as it does on the whole sender.
		/// </summary>
		public virtual bool Execute(object sender, int index, ActionEventArgs e)
		{
			return Execute(sender, e);
		}

		/// <summary>
		/// Tells menus and buttons to read Enabled and On again.
		/// </summary>
		protected void OnPropertyChanged()
		{
			EventHandler handler = PropertyChanged;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}
	}
}
