using System;
using System.Collections;

namespace AlreRo.Common.Fundamental.Foundation
{
	/// <summary>
	/// The program's registry of its managers and option sets: StartupManager registers each one
	/// under its name, and the rest of the program finds them here.
	/// </summary>
	public sealed class ComponentToolbox
	{
		#region Fields
		private static Hashtable mComponents = Hashtable.Synchronized(new Hashtable());
		#endregion

		private ComponentToolbox()
		{
		}

		/// <summary>
		/// Registers the component under the name; a later registration of the name replaces it.
		/// </summary>
		public static void RegisterComponent(string name, object component)
		{
			mComponents[name] = component;
		}

		/// <summary>
		/// The component registered under the name, or null.
		/// </summary>
		public static object GetComponent(string name)
		{
			return mComponents[name];
		}

		/// <summary>
		/// The component registered under its class name (UnitSystem, ViewManager …), or null.
		/// </summary>
		public static T Lookup<T>() where T : class
		{
			return GetComponent(typeof(T).Name) as T;
		}
	}
}
