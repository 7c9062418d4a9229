/*
 * Binds the "Action.FindPortsAndServices" action to a ServicesSearchForm. The form is held in a
 * static field shared by all instances, and the base class recreates it only once it is null or
 * disposed.
 */
using System;
using System.Windows.Forms;

using AlreRo.Common.Fundamental.Binders;

namespace AlreRo.Application.Actions
{
	[ActionBinder( "Action.FindPortsAndServices" )]
	public class FindPortsAndServices : ZenriTixFormAction
	{
		static Form mForm;

		public FindPortsAndServices()
			: base( "Action.FindPortsAndServices" )
		{
		}

		protected override Form CreateNewForm()
		{
			return new ServicesSearchForm();
		}

		protected override Form CurrentForm
		{
			get { return mForm; }
			set { mForm = value; }
		}
	}
}
