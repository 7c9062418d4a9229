using System;
using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.Common.Interactive.Mapping.View
{
	/// <summary>
	/// Which charts the views show: raster charts (RNC), vector charts (ENC), both or none. A
	/// change redraws the views.
	/// </summary>
	public sealed class Repository
	{
		#region Fields
		private static bool mRasterVisible = true;
		private static bool mVectorVisible = true;
		#endregion

		/// <summary>Raised after the chart visibility changed.</summary>
		public static event EventHandler Changed;

		private Repository()
		{
		}

		public static bool RasterVisible
		{
			get { return mRasterVisible; }
			set { Set(value, mVectorVisible); }
		}

		public static bool VectorVisible
		{
			get { return mVectorVisible; }
			set { Set(mRasterVisible, value); }
		}

		public static void SetRasterOnly()
		{
			Set(true, false);
		}

		public static void SetVectorOnly()
		{
			Set(false, true);
		}

		public static void SetRasterAndVector()
		{
			Set(true, true);
		}

		public static void SetNoCharts()
		{
			Set(false, false);
		}

		private static void Set(bool raster, bool vector)
		{
			mRasterVisible = raster;
			mVectorVisible = vector;
			if (Changed != null)
				Changed(null, EventArgs.Empty);
			ViewManager viewManager = ComponentToolbox.GetComponent("ViewManager") as ViewManager;
			if (viewManager != null)
				viewManager.Redraw();
		}
	}
}
