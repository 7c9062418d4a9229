using System;

namespace AlreRo.Common.Modeling.Orienteering
{
	/// <summary>
	/// A corridor: a cautionary lane along a line of points on the chart.
	/// </summary>
	[Serializable]
	public class Corridor : ProjectedShape
	{
		/// <summary>Who made the corridor: the user, or an administrator who handed it out.</summary>
		public enum CorridorSource
		{
			User,
			Admin
		}

		#region Fields
		private CorridorSource mSource = CorridorSource.User;
		#endregion

		public CorridorSource Source
		{
			get { return mSource; }
			set { mSource = value; OnModified(); }
		}
	}
}
