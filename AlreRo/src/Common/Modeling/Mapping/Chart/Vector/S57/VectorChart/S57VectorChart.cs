using System;

namespace AlreRo.Common.Modeling.Mapping.Chart.Vector.S57.VectorChart
{
	/// <summary>
	/// An S-57 vector chart. What every vector chart shares: whether the BMIO objects are drawn
	/// (Action.Toggle.ToggleBMIO turns them on and off).
	/// </summary>
	[Serializable]
	public class S57VectorChart
	{
		#region Fields
		private static bool mShowBMIO;
		#endregion

		public static bool ShowBMIO
		{
			get { return mShowBMIO; }
			set { mShowBMIO = value; }
		}
	}
}
