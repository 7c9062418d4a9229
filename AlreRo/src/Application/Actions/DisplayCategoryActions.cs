/*
 * Each concrete action fixes a display category and a strict-IMO flag. DisplayCategoryAction reads
 * and writes them on the PLOptions component found by name. PLOptions keeps three strict flags:
 * one for Base, one for Standard, and one shared by every other category. GetStrictImo and
 * SetStrictImo choose between them. Options hooks OptionsModified the first time Enabled, On or
 * Execute reads it, so the button state follows changes made elsewhere. DisplayCategoryPreferences
 * just forwards to the bound Action.ShowOptions.S57.
 */
using System;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Modeling.Mapping.Chart.Vector.S57.Presentation;
using Action = AlreRo.Common.Fundamental.Actions.Action;

namespace AlreRo.Application.Actions
{
	/// <summary>
	/// The toolbar's display-category buttons: set the S-57 display category of the registered
	/// PLOptions, strictly as IMO defines it or with the user's own choice of objects for that
	/// category, and tell the charts the options changed. On while that category and kind are
	/// shown.
	/// </summary>
	public abstract class DisplayCategoryAction : Action
	{
		private PresentationLibrary.DisplayCategory mCategory;
		private bool mStrictImo;
		/// <summary>
		/// The instance whose OptionsModified this action is hooked to, or null.
		/// </summary>
		private PLOptions mListened;

		protected DisplayCategoryAction(string name, PresentationLibrary.DisplayCategory category, bool strictImo)
			: base(name)
		{
			mCategory = category;
			mStrictImo = strictImo;
		}

		/// <summary>The registered PLOptions, whose changes the action follows.</summary>
		private PLOptions Options
		{
			get
			{
				PLOptions options = ComponentToolbox.GetComponent("PLOptions") as PLOptions;
				// Comparing with mListened keeps repeated reads from hooking twice. It also moves
				// the handler when another PLOptions is registered, so only one instance is
				// listened to.
				if (options != mListened)
				{
					if (mListened != null)
						mListened.OptionsModified -= new EventHandler(Options_Modified);
					if (options != null)
						options.OptionsModified += new EventHandler(Options_Modified);
					mListened = options;
				}
				return options;
			}
		}

		/// <summary>
		/// Base and Standard have their own flags; All and any other category share
		/// StrictImoAllOther.
		/// </summary>
		private static bool GetStrictImo(PLOptions options, PresentationLibrary.DisplayCategory category)
		{
			switch (category)
			{
				case PresentationLibrary.DisplayCategory.Base:
					return options.StrictImoBase;
				case PresentationLibrary.DisplayCategory.Standard:
					return options.StrictImoStandard;
				default:
					return options.StrictImoAllOther;
			}
		}

		private static void SetStrictImo(PLOptions options, PresentationLibrary.DisplayCategory category, bool strict)
		{
			switch (category)
			{
				case PresentationLibrary.DisplayCategory.Base:
					options.StrictImoBase = strict;
					break;
				case PresentationLibrary.DisplayCategory.Standard:
					options.StrictImoStandard = strict;
					break;
				default:
					options.StrictImoAllOther = strict;
					break;
			}
		}

		public override bool Enabled
		{
			get { return Options != null; }
		}

		public override bool On
		{
			get
			{
				PLOptions options = Options;
				// Both the category and its flag must match. So with Standard and
				// StrictImoStandard true, only ImoStandardDisplay is on, not Standard.
				return options != null && options.DisplayCategory == mCategory && GetStrictImo(options, mCategory) == mStrictImo;
			}
		}

		public override bool Execute(object sender, ActionEventArgs e)
		{
			PLOptions options = Options;
			if (options == null)
				return false;
			// Only the flag of this category changes; the others keep their values.
			// OnSettingsChanged comes after both writes, so listeners see the category and its
			// flag together.
			options.DisplayCategory = mCategory;
			SetStrictImo(options, mCategory, mStrictImo);
			options.OnSettingsChanged();
			return true;
		}

		private void Options_Modified(object sender, EventArgs e)
		{
			// Makes menus and buttons re-read On and Enabled after any change to the options.
			OnPropertyChanged();
		}
	}

	[ActionBinder("Action.DisplayCategory.ImoStandardDisplay")]
	public class DisplayCategoryImoStandardDisplay : DisplayCategoryAction
	{
		/// <summary>
		/// The only action here with the strict flag set: Standard, exactly as IMO defines it.
		/// </summary>
		public DisplayCategoryImoStandardDisplay()
			: base("Action.DisplayCategory.ImoStandardDisplay", PresentationLibrary.DisplayCategory.Standard, true)
		{
		}
	}

	[ActionBinder("Action.DisplayCategory.Base")]
	public class DisplayCategoryBase : DisplayCategoryAction
	{
		public DisplayCategoryBase()
			: base("Action.DisplayCategory.Base", PresentationLibrary.DisplayCategory.Base, false)
		{
		}
	}

	[ActionBinder("Action.DisplayCategory.Standard")]
	public class DisplayCategoryStandard : DisplayCategoryAction
	{
		public DisplayCategoryStandard()
			: base("Action.DisplayCategory.Standard", PresentationLibrary.DisplayCategory.Standard, false)
		{
		}
	}

	[ActionBinder("Action.DisplayCategory.All")]
	public class DisplayCategoryAll : DisplayCategoryAction
	{
		public DisplayCategoryAll()
			: base("Action.DisplayCategory.All", PresentationLibrary.DisplayCategory.All, false)
		{
		}
	}

	/// <summary>
	/// Charts > Display Category Preferences: the S-57 options page, where the objects of each
	/// category are chosen.
	/// </summary>
	[ActionBinder("Action.DisplayCategory.Preferences")]
	public class DisplayCategoryPreferences : Action
	{
		public DisplayCategoryPreferences()
			: base("Action.DisplayCategory.Preferences")
		{
		}

		public override bool Enabled
		{
			// Enabled only while that action is bound. Execute looks it up again, returns false if
			// it is gone, and otherwise returns its result, passing the same sender and arguments.
			get { return Binder.GetAction("Action.ShowOptions.S57") != null; }
		}

		public override bool Execute(object sender, ActionEventArgs e)
		{
			IAction show = Binder.GetAction("Action.ShowOptions.S57");
			return show != null && show.Execute(sender, e);
		}
	}
}
