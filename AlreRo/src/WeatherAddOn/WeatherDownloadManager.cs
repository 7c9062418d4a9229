using System;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.WeatherAddOn
{
	/// <summary>
	/// The areas drawn on the chart to download weather for (Action.WeatherDownload): each a box
	/// given by two opposite corners, kept for the session.
	/// </summary>
	public class WeatherDownloadManager : ProjectedShapeManager
	{
		#region Fields
		private static WeatherDownloadManager mInstance;
		#endregion

		private WeatherDownloadManager()
		{
		}

		#region Properties
		public static WeatherDownloadManager Instance
		{
			get
			{
				if (mInstance == null)
					mInstance = new WeatherDownloadManager();
				return mInstance;
			}
		}

		public override string Name
		{
			get { return "Weather Download Area"; }
		}

		protected override int MaximumPoints
		{
			get { return 2; }
		}
		#endregion

		protected override ProjectedShape CreateShape()
		{
			return new ProjectedShape();
		}
	}
}
