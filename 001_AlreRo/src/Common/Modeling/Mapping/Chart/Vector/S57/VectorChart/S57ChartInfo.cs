using System;

namespace AlreRo.Common.Modeling.Mapping.Chart.Vector.S57.VectorChart
{
	/// <summary>
	/// The chart-list entry of an S-57 vector chart. Its picture is made by the thumbnail
	/// generator the program sets at start (the vector chart layer's).
	/// </summary>
	[Serializable]
	public class S57ChartInfo : SingleChartInfo
	{
		#region Fields
		private static IThumbnailGenerator mThumbnailGenerator;
		#endregion

		/// <summary>Makes the S-57 charts' pictures; null until the program sets it.</summary>
		public static IThumbnailGenerator ThumbnailGenerator
		{
			get { return mThumbnailGenerator; }
			set { mThumbnailGenerator = value; }
		}
	}
}
