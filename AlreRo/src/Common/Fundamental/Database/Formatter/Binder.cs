using System;
using System.Collections;
using System.Reflection;
using System.Runtime.Serialization;

namespace AlreRo.Common.Fundamental.Database.Formatter
{
	/// <summary>
	/// Finds the types named in stored data: in the assemblies registered with it, under the
	/// old names bound to renamed types, then by the runtime. Also holds the product, version and
	/// serial number that every database written is stamped with.
	/// </summary>
	public sealed class Binder : SerializationBinder
	{
		#region Fields
		private static ArrayList mAssemblies = new ArrayList();
		private static Hashtable mTypes = new Hashtable();
		private static Version mVersion = new Version(0, 0);
		private static string mSerialNumber = string.Empty;
		private static string mProduct = string.Empty;
		#endregion

		#region Properties
		/// <summary>
		/// The program version stamped on databases; a database of a later version is refused.
		/// </summary>
		public static Version Version
		{
			get { return mVersion; }
			set { mVersion = value; }
		}

		public static string SerialNumber
		{
			get { return mSerialNumber; }
			set { mSerialNumber = value == null ? string.Empty : value; }
		}

		/// <summary>
		/// The product stamped on databases; a database of another product is refused.
		/// </summary>
		public static string Product
		{
			get { return mProduct; }
			set { mProduct = value == null ? string.Empty : value; }
		}
		#endregion

		#region Registration
		/// <summary>
		/// Registers an assembly whose types stored data may name; a second registration is ignored.
		/// </summary>
		public static void AddAssembly(Assembly assembly)
		{
			lock (mAssemblies)
			{
				if (!mAssemblies.Contains(assembly))
					mAssemblies.Add(assembly);
			}
		}

		/// <summary>
		/// Binds the full type name found in older data to the type that now holds it.
		/// </summary>
		public static void AddType(string typeName, Type type)
		{
			lock (mTypes)
			{
				mTypes[typeName] = type;
			}
		}

		/// <summary>
		/// The registered assemblies, in the order they were added.
		/// </summary>
		public static Assembly[] GetAssemblies()
		{
			lock (mAssemblies)
			{
				return (Assembly[])mAssemblies.ToArray(typeof(Assembly));
			}
		}

		/// <summary>
		/// The registered assembly of the name (full or simple), or null.
		/// </summary>
		public static Assembly GetAssembly(string name)
		{
			string simpleName = new AssemblyName(name).Name;
			foreach (Assembly assembly in GetAssemblies())
			{
				if (assembly.FullName == name || assembly.GetName().Name == simpleName)
					return assembly;
			}
			return null;
		}
		#endregion

		/// <summary>
		/// The type of the stored name: a bound old name first, then the registered assemblies
		/// (whatever version wrote the data), then the runtime's own lookup.
		/// </summary>
		public override Type BindToType(string assemblyName, string typeName)
		{
			Type type = mTypes[typeName] as Type;
			if (type != null)
				return type;

			foreach (Assembly assembly in GetAssemblies())
			{
				type = assembly.GetType(typeName, false);
				if (type != null)
					return type;
			}
			return Type.GetType(typeName + ", " + assemblyName, false);
		}
	}
}
