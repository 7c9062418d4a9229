using System;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Modeling.Mapping.View;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Application.Actions
{
	/// <summary>
	/// F5, "Save Chart Position": keeps where the focused view is (centre, metres a pixel,
	/// rotation) in the program state, so it is kept across sessions.
	/// </summary>
	[ActionBinder("Action.SaveView")]
	public class SaveView : Common.Fundamental.Actions.Action
	{
		/// <summary>The program state key of the saved position.</summary>
		public const string SAVED_VIEW_KEY = "SavedView";

		public SaveView()
			: base("Action.SaveView")
		{
			this.Keys = System.Windows.Forms.Keys.F5;
		}

		public override bool Execute(object sender, ActionEventArgs e)
		{
			ProgramState ps = ComponentToolbox.GetComponent("ProgramState") as ProgramState;
			if (ps == null)
				return false;
			IViewState state = ActionHelpers.FocusedView.ViewState;
			ps[SAVED_VIEW_KEY] = new double[] { state.CenterCoordinate.LatitudeD, state.CenterCoordinate.LongitudeD,
				state.MetersPerPixel, state.RotationAngle == null ? 0.0 : state.RotationAngle.ToRadian() };
			return true;
		}
	}

	/// <summary>
	/// F6, "Goto Saved Position": puts the focused view where SaveView kept it; enabled once a
	/// position was saved.
	/// </summary>
	[ActionBinder("Action.LoadView")]
	public class LoadView : Common.Fundamental.Actions.Action
	{
		public LoadView()
			: base("Action.LoadView")
		{
			this.Keys = System.Windows.Forms.Keys.F6;
		}

		private static double[] Saved
		{
			get
			{
				ProgramState ps = ComponentToolbox.GetComponent("ProgramState") as ProgramState;
				double[] values = ps == null ? null : ps[SaveView.SAVED_VIEW_KEY] as double[];
				return values != null && values.Length == 4 ? values : null;
			}
		}

		public override bool Enabled
		{
			get { return Saved != null; }
		}

		public override bool Execute(object sender, ActionEventArgs e)
		{
			double[] values = Saved;
			if (values == null)
				return false;
			IViewState state = ActionHelpers.FocusedView.ViewState;
			state.CenterCoordinate = new Coordinate(values[0], values[1]);
			state.MetersPerPixel = values[2];
			state.RotationAngle = Angle.CreateDefault(values[3]);
			return true;
		}
	}
}
