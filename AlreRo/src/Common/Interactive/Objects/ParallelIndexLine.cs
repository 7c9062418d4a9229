using System;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Objects
{
	/// <summary>
	/// A parallel index line: a line through two points placed on the chart that moves with the
	/// vessel (Reference is the vessel's position when it was placed; null without one).
	/// </summary>
	[Serializable]
	public class ParallelIndexLine : ProjectedShape
	{
		#region Fields
		private Coordinate mReference;
		#endregion

		public Coordinate Reference
		{
			get { return mReference; }
			set { mReference = value; }
		}
	}
}
