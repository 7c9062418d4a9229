namespace AlreRo.Common.Fundamental.Utility.Modules
{
	/// <summary>
	/// An option set of a module, with the Options-menu entry and action that show it.
	/// </summary>
	public class ModuleOption
	{
		#region Fields
		private object mOption;
		private string mMenuName;
		private string mActionName;
		#endregion

		public ModuleOption(object option, string menuName, string actionName)
		{
			mOption = option;
			mMenuName = menuName;
			mActionName = actionName;
		}

		#region Properties
		/// <summary>The option object (shown in the options grid), or null.</summary>
		public object Option
		{
			get { return mOption; }
		}

		public string MenuName
		{
			get { return mMenuName; }
		}

		public string ActionName
		{
			get { return mActionName; }
		}
		#endregion
	}
}
