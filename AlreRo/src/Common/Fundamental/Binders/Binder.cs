using System;
using System.Collections;
using System.Reflection;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.Common.Fundamental.Binders
{
	/// <summary>
	/// Finds classes by their binder names. AddBinders reads the [ActionBinder], [DialogBinder],
	/// [TextBinder] and [CustomBinder] attributes of the program's assemblies; GetAction makes
	/// each action once and hands out that one instance afterwards, so every menu item and button
	/// of one name shares its state.
	/// </summary>
	public sealed class Binder
	{
		#region Fields
		private static Hashtable mBinders = new Hashtable();
		private static Hashtable mActions = new Hashtable();
		private static object mLock = new object();
		#endregion

		private Binder()
		{
		}

		/// <summary>
		/// Reads the binder attributes of every class in the assemblies. A name bound twice keeps
		/// its first class.
		/// </summary>
		public static void AddBinders(Assembly[] assemblies)
		{
			lock (mLock)
			{
				foreach (Assembly assembly in assemblies)
				{
					Type[] types;
					try
					{
						types = assembly.GetTypes();
					}
					catch (ReflectionTypeLoadException e)
					{
						ErrorLog.Add(e, "Binder.AddBinders " + assembly.FullName);
						types = e.Types;
					}
					foreach (Type type in types)
					{
						if (type == null)
							continue;
						foreach (BinderAttribute binder in type.GetCustomAttributes(typeof(BinderAttribute), false))
						{
							if (mBinders.Contains(binder.Name))
								continue;
							binder.Type = type;
							mBinders[binder.Name] = binder;
						}
					}
				}
			}
		}

		/// <summary>
		/// The binder attribute of that name, or null.
		/// </summary>
		public static BinderAttribute GetBinder(string name)
		{
			if (name == null)
				return null;
			return mBinders[name] as BinderAttribute;
		}

		/// <summary>
		/// The text binder of that name, or null; MissingBinderException when the name binds
		/// another kind of class.
		/// </summary>
		public static TextBinderAttribute GetTextBinder(string name)
		{
			return (TextBinderAttribute)GetBinder(name, typeof(TextBinderAttribute));
		}

		/// <summary>
		/// The custom binder of that name, or null; MissingBinderException when the name binds
		/// another kind of class.
		/// </summary>
		public static CustomBinderAttribute GetCustomBinder(string name)
		{
			return (CustomBinderAttribute)GetBinder(name, typeof(CustomBinderAttribute));
		}

		private static BinderAttribute GetBinder(string name, Type kind)
		{
			BinderAttribute binder = GetBinder(name);
			if (binder != null && !kind.IsInstanceOfType(binder))
				throw new MissingBinderException(name, kind);
			return binder;
		}

		/// <summary>
		/// The class bound to the name, or null.
		/// </summary>
		public static Type GetType(string name)
		{
			BinderAttribute binder = GetBinder(name);
			return binder == null ? null : binder.Type;
		}

		/// <summary>
		/// The action bound to the name, made on first use; null when no class binds the name or
		/// the action can't be made.
		/// </summary>
		public static IAction GetAction(string name)
		{
			lock (mLock)
			{
				IAction action = mActions[name] as IAction;
				if (action != null)
					return action;

				ActionBinderAttribute binder = GetBinder(name) as ActionBinderAttribute;
				if (binder == null)
					return null;
				try
				{
					PropertyInfo create = binder.Create == null ? null : binder.Type.GetProperty(binder.Create, BindingFlags.Public | BindingFlags.Static);
					action = create != null ? (IAction)create.GetValue(null, null) : (IAction)Activator.CreateInstance(binder.Type);
				}
				catch (Exception e)
				{
					ErrorLog.Add(e, "Binder.GetAction " + name);
					return null;
				}
				mActions[name] = action;
				return action;
			}
		}

		/// <summary>
		/// Runs the named action with empty arguments and returns the value it gives back
		/// (null when there is no such action or it gives nothing back).
		/// </summary>
		public static object ExecuteAction(string name)
		{
			IAction action = GetAction(name);
			if (action == null)
				return null;
			action.Execute(null, ActionEventArgs.Empty);
			Actions.Action baseAction = action as Actions.Action;
			return baseAction == null ? null : baseAction.ReturnValue;
		}
	}
}
