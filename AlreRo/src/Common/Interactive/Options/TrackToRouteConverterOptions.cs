using System;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Fundamental.Utility.Units;

namespace AlreRo.Common.Interactive.Options
{
	/// <summary>
	/// When a track point becomes a waypoint of the route made from a track: a course or speed change
	/// larger than these, the speed below which the boat counts as stopped, and the shortest leg.
	/// </summary>
	[Serializable]
	public class TrackToRouteConverterOptions
	{
		#region Fields
		private Angle mCourseChange = Angle.CreateDefault(Math.PI / 18);
		private Length mMinimumDistance = Length.CreateDefault(100);
		private Speed mSpeedChange = Speed.CreateDefault(1);
		private Speed mStoppedSpeed = Speed.CreateDefault(0.25);
		private bool mUseMinimumDistance = true;
		#endregion

		#region Properties
		public Angle CourseChange
		{
			get { return mCourseChange; }
			set { mCourseChange = value; }
		}

		public Length MinimumDistance
		{
			get { return mMinimumDistance; }
			set { mMinimumDistance = value; }
		}

		public Speed SpeedChange
		{
			get { return mSpeedChange; }
			set { mSpeedChange = value; }
		}

		public Speed StoppedSpeed
		{
			get { return mStoppedSpeed; }
			set { mStoppedSpeed = value; }
		}

		public bool UseMinimumDistance
		{
			get { return mUseMinimumDistance; }
			set { mUseMinimumDistance = value; }
		}
		#endregion

		#region Life cycle
		/// <summary>
		/// The options kept in the program state under "TrackToRouteConverterOptions", or new ones kept there, so they
		/// are saved with the state.
		/// </summary>
		public static TrackToRouteConverterOptions OnLoad(ProgramState ps)
		{
			TrackToRouteConverterOptions options = ps["TrackToRouteConverterOptions"] as TrackToRouteConverterOptions;
			if (options == null)
			{
				options = new TrackToRouteConverterOptions();
				ps["TrackToRouteConverterOptions"] = options;
			}
			ComponentToolbox.RegisterComponent("TrackToRouteConverterOptions", options);
			return options;
		}
		#endregion
	}
}
