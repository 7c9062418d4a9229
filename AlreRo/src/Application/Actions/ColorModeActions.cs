using System;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility;
using Action = AlreRo.Common.Fundamental.Actions.Action;

namespace AlreRo.Application.Actions
{
	/// <summary>
	/// Switches the program's colour mode (View > Color Mode, the colour shortcuts): sets the
	/// mode of the GeneralOptions, whose change event recolours the program. On while that mode
	/// is the current one.
	/// </summary>
	public abstract class ColorModeAction : Action
	{
		private ApplicationColorMode mMode;
		private Option mListened;

		protected ColorModeAction(string name, ApplicationColorMode mode)
			: base(name)
		{
			mMode = mode;
			// Starts listening to the options registered now.
			Option options = Options;
		}

		/// <summary>
		/// The registered GeneralOptions; the action listens to the colour-mode changes of the
		/// one registered now, so menus and buttons follow it.
		/// </summary>
		private Option Options
		{
			get
			{
				Option options = ComponentToolbox.GetComponent("GeneralOptions") as Option;
				if (options != mListened)
				{
					if (mListened != null)
						mListened.ColorModeChanged -= new EventHandler(Options_ColorModeChanged);
					if (options != null)
						options.ColorModeChanged += new EventHandler(Options_ColorModeChanged);
					mListened = options;
				}
				return options;
			}
		}

		public override bool On
		{
			get
			{
				Option options = Options;
				return options != null && options.ApplicationColorMode == mMode;
			}
		}

		public override bool Execute(object sender, ActionEventArgs e)
		{
			Option options = Options;
			if (options == null)
				return false;
			options.ApplicationColorMode = mMode;
			return true;
		}

		private void Options_ColorModeChanged(object sender, EventArgs e)
		{
			OnPropertyChanged();
		}
	}

	[ActionBinder("Action.Day")]
	public class Day : ColorModeAction
	{
		public Day()
			: base("Action.Day", ApplicationColorMode.Normal)
		{
		}
	}

	[ActionBinder("Action.Dusk")]
	public class Dusk : ColorModeAction
	{
		public Dusk()
			: base("Action.Dusk", ApplicationColorMode.Night)
		{
		}
	}

	[ActionBinder("Action.Night")]
	public class Night : ColorModeAction
	{
		public Night()
			: base("Action.Night", ApplicationColorMode.Night_2)
		{
		}
	}
}
