using System;
using AlreRo.Common.Fundamental.Utility;

namespace AlreRo.Common.Interactive.Options
{
	/// <summary>
	/// The options of the quick info display (the short summary Action.ShowQuickInfo shows of an
	/// object). One instance, kept in the program state so it is saved with it.
	/// </summary>
	[Serializable]
	public class QuickInfoDisplayOptions
	{
		private const string STATE_NAME = "QuickInfoDisplayOptions";
		private static QuickInfoOptions mOptions = new QuickInfoOptions();

		/// <summary>The options the quick info options window edits.</summary>
		public static QuickInfoOptions Options
		{
			get { return mOptions; }
		}

		/// <summary>
		/// The options kept in the program state, or new ones kept there.
		/// </summary>
		public static QuickInfoDisplayOptions OnLoad(ProgramState ps)
		{
			QuickInfoDisplayOptions options = ps[STATE_NAME] as QuickInfoDisplayOptions;
			if (options == null)
			{
				options = new QuickInfoDisplayOptions();
				ps[STATE_NAME] = options;
			}
			return options;
		}
	}
}
