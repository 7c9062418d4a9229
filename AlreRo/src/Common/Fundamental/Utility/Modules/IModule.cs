using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.Common.Fundamental.Utility.Modules
{
	/// <summary>
	/// An add-on module (weather, docking, chart updater …): a class in a module assembly that
	/// ModuleManager creates, loads and asks for what it adds to the program.
	/// </summary>
	public interface IModule
	{
		/// <summary>Paths of the layout files the module ships.</summary>
		string[] Layouts { get; }

		/// <summary>The module's object managers.</summary>
		IManager[] Managers { get; }

		/// <summary>The entries the module adds to the main menu.</summary>
		ModuleMenuItem[] MenuItems { get; }

		/// <summary>The module's option sets and the menu entries that show them.</summary>
		ModuleOption[] Options { get; }

		/// <summary>The pie menus the module adds to the chart's.</summary>
		AlreRo.Common.Interactive.PieMenus.PieMenu[] PieMenus { get; }

		/// <summary>The module's QuickStart wizards.</summary>
		object[] Wizards { get; }

		/// <summary>Loads the module's saved state.</summary>
		void OnLoad(ProgramState ps);

		/// <summary>Handles the command-line switches the program itself doesn't know.</summary>
		void ProcessCommandLine(string[] args);

		/// <summary>Called once the main window is up.</summary>
		void OnStartupFinished();
	}
}
