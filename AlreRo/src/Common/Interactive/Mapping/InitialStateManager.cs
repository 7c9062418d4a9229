using System;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Modeling.Mapping.View;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Mapping
{
	/// <summary>
	/// Keeps where the primary and secondary views were (centre, metres a pixel, rotation) in
	/// the program state when the program saves (Operative.Save), and puts the views back there
	/// when the main window loads; the views draw from then on.
	/// </summary>
	public class InitialStateManager
	{
		#region Fields
		private const string PRIMARY_KEY = "InitialState.Primary";
		private const string SECONDARY_KEY = "InitialState.Secondary";
		#endregion

		public InitialStateManager()
		{
		}

		/// <summary>
		/// Sets the views as they were saved (when they were) and turns their drawing on.
		/// </summary>
		public void SetInitialState(IViewState primary, IViewState secondary)
		{
			Restore(primary, PRIMARY_KEY);
			Restore(secondary, SECONDARY_KEY);
		}

		/// <summary>
		/// Keeps the views' state in the program state (written with it).
		/// </summary>
		public void SaveState(IViewState primary, IViewState secondary)
		{
			ProgramState ps = ComponentToolbox.GetComponent("ProgramState") as ProgramState;
			if (ps == null)
				return;
			if (primary != null)
				ps[PRIMARY_KEY] = ToValues(primary);
			if (secondary != null)
				ps[SECONDARY_KEY] = ToValues(secondary);
		}

		private static double[] ToValues(IViewState state)
		{
			return new double[] { state.CenterCoordinate.LatitudeD, state.CenterCoordinate.LongitudeD,
				state.MetersPerPixel, state.RotationAngle == null ? 0.0 : state.RotationAngle.ToRadian() };
		}

		private static void Restore(IViewState state, string key)
		{
			if (state == null)
				return;
			ProgramState ps = ComponentToolbox.GetComponent("ProgramState") as ProgramState;
			double[] values = ps == null ? null : ps[key] as double[];
			if (values != null && values.Length == 4)
			{
				state.CenterCoordinate = new Coordinate(values[0], values[1]);
				state.MetersPerPixel = values[2];
				state.RotationAngle = Angle.CreateDefault(values[3]);
			}
			state.DrawingOn = true;
			state.InvokeModified();
		}
	}
}
