using System;
using System.Drawing;
using AlreRo.Common.Fundamental.Database;
using AlreRo.Common.Fundamental.Viewable;
using AlreRo.Common.Modeling.Mapping.View;

namespace AlreRo.Common.Modeling.Mapping.Chart
{
	/// <summary>
	/// The entry of one installed chart in the chart lists, as the chart importer read it from the
	/// chart file: its file, name, own scale, format and the area it covers (degrees). It names a
	/// chart of the chart engine's store, so it is never exported to a file as an object. The
	/// NavManager lists it in the charts' folder ("Chart\").
	/// </summary>
	[Serializable]
	public class SingleChartInfo : CustomStorable, ISingleChartInfo, INavManagerObject
	{
		#region Fields
		private string mFullFilename;
		private string mName;
		private int mOriginalScale;
		private object mChartFormat;
		private double mSouth;
		private double mWest;
		private double mNorth;
		private double mEast;
		private bool mShowInRepository = true;
		[NonSerialized]
		private Bitmap mThumbnail;
		#endregion

		protected SingleChartInfo(string fullFilename, string name, int originalScale, object chartFormat, double south, double west, double north, double east)
		{
			mFullFilename = fullFilename;
			mName = name;
			mOriginalScale = originalScale;
			mChartFormat = chartFormat;
			mSouth = south;
			mWest = west;
			mNorth = north;
			mEast = east;
		}

		#region Properties
		public string Filename
		{
			get { return System.IO.Path.GetFileName(mFullFilename); }
		}

		public string FullFilename
		{
			get { return mFullFilename; }
		}

		public int OriginalScale
		{
			get { return mOriginalScale; }
		}

		public object ChartFormat
		{
			get { return mChartFormat; }
		}

		public bool ShowInRepository
		{
			get { return mShowInRepository; }
		}

		/// <summary>The southern edge of the chart's area (degrees).</summary>
		public double South
		{
			get { return mSouth; }
		}

		public double West
		{
			get { return mWest; }
		}

		public double North
		{
			get { return mNorth; }
		}

		public double East
		{
			get { return mEast; }
		}

		/// <summary>The chart's name, as its file gives it (the NavManager's search reads it).</summary>
		public string Name
		{
			get { return mName; }
		}

		public string ViewableName
		{
			get { return mName; }
		}

		public string DefaultPath
		{
			get { return "Chart\\"; }
		}

		public string Path
		{
			get { return DefaultPath; }
		}
		#endregion

		#region Methods
		public Bitmap Thumbnail(IMapView view)
		{
			return mThumbnail;
		}

		/// <summary>Makes the chart's picture (left null when none can be made).</summary>
		public void GenerateThumbnail(IMapView view)
		{
			mThumbnail = MakeThumbnail(view);
		}

		/// <summary>The chart's picture for the view: none unless its kind of chart makes one.</summary>
		protected virtual Bitmap MakeThumbnail(IMapView view)
		{
			return null;
		}
		#endregion
	}
}
