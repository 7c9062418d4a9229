/*
 * Binds the "Action.FindNearestObjects" action to an unfiltered ObjectSearchForm, which the base
 * ZenriTixFormAction creates on demand and shows.
 */
using System;
using System.Windows.Forms;

using AlreRo.Common.Fundamental.Binders;
using AlreRo.Application.Dialogs.Search;
using AlreRo.Components.AutoDisplay.Properties;
using AlreRo.Common.Interactive.Mapping.View;
using AlreRo.Common.Fundamental;

namespace AlreRo.Application.Actions
{
	[ActionBinder( "Action.FindNearestObjects" )]
	public class FindNearestObjects : ZenriTixFormAction
	{
		/// <summary>
		/// Static, so every instance of this action shares one form, which EnsureFormCreated reuses
		/// until it is disposed.
		/// </summary>
		static Form mForm;

		public FindNearestObjects() : base( "Action.FindNearestObjects" )
		{
		}

		protected override Form CreateNewForm()
		{
			return new ObjectSearchForm();
		}

		protected override Form CurrentForm
		{
			get { return mForm; }
			set { mForm = value; }
		}

	}
}
