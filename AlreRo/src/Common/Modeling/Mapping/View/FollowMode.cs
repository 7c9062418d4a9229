using System;

namespace AlreRo.Common.Modeling.Mapping.View
{
	/// <summary>
	/// How a view follows the vessel (or the AIS target it follows): not at all; kept at the
	/// centre; re-centred when it leaves the screen; kept at a chosen point of the view;
	/// re-centred when it leaves the ellipse inside the view.
	/// </summary>
	public enum FollowMode
	{
		None,
		Center,
		Screen,
		Point,
		Ellipse
	}

	/// <summary>What a following view follows: the vessel (None) or an AIS target.</summary>
	public enum FollowType
	{
		None,
		AIS
	}

	/// <summary>
	/// What the views share: the follow mode last turned on (Center before any), which the follow
	/// buttons turn on again.
	/// </summary>
	public sealed class ViewOptions
	{
		private static FollowMode mPreviousFollowMode = FollowMode.Center;

		private ViewOptions()
		{
		}

		public static FollowMode PreviousFollowMode
		{
			get { return mPreviousFollowMode; }
			set { mPreviousFollowMode = value; }
		}
	}
}
