using System;

namespace AlreRo.Common.Interactive.Mapping.View
{
	/// <summary>
	/// The chart views' options: which view the follow buttons act on first, for the vessel and
	/// for an AIS target.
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
	}
}
