using System;
using System.ComponentModel;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility;

namespace AlreRo.Common.Interactive.Options
{
	/// <summary>
	/// The quick info options the options window edits (Action.ShowOptions.QuickInfoDisplayOptions):
	/// how the quick info is shown, the value the profile keeps in the "GeneralOptions" component.
	/// </summary>
	public class QuickInfoOptions
	{
		[Category("Quick Info"), Description("How the quick info is shown, as the profile stores it.")]
		public int QuickInfoDisplay
		{
			get { return GeneralOptions.QuickInfoDisplay; }
			set { GeneralOptions.QuickInfoDisplay = value; }
		}

		private static Option GeneralOptions
		{
			get { return (Option)ComponentToolbox.GetComponent("GeneralOptions"); }
		}
	}
}
