using System;
using System.Collections;
using System.IO;
using System.Reflection;
using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.Common.Fundamental.Utility.Modules
{
	/// <summary>
	/// Finds the program's add-on modules (assemblies in the Modules folder of the install folder,
	/// and those the program adds itself), creates their IModule classes and gathers what they
	/// add: layouts, managers, menu entries, options and wizards. Without modules every list is
	/// empty.
	/// </summary>
	public sealed class ModuleManager
	{
		#region Fields
		private static ArrayList mAssemblies = new ArrayList();
		private static ArrayList mModules = new ArrayList();
		#endregion

		private ModuleManager()
		{
		}

		#region Assemblies
		/// <summary>
		/// Loads every assembly of the Modules folder. One that fails to load is logged and left
		/// out.
		/// </summary>
		public static void AddModuleAssemblies()
		{
			string folder = Path.Combine(ProductInfo.InstallPath, "Modules");
			if (!Directory.Exists(folder))
				return;
			foreach (string file in Directory.GetFiles(folder, "*.dll"))
			{
				try
				{
					AddExtraModuleAssembly(Assembly.LoadFrom(file));
				}
				catch (Exception e)
				{
					ErrorLog.Add(e, "ModuleManager.AddModuleAssemblies " + file);
				}
			}
		}

		/// <summary>
		/// Adds a module assembly: its actions and dialogs become known to Binder and its stored
		/// objects to the database formatter.
		/// </summary>
		public static void AddExtraModuleAssembly(Assembly assembly)
		{
			if (mAssemblies.Contains(assembly))
				return;
			mAssemblies.Add(assembly);
			AlreRo.Common.Fundamental.Binders.Binder.AddBinders(new Assembly[] { assembly });
			AlreRo.Common.Fundamental.Database.Formatter.Binder.AddAssembly(assembly);
		}

		/// <summary>
		/// Creates each module class of the added assemblies and loads its state.
		/// </summary>
		public static void LoadModulesAssociated(ProgramState ps)
		{
			foreach (Assembly assembly in mAssemblies)
			{
				Type[] types;
				try
				{
					types = assembly.GetTypes();
				}
				catch (ReflectionTypeLoadException e)
				{
					ErrorLog.Add(e, "ModuleManager.LoadModulesAssociated " + assembly.FullName);
					types = e.Types;
				}
				foreach (Type type in types)
				{
					if (type == null || type.IsAbstract || !typeof(IModule).IsAssignableFrom(type))
						continue;
					try
					{
						IModule module = (IModule)Activator.CreateInstance(type);
						module.OnLoad(ps);
						mModules.Add(module);
					}
					catch (Exception e)
					{
						ErrorLog.Add(e, "ModuleManager.LoadModulesAssociated " + type.FullName);
					}
				}
			}
		}
		#endregion

		#region Module Contributions
		/// <summary>The layout files of every module.</summary>
		public static string[] GetAllLayouts()
		{
			ArrayList all = new ArrayList();
			foreach (IModule module in mModules)
				if (module.Layouts != null)
					all.AddRange(module.Layouts);
			return (string[])all.ToArray(typeof(string));
		}

		/// <summary>The object managers of every module.</summary>
		public static IManager[] GetAllManagers()
		{
			ArrayList all = new ArrayList();
			foreach (IModule module in mModules)
				if (module.Managers != null)
					all.AddRange(module.Managers);
			return (IManager[])all.ToArray(typeof(IManager));
		}

		/// <summary>The pie menus of every module, module by module.</summary>
		public static AlreRo.Common.Interactive.PieMenus.PieMenu[] GetPieMenus()
		{
			ArrayList all = new ArrayList();
			foreach (IModule module in mModules)
				if (module.PieMenus != null)
					all.AddRange(module.PieMenus);
			return (AlreRo.Common.Interactive.PieMenus.PieMenu[])all.ToArray(typeof(AlreRo.Common.Interactive.PieMenus.PieMenu));
		}

		/// <summary>The main-menu entries of every module, module by module.</summary>
		public static ModuleMenuItem[] GetAllModuleMenuItem()
		{
			ArrayList all = new ArrayList();
			foreach (IModule module in mModules)
				if (module.MenuItems != null)
					all.AddRange(module.MenuItems);
			return (ModuleMenuItem[])all.ToArray(typeof(ModuleMenuItem));
		}

		/// <summary>The option sets of every module.</summary>
		public static ModuleOption[] GetAllOptions()
		{
			ArrayList all = new ArrayList();
			foreach (IModule module in mModules)
				if (module.Options != null)
					all.AddRange(module.Options);
			return (ModuleOption[])all.ToArray(typeof(ModuleOption));
		}

		/// <summary>The QuickStart wizards of every module.</summary>
		public static object[] GetAllWizards()
		{
			ArrayList all = new ArrayList();
			foreach (IModule module in mModules)
				if (module.Wizards != null)
					all.AddRange(module.Wizards);
			return all.ToArray();
		}
		#endregion

		#region Start
		/// <summary>Hands the command line to every module.</summary>
		public static void ProcessCommandLine(string[] args)
		{
			foreach (IModule module in mModules)
				module.ProcessCommandLine(args);
		}

		/// <summary>Tells every module that the main window is up.</summary>
		public static void OnStartupFinished()
		{
			foreach (IModule module in mModules)
			{
				try
				{
					module.OnStartupFinished();
				}
				catch (Exception e)
				{
					ErrorLog.Add(e, "ModuleManager.OnStartupFinished");
				}
			}
		}
		#endregion
	}
}
