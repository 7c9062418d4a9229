using System;
using AlreRo.Common.Modeling.Mapping.View;

namespace AlreRo.Common.Interactive.Mapping.View
{
	/// <summary>
	/// The chart views' options: which view the follow buttons act on first, for the vessel and
	/// for an AIS target; each view's follow and rotation mode; the rotation filter and the
	/// screen follow mode's time (both kept in the profile).
	/// </summary>
	[Serializable]
	public class ChartViewOptions
	{
		public enum FollowView
		{
			Primary,
			Secondary
		}

		#region Fields
		private FollowView mDefaultNavigationFollowView = FollowView.Primary;
		private FollowView mDefaultAISFollowView = FollowView.Secondary;
		private FollowMode mPrimaryFollowMode = FollowMode.None;
		private FollowMode mSecondaryFollowMode = FollowMode.None;
		private RotationMode mPrimaryRotationMode = RotationMode.TrueNorthUp;
		private RotationMode mSecondaryRotationMode = RotationMode.TrueNorthUp;
		private double mRotationFilter;
		private double mScreenFollowModeTime;
		#endregion

		public FollowView DefaultNavigationFollowView
		{
			get { return mDefaultNavigationFollowView; }
			set { mDefaultNavigationFollowView = value; }
		}

		public FollowView DefaultAISFollowView
		{
			get { return mDefaultAISFollowView; }
			set { mDefaultAISFollowView = value; }
		}

		public FollowMode PrimaryFollowMode
		{
			get { return mPrimaryFollowMode; }
			set { mPrimaryFollowMode = value; }
		}

		public FollowMode SecondaryFollowMode
		{
			get { return mSecondaryFollowMode; }
			set { mSecondaryFollowMode = value; }
		}

		public RotationMode PrimaryRotationMode
		{
			get { return mPrimaryRotationMode; }
			set { mPrimaryRotationMode = value; }
		}

		public RotationMode SecondaryRotationMode
		{
			get { return mSecondaryRotationMode; }
			set { mSecondaryRotationMode = value; }
		}

		/// <summary>How much a course or heading up view smooths its turning (0 = none).</summary>
		public double RotationFilter
		{
			get { return mRotationFilter; }
			set { mRotationFilter = value; }
		}

		/// <summary>The time the screen follow mode waits before it re-centres the view.</summary>
		public double ScreenFollowModeTime
		{
			get { return mScreenFollowModeTime; }
			set { mScreenFollowModeTime = value; }
		}
	}
}
