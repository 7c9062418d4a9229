using System;

namespace AlreRo.Common.Modeling.Mapping.Chart
{
	/// <summary>
	/// A chart kept in the charts database by older versions: its file and own scale (1:N).
	/// </summary>
	[Serializable]
	public abstract class Chart
	{
		#region Fields
		private string mFileName;
		private int mScale;
		#endregion

		protected Chart(string fileName, int scale)
		{
			mFileName = fileName;
			mScale = scale;
		}
	}

	/// <summary>
	/// A raster (picture) chart kept by older versions.
	/// </summary>
	[Serializable]
	public class RasterChart : Chart
	{
		public RasterChart(string fileName, int scale)
			: base(fileName, scale)
		{
		}
	}
}
