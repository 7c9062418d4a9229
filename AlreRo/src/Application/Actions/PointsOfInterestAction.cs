/*
 * Binds the "Action.PointsOfInterest" action to a PointsOfInterestForm. The static field holds the
 * single form, which the base class reuses until it is disposed.
 */
using System;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Binders;
namespace AlreRo.Application.Actions
{
	[ActionBinder( "Action.PointsOfInterest" )]
	public class PointsOfInterestAction : ZenriTixFormAction
	{
		static Form mForm;

		public PointsOfInterestAction() : base( "Action.PointsOfInterest" )
		{

		}

		protected override Form CreateNewForm()
		{
			return new PointsOfInterestForm();
		}

		protected override Form CurrentForm
		{
			get { return mForm; }
			set { mForm = value; }
		}
	}
}
