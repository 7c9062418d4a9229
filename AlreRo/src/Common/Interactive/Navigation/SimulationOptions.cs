using System;

namespace AlreRo.Common.Interactive.Navigation
{
	/// <summary>
	/// The simulation's options (kept in the program state and the profile): the vessel sailed,
	/// the look-ahead vector, the propeller control, whether the swath is shown, and tight turns
	/// (round each waypoint) or easy ones (the next leg taken a turning radius early).
	/// </summary>
	[Serializable]
	public class SimulationOptions
	{
		#region Fields
		private SimulatorVessels mVessel = SimulatorVessels.Triton;
		private bool mLookAheadEnabled = true;
		private double mLookAheadTime = 6;
		private PropControl mPropellerControl = PropControl.Single;
		private bool mShowSwath;
		private bool mTurnTight = true;
		#endregion

		#region Properties
		/// <summary>The simulator of the vessel chosen.</summary>
		public Simulator CurrentSimulator
		{
			get { return Simulator.GetSimulator(mVessel); }
		}

		public bool LookAheadEnabled
		{
			get { return mLookAheadEnabled; }
			set { mLookAheadEnabled = value; }
		}

		/// <summary>The look-ahead vector's length in minutes.</summary>
		public double LookAheadTime
		{
			get { return mLookAheadTime; }
			set { mLookAheadTime = value; }
		}

		public PropControl PropellerControl
		{
			get { return mPropellerControl; }
			set { mPropellerControl = value; }
		}

		public bool ShowSwath
		{
			get { return mShowSwath; }
			set { mShowSwath = value; }
		}

		public bool TurnTight
		{
			get { return mTurnTight; }
			set { mTurnTight = value; }
		}
		#endregion

		/// <summary>Sails the vessel from now on.</summary>
		public void SwitchCurrentSimulator(SimulatorVessels vessel)
		{
			mVessel = vessel;
		}
	}
}
