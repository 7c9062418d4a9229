using System;
using System.Collections;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Binders;

namespace AlreRo.Common.Fundamental.Actions
{
	/// <summary>
	/// The keyboard shortcuts of the main window: a key runs the listed action (by binder name)
	/// whose shortcut it is. Keys assigned in the given table (Keys → action name) come first;
	/// without one (null) each action's own Shortcut counts.
	/// </summary>
	public class ShortcutKeysMap
	{
		#region Fields
		private Hashtable mAssignedKeys;
		private string[] mActionNames;
		#endregion

		public ShortcutKeysMap(Hashtable assignedKeys, string[] actionNames)
		{
			mAssignedKeys = assignedKeys != null ? assignedKeys : new Hashtable();
			mActionNames = actionNames;
		}

		#region Properties
		/// <summary>The binder names of the actions that have shortcuts here.</summary>
		public string[] ActionNames
		{
			get { return mActionNames; }
		}
		#endregion

		#region Methods
		/// <summary>The action a key runs (null when none of the map's actions has it).</summary>
		public IAction GetAction(Keys keyData)
		{
			if (keyData == Keys.None)
				return null;
			string assigned = mAssignedKeys[keyData] as string;
			if (assigned != null)
				return Binder.GetAction(assigned);
			foreach (string name in mActionNames)
			{
				Action action = Binder.GetAction(name) as Action;
				if (action != null && action.Keys == keyData)
					return action;
			}
			return null;
		}

		/// <summary>Runs the enabled action of the key; true when one ran.</summary>
		public bool Execute(Keys keyData)
		{
			IAction action = GetAction(keyData);
			if (action == null || !action.Enabled)
				return false;
			action.Execute(this, ActionEventArgs.Empty);
			return true;
		}
		#endregion
	}
}
