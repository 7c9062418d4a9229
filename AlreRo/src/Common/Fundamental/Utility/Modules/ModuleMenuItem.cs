namespace AlreRo.Common.Fundamental.Utility.Modules
{
	/// <summary>
	/// A main-menu entry of a module: the action it runs, its text and the top-level menu
	/// ("Tools", "Chart Updater" …) it goes under.
	/// </summary>
	public class ModuleMenuItem
	{
		#region Fields
		private IModule mModule;
		private string mActionString;
		private string mDisplayText;
		private string mMenuLocation;
		#endregion

		public ModuleMenuItem(IModule module, string actionString, string displayText, string menuLocation)
		{
			mModule = module;
			mActionString = actionString;
			mDisplayText = displayText;
			mMenuLocation = menuLocation;
		}

		#region Properties
		public IModule Module
		{
			get { return mModule; }
		}

		/// <summary>The name of the action Binder finds ("Action.X").</summary>
		public string ActionString
		{
			get { return mActionString; }
		}

		public string DisplayText
		{
			get { return mDisplayText; }
		}

		/// <summary>The top-level menu's caption without its ampersand.</summary>
		public string MenuLocation
		{
			get { return mMenuLocation; }
		}
		#endregion
	}
}
